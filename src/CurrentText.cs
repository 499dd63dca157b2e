/*
 * Shows a pill-shaped label whose background widens to fit its text. It takes its colour from the
 * current stage's country entry and its font from the user's language. The Animator states Hide,
 * Init, Shake, Clear and Bonus drive its visibility. PreInit must run before Init, because Init
 * reads the country list and the Animator that PreInit caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Sdb;

public class CurrentText : CanvasRootObject
{
    [SerializeField] Text currentTxt;
    [SerializeField] Image bgImg;
    [SerializeField] ContentSizeFitter fitter;
    [SerializeField] Font[] fonts;

    List<CountryClass> countries;

    Animator myAnim;

    public float offset;

    public override void PreInit()
    {
        base.PreInit();
        countries = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
        myAnim = GetComponent<Animator>();
    }

    public override void Init()
    {
        base.Init();
        myAnim.PlayInFixedTime("Hide", 0, 0);
        // Stage numbers start at 1 here, so stage 1 reads countries[0].
        bgImg.color = countries[LevelMenu.Instance.stage - 1].subColor;
        // The font array is indexed by the language index, so it needs one entry per language.
        currentTxt.font = fonts[GameDataManager.userInfoCache.currentLan];
        UpdateText(string.Empty);
    }

    public override void Release()
    {
        base.Release();
    }

    /// <summary>
    /// An empty string only plays Hide and keeps the old text. Other text is applied, laid out and
    /// sized, but showing it is left to StartAnim.
    /// </summary>
    public void UpdateText(string text)
    {
        if (text == string.Empty)
        {
            myAnim.PlayInFixedTime("Hide", 0, 0);
            return;
        }

        currentTxt.text = text;
        // Forces the fitter to size the text now, so the width read on the next line is the new
        // one.
        fitter.SetLayoutHorizontal();
        // The background gets the text width plus padding on both sides. For example, a text width
        // of 200 with an offset of 20 gives a width of 240.
        recTr.sizeDelta = new Vector2(currentTxt.rectTransform.sizeDelta.x + offset * 2, recTr.sizeDelta.y);
    }

    public void StartAnim()
    {
        myAnim.PlayInFixedTime("Init", 0, 0);
    }

    public void ShakeAnim()
    {
        myAnim.PlayInFixedTime("Shake", 0, 0);
    }

    public void ClearAnim()
    {
        myAnim.PlayInFixedTime("Clear", 0, 0);
    }
    public void BonusAnim()
    {
        myAnim.PlayInFixedTime("Bonus", 0, 0);
    }

    public void AnimEnd()
    {
        UpdateText(string.Empty);
    }
}
