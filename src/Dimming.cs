/*
 * Controls one dimming overlay: showing it moves it in front of its siblings, hiding it moves it
 * behind them, and pressing it closes the top popup through PopupManager.
 */
using UnityEngine;
using RenneVio.Patterns;

public class Dimming : CanvasRootObject, IManagedObject
{
    public override void PreInit()
    {
        base.PreInit();
        SetActiveCanvasGroup(false, 0);
    }

    public override void Release()
    {
        base.Release();
    }

    public void ShowDimming()
    {
        transform.SetAsLastSibling();
        SetActiveCanvasGroup(true, 0.1f);
    }

    public void HideDimming()
    {
        transform.SetAsFirstSibling();
        SetActiveCanvasGroup(false, 0);
    }

    public void OnPressedDimming()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
    }
}
