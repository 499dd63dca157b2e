/*
 * Base for the popups. PreInit caches the canvas height and the country list, hides the canvas
 * group, and gathers the ChangeColor handlers of the CountryColorObjects. Init recolours them for
 * LevelMenu.Instance.stage and can lock the coin store. ShowPopup and HidePopup are coroutines
 * that run the entry and exit tweens chosen by popupShowType and popupHideType. By default, the
 * back key and the close button both pop the top popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RenneVio.Extensions.Unity;
using RenneVio.Util;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class PopupBase : CanvasRootObject
{
    /// <summary>
    /// Set only by ShowDone; cleared at the start of HidePopup.
    /// </summary>
    public bool IsShown { get; protected set; }

    public Transform popupTrs;
    public bool isLockStore;

    public PopupShowType popupShowType;
    public PopupHideType popupHideType;
    public bool isDimming = true;

    [SerializeField]
    private CountryColorObject[] objects;

    
    /// <summary>
    /// Multicast delegate combining every ChangeColor handler; it stays null when objects is empty.
    /// </summary>
    private RvoidIintDel ColorChange;


    #region data
    private float _canvasHeight;
    protected List<CountryClass> countryDatas;
    #endregion



    /// <summary>
    /// LevelMenu stage is 1-based.
    /// </summary>
    protected CountryClass CurrCountry
    {
        get { return countryDatas[LevelMenu.Instance.stage-1]; }
    }


    public override void PreInit()
    {
        base.PreInit();

        IsShown = false;

        // Canvas height at the 1080x1920 reference; the Updown tweens use it as the off-screen
        // distance.
        _canvasHeight = DeviceUtil.GetResolutionCanvasSize(new Vector2(1080f, 1920f), -1f).y;

        countryDatas = SdbManager.GetSdbOrNull<CountryData>().countryDatas;

        // The object stays active while its canvas group is hidden until ShowPopup.
        gameObject.SetActive(true);
        SetActiveCanvasGroup(false, 0f);


        for(int i = 0; i< objects.Length;i++){
            ColorChange +=objects[i].ChangeColor;
        }
    }


    public override void Init()
    {
        base.Init();

        if(ColorChange !=  null){
            ColorChange(LevelMenu.Instance.stage-1);
        }

        if (isLockStore)
        {
            CoinManager.Instance.isBlockBtn = true;
        }
    }


    public virtual IEnumerator ShowPopup()
    {
        // Moving the popup to the last sibling draws it above the others.
        transform.SetAsLastSibling();

        switch (popupShowType)
        {
            case PopupShowType.None:
                SetActiveCanvasGroup(true, 0f);
                break;

            case PopupShowType.Common:
                SetActiveCanvasGroup(true, 0f);
                popupTrs.localScale = Vector3.one;
                yield return popupTrs.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f,8, 0.5f).WaitForCompletion();
                break;

            case PopupShowType.ScaleUp:
                popupTrs.localScale = Vector3.zero;
                SetActiveCanvasGroup(true, 0f);
                yield return popupTrs.DOScale(1f, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
                break;

            case PopupShowType.Updown:
                SetActiveCanvasGroup(true, 0f);
                // Updown starts one canvas height below and slides up to 0.
                popupTrs.SetY(-_canvasHeight);
                yield return popupTrs.DOLocalMoveY(0f, 0.5f, false).SetEase(Ease.OutExpo).WaitForCompletion();
                break;
        }
        // Whatever the show type, the popup ends at scale one.
        popupTrs.localScale = Vector3.one;
    }

    public virtual void ShowDone(){
        IsShown = true;
    }

    public override void Release()
    {
        // Clears the store lock for every popup, whether or not isLockStore set it.
        CoinManager.Instance.isBlockBtn = false;
    }

    public virtual IEnumerator HidePopup()
    {
        IsShown = false;

        switch (popupHideType)
        {
            case PopupHideType.ScaleDown:
            // Other hide types skip the tween and hide at once.
            yield return popupTrs.DOScale(0f, 0.2f).SetEase(Ease.Linear).WaitForCompletion();
                break;

            case PopupHideType.Updown:
                yield return popupTrs.DOLocalMoveY(-_canvasHeight,0.2f,false).WaitForCompletion();
                break;
        }

        SetActiveCanvasGroup(false, 0f);
    }

    public virtual void OnPressedBackKey()
    {
        
        Singleton<PopupManager>.Instance.PopHidePopup();
    }

    public virtual void OnPressedCloseButton()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
    }
}


[System.Serializable]
public class PopupDictionary : SerializableDictionary<PopupType, PopupBase> {}
