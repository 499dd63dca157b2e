/// <summary>
/// Interstitial placements: None (0) or the default interstitial.
/// </summary>
public enum InterPlacement
{
	None,
	DefaultInterstitial
}
