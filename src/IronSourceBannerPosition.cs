/// <summary>
/// Banner positions numbered explicitly, TOP 1 and BOTTOM 2, leaving 0 unnamed.
/// </summary>
public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM = 2
}
