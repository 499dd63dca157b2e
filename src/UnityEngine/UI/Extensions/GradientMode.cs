/*
 * Applies a gradient globally or locally; Global is the default 0.
 */
namespace UnityEngine.UI.Extensions
{
	public enum GradientMode
	{
		Global,
		Local
	}
}
