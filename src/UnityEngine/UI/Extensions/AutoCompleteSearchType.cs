/*
 * Chooses ArraySort or Linq as the autocomplete search approach.
 */
namespace UnityEngine.UI.Extensions
{
	public enum AutoCompleteSearchType
	{
		ArraySort,
		Linq
	}
}
