/// <summary>
/// Popup hide animations; None is 0, followed by Common, ScaleDown and Updown.
/// </summary>
public enum PopupHideType
{
	None,
	Common,
	ScaleDown,
	Updown
}
