/*
 * Plays its particle effect only while shown: Init starts it and Release stops it, and the back
 * and close buttons fall through to PopupBase.
 */
using UnityEngine;

public class LoadingPopup : PopupBase
{
    [SerializeField]
    private ParticleSystem particle;
    
    public override void PreInit()
    {
        base.PreInit();
        
    }

    public override void Init()
    {
        base.Init();
        particle.Play();
    }

    public override void Release()
    {
        base.Release();
        particle.Stop();
    }

    public override void OnPressedBackKey()
    {
        base.OnPressedBackKey();
    }

    public override void OnPressedCloseButton()
    {
        base.OnPressedCloseButton();
    }
}
