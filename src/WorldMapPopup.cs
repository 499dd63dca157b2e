/*
 * Shows the card for one country. The static CountryCnt selects the entry in countryDatas. That
 * entry's sprite and colours fill the popup, and its name and landmark in the current language
 * fill both pairs of labels.
 */
using UnityEngine;
using UnityEngine.UI;


public class WorldMapPopup : PopupBase
{
	[SerializeField]
	Text countryTxt;
	[SerializeField]
	Text randmarkTxt;
	[SerializeField]
	Image countryImg;

	[SerializeField]
	Text c_countryTxt;
	[SerializeField]
	Text c_randmarkTxt;
	[SerializeField]
	Image cap;
	[SerializeField]
	Image closeBtn;


	public static int CountryCnt;
	
	public override void PreInit()
	{
		base.PreInit();
	}

	public override void Init()
	{
		base.Init();

		CountryClass cc = countryDatas[CountryCnt];


		var info = GameDataManager.userInfoCache;

		countryImg.sprite = cc.cardSprite;

		// Names are indexed by language number, so each name array needs an entry for every
		// language in use.
		countryTxt.text = cc.countryName[info.currentLan];
		randmarkTxt.text = cc.randmarkName[info.currentLan];


		cap.color = cc.mainColor;
		closeBtn.color = cc.closeBtnColor;

		c_countryTxt.text = cc.countryName[info.currentLan];
		c_randmarkTxt.text = cc.randmarkName[info.currentLan];
	}

	public override void Release()
	{
		base.Release();	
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
