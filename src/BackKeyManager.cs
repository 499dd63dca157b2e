/*
 * Turns each Escape key press into one back action, closing only the topmost layer that is open.
 * The order is: a visible cross-promotion video, then an active cross-promotion interstitial, then
 * the top popup, and otherwise the current scene. InitBackKeyManager must run before presses are
 * handled. Until it runs, isEnable is false, so Update returns early and never touches the null
 * manager references.
 */
using NewCrossPromotion;
using NewCrossPromotion.Pattern;
using UnityEngine;

public class BackKeyManager : RenneVio.Patterns.Singleton<BackKeyManager>
{
    PopupManager popupMgr;
    SceneManager sceneMgr;

    public bool isEnable { get; set; }

    /// <summary>
    /// Caches the popup and scene managers and enables handling. Presses are ignored until this has
    /// been called.
    /// </summary>
    public void InitBackKeyManager()
    {
        popupMgr = PopupManager.Instance;
        sceneMgr = SceneManager.Instance;
        isEnable = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("ENABLE: " + isEnable);
            if (!isEnable)
                return;

            // A video counts as open only while its alpha is above zero, so a model that is loaded
            // but faded out lets the press fall through to the next layer.
            if (NewCrossPromotionManager.Instance.CurVideoModel != null)
            {
                var video = NewCrossPromotionManager.Instance.GetVideo();
                if (video != null)
                {
                    if (video.GetAlpha() > 0)
                    {
                        video.OnPressedCloseButton();
                        return;
                    }
                }
            }

            if (NewCrossPromotionManager.Instance.CurInterModel != null)
            {
                var inter = NewCrossPromotionManager.Instance.GetInter();
                if (inter != null)
                {
                    if (inter.gameObject.activeSelf)
                    {
                        // The interstitial object is destroyed at once, not closed through a
                        // button, and its assets are then released by type.
                        DestroyImmediate(inter.gameObject);
                        NewCrossPromotionManager.Instance.ReleaseAssets(CrossPromoType.inter);
                        return;
                    }
                }
            }

            // Popups take priority over the scene: only the popup manager handles the press while
            // any popup is stacked.
            if (popupMgr.PopupStack.Count > 0)
            {
                popupMgr.OnPressedBackKey();

                return;
            }

            sceneMgr.CurrentSceneObj.OnPressedBackKey();
        }
    }
}
