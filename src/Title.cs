/*
 * Runs the title screen. Init stops the music, hides the coin bar, picks the title sprite for the
 * current language and moves to the stage screen after 3 seconds. Release restores the music and
 * the coin bar on leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class Title : SceneBase {
    [SerializeField]
    private Image textImg;
    [SerializeField]
    private Sprite[] textSprits;
    [SerializeField]
    private Animator myAnim;

    public static Title Instance;

    public override void PreInit() {
        base.PreInit();
        myAnim = GetComponent<Animator>();
        Instance = this;
    }

    public override void Init() {
        base.Init();
        CoinManager.Instance.OffCoinBar();
        SoundManager.Instance.StopBGM( );
        textImg.sprite = textSprits[GameDataManager.userInfoCache.currentLan];
        StartInvoke( 3f );
    }
    
    public override void Release() {
        base.Release();
        SoundManager.Instance.PlayBGM();
        CoinManager.Instance.OnCoinBar( );
    }

    public void ChangeScene() {
        SceneManager.Instance.ChangeScene(SCENE_KIND.STAGE);
    }

    public override void OnPressedBackKey() {
        Application.Quit();
    }

    public void StartInvoke(float time) {
        // Invoke finds ChangeScene by its name string, so renaming that method breaks the timer;
        // StopInvoke cancels it.
        Invoke("ChangeScene", time);
    }

    public void StopInvoke() {
        CancelInvoke();
    }
}
