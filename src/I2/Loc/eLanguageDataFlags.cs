/*
 * Bit flags: DISABLED is 1, KEEP_LOADED is implicitly 2, and NOT_LOADED is 4, so they can be
 * combined with OR.
 */
namespace I2.Loc
{
	public enum eLanguageDataFlags
	{
		DISABLED = 1,
		KEEP_LOADED,
		NOT_LOADED = 4
	}
}
