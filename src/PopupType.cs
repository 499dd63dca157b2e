/// <summary>
/// Identifies eighteen popups, numbered 0 to 17 in declaration order, so inserting a member shifts
/// every later value.
/// </summary>
public enum PopupType
{
	LEVEL_CELAR,
	STAGE_CLEAR,
	WORLD_MAP,
	NEW_STAGE,
	ADS,
	STORE,
	SETTING,
	DAILY,
	LUCKY_WHEEL,
	BONUS,
	DICTIONARY,
	TUTORIAL,
	TUTORIAL2,
	AD_REMOVE,
	HINT,
	TUTORIAL3,
	ASYNC_ASK,
	TUTORIAL4
}
