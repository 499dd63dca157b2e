/*
 * Wraps a UI object's CanvasGroup so the whole canvas can be shown or hidden in one call, either
 * at once or with a DOTween fade.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasRootObject : UIObject
{
    protected CanvasGroup group;
    public CanvasGroup Group => group;

    protected virtual void Awake()
    {
        base.Awake();
        group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Input follows the target state at once, even while a fade is still running. A fadeTime of 0
    /// snaps the alpha.
    /// </summary>
    public void SetActiveCanvasGroup(bool enable, float fadeTime = 0f)
    {
        // Stops any fade still running so it cannot later overwrite the alpha set below.
        group.DOKill();
        group.interactable = enable;

        if(fadeTime == 0)
        {
            group.alpha = enable ? 1 : 0;
        }
        else
        {
            group.DOFade(enable ? 1 : 0, fadeTime);
        }
        group.blocksRaycasts = enable;
    }
}
