/*
 * One card in the world map grid. It shows a country's card image, name and landmark text in the
 * current language, and forwards a press only when the card is open.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class WorldMapCell : MonoBehaviour
{
    bool _isOpend;

    System.Action<int> _buttonAction;

    int stageCnt;

    public Button button;
    public InvisibleGraphic buttonImg;

    public GameObject rockImg;
    public GameObject cardImg;

    public Image bgImg;
    public Text countryTxt;
    public Text randmarkTxt;

    /// <summary>
    /// Opening a card swaps the lock image for the card and turns raycasts on, so closed cards
    /// ignore presses.
    /// </summary>
    public bool IsOpened
    {
        get
        {
            return _isOpend;
        }
        set
        {
            _isOpend = value;
            rockImg.SetActive(!_isOpend);
            cardImg.SetActive(_isOpend);

            buttonImg.raycastTarget = _isOpend;
        }
    }

    public void InitWorldMapCell(int _stageCnt, System.Action<int> onPressedSkinBuyAction)
    {
        var userInfo = GameDataManager.userInfoCache;
        var countryData = SdbManager.GetSdbOrNull<CountryData>().countryDatas[_stageCnt];
        // stageCnt is 1-based, and it is the value the press callback receives.
        stageCnt = _stageCnt + 1;

        _buttonAction = onPressedSkinBuyAction;

        bgImg.sprite = countryData.cardSprite;        
        // countryName, randmarkName and the font list each need an entry for every language index.
        countryTxt.text = countryData.countryName[userInfo.currentLan];
        randmarkTxt.text = countryData.randmarkName[userInfo.currentLan];

        countryTxt.font = Singleton<LocalizeFont>.Instance.fonts[GameDataManager.userInfoCache.currentLan];
        randmarkTxt.font = Singleton<LocalizeFont>.Instance.fonts[GameDataManager.userInfoCache.currentLan];

        IsOpened = false;

        // A card opens only for stages before the reached one. With stageIdx 3, stages 1 and 2
        // open and stage 3 stays locked.
        if (stageCnt < userInfo.maxSL[userInfo.currentLan].stageIdx)
        {
            IsOpened = true;   
        }
    }

    public void OnPressedCellButton()
    {
        if (!_isOpend) return;

        _buttonAction(stageCnt);
    }
}
