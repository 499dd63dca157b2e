/*
 * A stage card in the stage scroll view, filled from a StageCellModel. It shows either a coming
 * soon face or the country card with localized names, possibly under a lock overlay, and it passes
 * presses to the owning StageScrollView.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class StageCell : CanvasRootObject {
    public Button button;
    public InvisibleGraphic buttonImg;
    public Image cardImg;
    public Text countryTxt;
    public Text randmarkTxt;
    public CanvasGroup cardGrop;
    public CanvasGroup comingsoonGroup;
    public CanvasGroup lockGrop;
    

    private int _cellIdx;
    private bool isPlaying;
    private StageScrollView stageScrollView;

    public void PreInit(StageScrollView scrollView) {
        base.PreInit( );
        // A null argument keeps any view that was set earlier.
        if(scrollView != null) {
            stageScrollView = scrollView;
        }
        SetActiveCanvasGroup( false );
    }

    public void InitStageCell(int cellIdx, StageCellModel model, Vector2 spawnLocalPos) {
        // Every group, the touch flag and the position are reset first so nothing from a previous
        // model carries over.
        comingsoonGroup.alpha = 0;
        lockGrop.alpha = 0;
        buttonImg.raycastTarget = true;
        cardGrop.alpha = 1;
        isPlaying = model.isPlaying;
        recTr.localPosition = spawnLocalPos;
        SetActiveCanvasGroup( true );

        // Coming soon cards return before countryData is read, and they cannot be pressed.
        if(model.isComingsoon) {
            comingsoonGroup.alpha = 1;
            cardGrop.alpha = 0;
            buttonImg.raycastTarget = false;
            return;
        }
        // 잠금처리
        if(model.isLocked) {
            lockGrop.alpha = 1;
            buttonImg.raycastTarget = false;
        }
        // Locked cards still get names, fonts and the card sprite; only the overlay and the
        // disabled touch differ. Names and fonts are picked by the current language index.
        countryTxt.text = model.countryData.countryName[GameDataManager.userInfoCache.currentLan];
        randmarkTxt.text = model.countryData.randmarkName[GameDataManager.userInfoCache.currentLan];
        countryTxt.font = Singleton<LocalizeFont>.Instance.fonts[GameDataManager.userInfoCache.currentLan];
        randmarkTxt.font = Singleton<LocalizeFont>.Instance.fonts[GameDataManager.userInfoCache.currentLan];
        cardImg.sprite = model.countryData.cardSprite;
    }

    public override void Release() {
        base.Release( );
        SetActiveCanvasGroup( false );
    }

    public void OnPressedCellButton() {
        stageScrollView.PressOnPlayBtn();
    }
}
