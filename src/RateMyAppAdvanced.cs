/*
 * Registers itself as the Rate My App delegate on Awake, always allows the dialog, and replaces
 * the dialog message just before it is shown.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate
{
    #region Unity methods

    private void Awake()
    {
        NPBinding.Utility.RateMyApp.Delegate = this;
    }

    #endregion

    #region Override methods

    public bool CanShowRateMyAppDialog()
    {
        return true;
    }

    public void OnBeforeShowingRateMyAppDialog()
    {
        NPSettings.Utility.RateMyApp
                  .Message = "My own localised message";
    }

    #endregion
}
