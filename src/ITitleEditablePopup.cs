/// <summary>
/// Popup whose title can be set from a PopupType value.
/// </summary>
public interface ITitleEditablePopup
{
	void SetTitle(PopupType popupType);
}
