/*
 * A map flag with an idle look and a playing look, a stick animation and two particle effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlagObj : UIObject
{
    [SerializeField]
    Image[] bg;

    [SerializeField]
    ParticleSystem particle;

    [SerializeField]
    ParticleSystem starParticle;

    [SerializeField]
    Animator myAnim;

    bool isPlaying;
    /// <summary>
    /// bg[0] is shown when the flag is not playing; bg[1] and bg[2] are shown when it is. The array
    /// needs at least three images.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
        set
        {
            isPlaying = value;
            bg[0].enabled = !isPlaying;
            bg[1].enabled = isPlaying;
            bg[2].enabled = isPlaying;
        }
    }

    public void PlayStickAnim()
    {
        // Restarts the state from time zero on layer 0, even if that state is already playing.
        myAnim.PlayInFixedTime("OnPlag2", 0, 0f);
    }

    public void OnParticle()
    {
        particle.Play();
    }

    public void OnStarParticle()
    {
        starParticle.Play();
    }
}
