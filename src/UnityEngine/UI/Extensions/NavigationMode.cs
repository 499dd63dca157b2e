/*
 * Navigation set automatically (Auto, the default 0) or manually.
 */
namespace UnityEngine.UI.Extensions
{
	public enum NavigationMode
	{
		Auto,
		Manual
	}
}
