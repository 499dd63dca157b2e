/// <summary>
/// Three color slots named CAP, EXIT and NEXT, numbered 0 to 2.
/// </summary>
public enum COUNTRY_COLOR
{
	CAP,
	EXIT,
	NEXT
}
