using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;

public class AsyncAskPopup : PopupBase
{
    [SerializeField] Text decs;

    /// <summary>
    /// True only after the player accepted the restore; Release then reloads from the splash scene
    /// so restored data is read again.
    /// </summary>
    private bool isLoad;
    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();

        // 각종 이벤트 및 리스너 등록
        decs.text = ScriptLocalization.askSyncDesc_And;
        isLoad = false;
    }

    public override void Init()
    {
        base.Init();
        // 팝업이 활성화 되었을때 호출되는 코드.
        if (SceneManager.Instance.CurrentSceneKind == SCENE_KIND.SPLASH)
        {
            Title.Instance.StopInvoke();
        }
    }

    public override void Release()
    {
        // 팝업을 꺼 주는 함수
        base.Release();
        // On the title screen the title's timed step is paused while this popup shows and
        // restarted a second after it closes, with no scene change.
        if (SceneManager.Instance.CurrentSceneKind == SCENE_KIND.SPLASH)
        {
            Title.Instance.StartInvoke(1f);
            return;
        }
        if (isLoad)
        {
            SceneManager.Instance.ChangeScene(SCENE_KIND.SPLASH);
        }
    }

    public override void OnPressedBackKey()
    {
        // 팝업이 뒤에서 백키에대한 명령을 받았을때 호출 (예: 닫기 버튼 누르기 가 호출 됨.)
        OnPressedCloseButton();
    }

    public override void OnPressedCloseButton()
    {
        // 팝업 닫기 버튼을 눌렀을 때 실행 되는 코드. 팝업의 닫기 버튼의 클릭 이벤트 함수로 설정 해줄것.
        base.OnPressedCloseButton();
        // Either answer records that the prompt was handled, so the restore question is not asked
        // again.
        PlayerPrefs.SetInt(CloudServiceManager.Instance.RecoverdCheckKey, 1);
        isLoad = false;
    }


    public void OnPressedYesBtn()
    {
        // Saving must be resumed before the restore, and coins are reinitialised after it so they
        // match the restored data.
        CloudServiceManager.Instance.IsPauseSaving = false;
        CloudServiceManager.Instance.RecoverCloudData();
        isLoad = true;
        PlayerPrefs.SetInt(CloudServiceManager.Instance.RecoverdCheckKey, 1);
        CoinManager.Instance.InitCoin();
        PopupManager.Instance.HideAllPopup();
        PopupManager.Instance.RemoveTutorialPopup();
        // 다 하고 팝업 닫기
        base.OnPressedCloseButton();
    }
}
