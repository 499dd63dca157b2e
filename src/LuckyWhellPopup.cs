/*
 * Runs the lucky-wheel reward. After a rewarded video, or directly when isForTestFlight is set,
 * StartAnim picks a weighted slice, spins wheelImg five turns plus that slice's angle, and EndAnim
 * highlights the slice. ChangeBtns follows AdManager's reward-availability event and swaps the
 * video spin button for the fallback one. Before a spin, closing moves on to the next level;
 * during a spin, closing is ignored; after a spin, closing goes through EndPopup1. GetCoin pays
 * the value at the index StartAnim chose.
 */
using UnityEngine;
using RenneVio.Patterns;
using DG.Tweening;
using RenneVio.Util;
using UnityEngine.UI;

public class LuckyWhellPopup : PopupBase {
    [SerializeField]
    private Transform wheelImg;
    [SerializeField]
    private Transform particlePos;
    [SerializeField]
    private Text coinTxt;

    [SerializeField]
    private ValuePercent[] valuePercents;//룰렛에 고정된 돈의 양

    [SerializeField]
    private Animator[] pieceObjects;//돈의양에 해당하는 슬라이스 조각에 ScaleUp&ScaleDown Animation을 붙이고 버튼을 붙힌다.

    [SerializeField]
    private GameObject[] spinBtns;
    [SerializeField]
    private Animator spinBtnAnim;

    private Animator myAnim;
    private bool isBackkeyOn;
    private bool isSpinning;
    /// <summary>
    /// Chosen slice, set in StartAnim and read by GetCoin and EndAnim; it indexes valuePercents and
    /// pieceObjects alike, so the two arrays must line up.
    /// </summary>
    private int idx;

    public static LuckyWhellPopup Instance;

    public override void PreInit() {
        base.PreInit();
        // The buttons start in the unavailable state until the availability event reports
        // otherwise.
        ChangeBtns(false);
        myAnim = GetComponent<Animator>();
        Instance = this;
        if (Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity != null) {
            Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity[RewardPlacement.LuckyWheel] += ChangeBtns;

        }
    }

    public override void Init() {
        base.Init();
        isBackkeyOn = true;
        isSpinning = false;
        myAnim.PlayInFixedTime("LWBefore1", 0, 0f);
    }

    public override void Release() {
        base.Release();
    }

    //각 뒤로가기 행동
    public override void OnPressedBackKey() {
        if (!isBackkeyOn) return;

        // Cleared first, so a second press during the transition is ignored.
        isBackkeyOn = false;

        // After a spin, closing leaves for the LEVEL scene through EndPopup1 instead of loading
        // the next level.
        if (isSpinning) {
            EndPopup1();
            return;
        }
        base.OnPressedCloseButton();

        if (Singleton<SolvingArea>.Instance.IsStageClear()) {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }

        Singleton<SolvingArea>.Instance.GoNextLevel();
        LevelClearPopup.Instance.ShowInter();
    }

    //각 닫기버튼 행동
    public override void OnPressedCloseButton() {
        if (!isBackkeyOn) return;

        isBackkeyOn = false;

        if (isSpinning) {
            EndPopup1();
            return;
        }

        base.OnPressedCloseButton();

        if (Singleton<SolvingArea>.Instance.IsStageClear()) {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }

        Singleton<SolvingArea>.Instance.GoNextLevel();
        LevelClearPopup.Instance.ShowInter();
    }

    //광고버튼 누름
    public void OnPressedAdsBtn() {
        if (!Singleton<Main>.Instance.commonSetting.isForTestFlight) {
            //광고 시청함수, 애니메이션 실행 스위치를 파라미터로 받는다.
            Singleton<AdManager>.Instance.ShowRewardVideo(RewardPlacement.LuckyWheel, StartAnim);
        }
        else {
            StartAnim();
        }

    }


    public void StartAnim() {
        // Blocks input for the whole spin; EndAnim restores it.
        group.blocksRaycasts = false;
        //초기화
        wheelImg.eulerAngles = new Vector3(0, 0, 0);
        isBackkeyOn = false;
        isSpinning = true;

        //애니메이션은 다 정해진 스크립트에 의해서만 작동된다.
        myAnim.PlayInFixedTime("LWBefore2", 0, 0f);

        //배당률 확률계산
        idx = ValuePercent.ReturnRandomIndex(valuePercents);


        //각 돈의양에 매칭되는 캔버스상의 텍스트 출력
        coinTxt.text = "+" + valuePercents[idx].val;
        float rotationZ = 360f * 5;

        Debug.Log(valuePercents[idx].val);
        //60도 단위 슬라이스 조각들의 인덱스를 기준으로한 회전값
        rotationZ += (idx + 1) * -60 + 30 + (Random.Range(0, 41) - 20);

        // FastBeyond360 keeps the full turns instead of taking the shortest path; OutCubic slows
        // the wheel over the 5 s.
        wheelImg.DOLocalRotate(new Vector3(0, 0, -rotationZ), 5f, RotateMode.FastBeyond360)
         .SetEase(Ease.OutCubic)
         .OnComplete(() => {
             EndAnim();

         });
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Wheel);

    }

    public void GetCoin() {
        CoinManager.Instance.UpdateCoinUI(valuePercents[idx].val, particlePos.position, 0.5f, 0f, 0f);

    }


    public void EndAnim() {
        isBackkeyOn = true;
        group.blocksRaycasts = true;
        myAnim.PlayInFixedTime("LWAfter1", 0, 0f);
        pieceObjects[idx].PlayInFixedTime("ScaleUpDown", 0, 0f);
    }

    public void EndPopup1() {
        // EndPopup1 returns to the LEVEL scene, while EndPopup2 loads the next level; both open
        // STAGE_CLEAR instead when the stage is done.
        Singleton<PopupManager>.Instance.PopHidePopup(false);

        if (Singleton<SolvingArea>.Instance.IsStageClear()) {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }

        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.LEVEL);

        LevelClearPopup.Instance.ShowInter();
    }
    //받기,선물상자 확인버튼 누름 다음판으로
    public void EndPopup2() {
        Singleton<PopupManager>.Instance.PopHidePopup(false);

        if (Singleton<SolvingArea>.Instance.IsStageClear()) {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }

        Singleton<SolvingArea>.Instance.GoNextLevel();

        LevelClearPopup.Instance.ShowInter();
    }

    //인자로받은값에 따라 스핀버튼을 바꿔줌
    public void ChangeBtns(bool _isOn) {
        // A capped placement forces the fallback button, and isForTestFlight forces the video
        // button whatever the input. spinBtns[0] is shown when on, spinBtns[1] otherwise.
        bool isOn = _isOn;
        if (isOn) {
            if (Singleton<AdManager>.Instance.IsCapped(RewardPlacement.LuckyWheel)) {
                isOn = false;
            }
        }

        if (Singleton<Main>.Instance.commonSetting.isForTestFlight) {
            isOn = true;
        }
        spinBtns[0].SetActive(isOn);
        spinBtns[1].SetActive(!isOn);
        spinBtnAnim.Play("LWSpinBtn", 0, 0f);
    }
}
