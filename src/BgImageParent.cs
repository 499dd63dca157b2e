/*
 * Sets up the in-game background for the current stage. PreInit loads the country table. Init
 * sizes the panel for the screen match mode and applies that country's sprites and colour. Release
 * destroys the background object that Init created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using RenneVio.Sdb;
using RenneVio.Util;
public class BgImageParent : UIObject
{
	[SerializeField]
	Image bg;
	[SerializeField]
	Image gradient;
	[SerializeField]
	Image bgColor;
	[SerializeField]
	GameObject currBgObj;

	List<CountryClass> countries;

	public override void PreInit()
	{
		base.PreInit();

		countries = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
	}

	public override void Init()
	{
		base.Init();

		/*
		 * 기기에 따른 캔버스 높이 구하기
		 */
		if (GameUtil.GetScaleMatch() == 1)
		{
			recTr.sizeDelta = new Vector2(0, 870);
		}
		else if (GameUtil.GetScaleMatch() == 0)
		{

			Debug.Log(Screen.height + " / " + InGameManager.Instance.transform.lossyScale.y + " = " + (Screen.height / InGameManager.Instance.transform.lossyScale.y));
			Debug.Log(InGameManager.Instance.recTr.sizeDelta);

			// In match mode 0 the height follows the screen: screen height divided by the root's
			// scale, minus 1100 units.
			recTr.sizeDelta = new Vector2(0, Screen.height / InGameManager.Instance.transform.localScale.y - 1100);
		}



		CountryClass cc = countries[LevelMenu.Instance.stage-1];
		
		bg.sprite = cc.bgSprite;
		gradient.sprite = cc.gradient;
		bgColor.color = cc.bgColor;


		currBgObj = Instantiate(cc.inGameBgPrefab, transform);
	}

	public override void Release()
	{
		base.Release();

		Destroy(currBgObj);
	}
}
