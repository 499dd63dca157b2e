/*
 * Shows one letter of an answer word as a UI cell. Init puts the letter on two labels, styles them
 * for the current language and hides the answer and hint blocks. ClearWord or HintWord later
 * reveal a block and mark the cell open, and AnswerCellParent reads that flag to decide whether
 * every cell is shown. Effects run through Invoke by method name, so each cell's animation is
 * delayed in step with its index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class AnswerCell : MPObject, IManagedObject
{
	[SerializeField]
	GameObject hintBlock;
	[SerializeField]
	GameObject answerBlock;

	[SerializeField]
	Text[] textObj;
	[SerializeField]
	Image hintBg;

	[SerializeField]
	Font[] fonts;

	/// <summary>
	/// Loaded in PreInit and indexed by stage minus one in Init.
	/// </summary>
	List<CountryClass> countries;

	public string myText;
	public RectTransform recTr;
	private Animator myAnim;

	public bool IsOpen;

	void IManagedObject.PreInit()
	{
		base.PreInit();


		recTr = GetComponent<RectTransform>();
		countries = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
		myAnim = GetComponent<Animator>();
	
	}

	void IManagedObject.Init()
	{
		base.Init();
	}

	void IManagedObject.Release()
	{
		base.Release();
	}

	public void Init(string _myText)
	{
		myText = _myText;
		textObj[0].text = myText;
		textObj[1].text = myText;


		// Both labels get the same style. A language value outside 0 to 2 leaves font, position
		// and size unchanged.
		for (int i = 0; i < 2; i++)
		{
			switch (GameDataManager.userInfoCache.currentLan)
			{

			case 0:
				textObj[i].font = fonts[0];
				textObj[i].rectTransform.anchoredPosition = new Vector2(0, -5);
				textObj[i].fontSize = 68;
				break;

			case 1:
				textObj[i].font = fonts[1];
				textObj[i].rectTransform.anchoredPosition = new Vector2(0, -10);
				textObj[i].fontSize = 68;
				break;


			case 2:
				textObj[i].font = fonts[2];
				textObj[i].rectTransform.anchoredPosition = new Vector2(0, 5);
				textObj[i].fontSize = 65;
				break;

			}

		}

		answerBlock.SetActive(false);
		hintBlock.SetActive(false);
		// Stages start at 1, so stage 1 uses the first country's clear colour.
		hintBg.color = countries[LevelMenu.Instance.stage - 1].clearCellcolor;
		IsOpen = false;

	}

	public void ClearWord(int idx)
	{
		// Cell 3 starts its clear effect after 0.3 seconds, so the cells pop left to right. The
		// answer block shows at once.
		Invoke("PlayClearEff",idx* 0.1f);
		answerBlock.SetActive(true);

		IsOpen = true;
	}

	public void OverlabWord(int idx)
	{
		Invoke("PlayOverlabEff",idx * 0.05f);
	}

	public void HintWord( bool isAnim)
	{
		if (isAnim)
		{
			myAnim.PlayInFixedTime("UseHint", 0, 0);
			Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Hint);
		}
			

		hintBlock.SetActive(true);
		IsOpen = true;
		
			
	}

	public void PlayClearEff()
	{
		myAnim.PlayInFixedTime("ClearWord", 0, 0);

		
		Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Pop);
	}

	public void PlayOverlabEff()
	{
		myAnim.PlayInFixedTime("Overlab", 0, 0);
	}

}
