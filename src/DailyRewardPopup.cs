/*
 * Daily gift popup. Tapping a box opens it, stores the claim time, plays the open animation and
 * rolls a coin reward by weighted chance. Closing or pressing back before opening just exits.
 * After opening, either one credits the coins and closes the popup 1.5 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;

public class DailyRewardPopup : PopupBase
{
    [SerializeField] GameObject[] box;
    [SerializeField] Text coinText;
    [SerializeField] Transform coinImg;

    bool isOpen;
    bool isExit;
    Animator myAnim;
    int getCoin;

    public List<ValuePercent> valuePercents;
    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();

        // 각종 이벤트 및 리스너 등록
        myAnim = GetComponent<Animator>();
    }

    public override void Init()
    {
        base.Init();
        isExit = false;
        isOpen = false;
        for (int i = 0; i < box.Length; i++)
        {
            box[i].SetActive(true);
        }
    }

    public override void Release()
    {
        base.Release();
    }

    public override void OnPressedBackKey()
    {
        // Until a box is opened, no reward exists, so the popup closes without crediting anything.
        if (isOpen == false)
        {
            Exit();
            return;
        }
        Colect();
    }

    public override void OnPressedCloseButton()
    {
        if (isOpen == false)
        {
            Exit();
            return;
        }
        Colect();
    }


    public void OnPressedGiftBox()
    {
        // The guard stops a second tap from rolling again or saving a new claim time.
        if (isOpen == true) return;
        for (int i = 0; i < box.Length; i++)
        {
            box[i].SetActive(false);
        }
        isOpen = true;
        // The claim time is saved the moment a box opens, even if the popup is closed before
        // collecting.
        GameDataManager.userInfoCache.lastGetRewardTime = System.DateTime.Now;
        GameDataManager.Instance.SaveUserCache();
        myAnim.PlayInFixedTime("DailyReward2", 0, 0);

        float copyVal;
        float percentMax = 0;

        for (int i = 0; i < valuePercents.Count; i++)
        {
            percentMax += valuePercents[i].per;
        }
        // The roll falls between 0 and the weight total, so the walk below always lands on an entry.
        copyVal = Random.Range(0, percentMax);
        Debug.Log(copyVal);
        for (int i = 0; i < valuePercents.Count; i++)
        {
            // The roll walks down the weights. With weights 50, 30 and 20 and a roll of 65, the
            // first entry takes away 50, leaving 15. Since 15 ≤ 30, the second entry's value is
            // won. A roll exactly equal to a weight picks that entry.
            if (copyVal > valuePercents[i].per)
            {
                copyVal -= valuePercents[i].per;
            }
            else
            {
                getCoin = valuePercents[i].val;
                coinText.text = GameUtil.ReplaceXX(I2.Loc.ScriptLocalization.coin, getCoin);
                break;
            }
        }
    }

    public void Colect()
    {
        // isExit makes collection one-shot, so repeated back or close presses during the 1.5
        // second delay do not credit the coins twice.
        if (isExit == true) return;
        isExit = true;
        CoinManager.Instance.UpdateCoinUI(getCoin, coinImg.position, 0.5f);
        Invoke("Exit", 1.5f);
    }

    public void Exit()
    {
        // This calls the base close directly, because this class's own OnPressedCloseButton would
        // call Colect again once the box is open.
        base.OnPressedCloseButton();
    }

    public void PlaySound()
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GiftBox);
    }
}
