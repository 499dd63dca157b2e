/*
 * Popup that offers removing ads. Opening it prepares the store's product list, and its ad button
 * hands the purchase to the store popup.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;
using RenneVio.Sdb;

/// <summary>
/// 광고제거 팝업
/// </summary>
public class ADRemovePopup : PopupBase
{
    public override void PreInit()
    {
        base.PreInit();
    }


    public override void Init()
    {
        base.Init();
        // Product data is loaded through the store popup each time this one opens, so the purchase
        // button can start even if the store was never shown.
        StorePopup.Instance.InitProducts();
    }


    public override void Release()
    {
        base.Release();
    }


    public override void OnPressedBackKey()
    {
        base.OnPressedBackKey();
    }


    public override void OnPressedCloseButton()
    {
        base.OnPressedCloseButton();
    }



    public void OnPressedAdsBtn()
    {
        StorePopup.Instance.OnBuyedRemoveAd();
    }
}
