/*
 * Gives a Button press feedback from UI pointer events: pointer down shrinks the graphic and arms
 * a click sound, and pointer up restores the scale and plays the sound if it is still armed.
 * Leaving the button while pressed disarms the sound and entering again re-arms it, so a press
 * dragged off and released outside stays silent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;

[RequireComponent(typeof(Button))]
public class ButtonEffectBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    [SerializeField]
    protected bool isButtonAnimation = true;

    [SerializeField]
    protected Transform graphicTrs;

    private bool _isPressed;
    /// <summary>
    /// Armed on pointer down, then cleared by exit or set again by enter, but only while _isPressed
    /// is true.
    /// </summary>
    private bool _isPlayButtonClickSound;
    protected Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!button.interactable)
            return;

        _isPressed = true;
        _isPlayButtonClickSound = true;
        if (isButtonAnimation)
        {
            PlayButtonAni(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!button.interactable)
            return;

        _isPressed = false;
        if (isButtonAnimation)
        {
            PlayButtonAni(false);
        }
        if (_isPlayButtonClickSound)
        {
            SoundManager.Instance.PlayEffect(EffectSound.ButtonClick);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_isPressed)
            return;

        _isPlayButtonClickSound = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_isPressed)
            return;

        _isPlayButtonClickSound = false;
    }

    private void PlayButtonAni(bool isDown)
    {
        // Finishes any running tweens on the graphic first so they cannot overwrite the scale set
        // below.
        graphicTrs.DOComplete();
        if (isDown)
        {
            graphicTrs.localScale = new Vector2(0.8f, 0.8f);
        }
        else
        {
            graphicTrs.localScale = Vector3.one;
        }
    }

    public void SetBtnAnim(bool anim)
    {
        isButtonAnimation = anim;
    }
}
