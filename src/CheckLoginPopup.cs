/*
 * Canvas panel that tells the player whether they are signed in to game services and offers a
 * sign-in button when they are not. Its text and button visibility are chosen on each Init from
 * the local user's sign-in state.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;

public class CheckLoginPopup : CanvasRootObject
{
    [SerializeField] Text decs;
    [SerializeField] GameObject loginBtn;

    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();
    }

    public override void Init()
    {
        base.Init();

        SetActiveCanvasGroup(true, 0f);

        if (NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            decs.text = ScriptLocalization.activationCloudDesc_And;
            loginBtn.SetActive(false);
        }
        else
        {
            decs.text = ScriptLocalization.deativationCloudDesc_And;
            loginBtn.SetActive(true);
        }
    }

    public override void Release()
    {
        base.Release();

        SetActiveCanvasGroup(false, 0f);
    }

    public void OnPressedGooglePlayLoginButton()
    {
        // If cloud services are not ready yet, this press only starts their setup and does not
        // sign in. The player has to press again later to sign in.
        if (NPBinding.CloudServices.IsInitialised())
        {
            if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                NPBinding.GameServices.LocalUser.Authenticate((success, error) => {
                    // The result arrives asynchronously and is stored in the user cache as a
                    // failure flag. The panel has already closed by then.
                    GameDataManager.userInfoCache.isPlayServiceFailed = !success;
                });
            }
        }
        else
            NPBinding.CloudServices.Initialise();
        // The panel closes right after any press, whatever the outcome.
        Release();
    }
}
