/*
 * Base for scenes. PreInit hides the canvas group. The show and dismiss coroutines switch the
 * group on or off and then wait 0.2 seconds before they finish. Every subclass must handle the
 * back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class SceneBase : CanvasRootObject
{
    public abstract void OnPressedBackKey();


   

    public override void PreInit()
    {
        SetActiveCanvasGroup(false, 0);
    }

    public override void Init()
    {
        base.Init();        
    }

    public virtual IEnumerator ShowWill()
    {
        SetActiveCanvasGroup(true, 0.1f);
        yield return new WaitForSeconds(0.2f);
    }

    public virtual void ShowDone()
    {
        
    }

    public virtual IEnumerator DimissWill()
    {
        SetActiveCanvasGroup(false, 0.1f);
        yield return new WaitForSeconds(0.2f);
        yield return null;
    }

    public virtual void DismissDone()
    {
        
    }
}
