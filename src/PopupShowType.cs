/// <summary>
/// Popup show animations that mirror PopupHideType, with ScaleUp as the counterpart of ScaleDown.
/// </summary>
public enum PopupShowType
{
	None,
	Common,
	ScaleUp,
	Updown
}
