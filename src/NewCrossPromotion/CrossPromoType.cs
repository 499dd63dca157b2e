/*
 * Cross-promotion formats: none is the default 0, followed by inter, three banner kinds, and
 * video.
 */
namespace NewCrossPromotion
{
	public enum CrossPromoType
	{
		none,
		inter,
		banner,
		banner_icon,
		banner_video,
		video
	}
}
