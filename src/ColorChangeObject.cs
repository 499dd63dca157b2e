/*
 * Tints a UI Text or Image on the same object with a color taken from the country table for a
 * given index and this object's COLOR_KIND, then fades to it with a DOTween tween. PreInit must
 * run first, because it caches the components and both data sources that ChangeColor reads.
 */
using RenneVio.Patterns;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenneVio.Sdb;

public class ColorChangeObject : MonoBehaviour {
    [SerializeField]
    private COLOR_KIND myColorKind;
    private Text text;
    private Image image;

    private CountryData countryData;
    private ProtectedPromplems stageData;
    /// <summary>
    /// Either component may be missing, and ChangeColor only tweens the ones found here.
    /// </summary>
    public void PreInit() {
        if(GetComponent<Text>() != null) {
            text = GetComponent<Text>();
        }
        if(GetComponent<Image>() != null) {
            image = GetComponent<Image>();
        }
        countryData = SdbManager.GetSdbOrNull<CountryData>( );
        stageData = Singleton< ProtectedPromplems>.Instance;
    }

    public void ChangeColor(int _idx,float time,bool isLocked) {
        Color _color = Color.black;
        int _realIdx = _idx;
        // An index at or past the stageData count falls back to entry 0, so idx 12 with 10 entries
        // uses entry 0.
        if(_realIdx >= stageData.stageData.Count) {
            _realIdx = 0;
        }
        switch(myColorKind) {
            case COLOR_KIND.PLAY_BTN:
                _color = countryData.countryDatas[_realIdx].btnColor[0];
                break;
            case COLOR_KIND.BTN_1:
                _color = countryData.countryDatas[_realIdx].btnColor[0];
                break;
            case COLOR_KIND.BTN_2:
                _color = countryData.countryDatas[_realIdx].btnColor[1];
                break;
            case COLOR_KIND.TEXT:
                _color = countryData.countryDatas[_realIdx].textColor;
                break;
            case COLOR_KIND.TEXT_2:
                _color = Color.white;
                break;
        }
        // Locking overrides only PLAY_BTN and TEXT_2; every other kind keeps its country color.
        if(isLocked) {
            if(myColorKind == COLOR_KIND.PLAY_BTN) {
                _color = countryData.noneOpenColor[0];
            } else if(myColorKind == COLOR_KIND.TEXT_2) {
                _color = countryData.noneOpenColor[1];
            }
        }
        if(text != null) {
            // Killing the running tween first stops an earlier ChangeColor call from still fading
            // toward an old color.
            text.DOKill();
            text.DOColor(_color,time);
        }
        if(image != null) {
            image.DOKill();
            image.DOColor(_color,time);
        }
    }
}
