/*
 * Shows the first tutorial once, using the child for the current language. PreInit hides every
 * language variant. Init marks the tutorial as played, saves, and shows the variant at index
 * currentLan. Release hides that same variant.
 */
using UnityEngine;

public class TutorialPopup : PopupBase
{
	[SerializeField]
	GameObject[] tutorial;


	public override void PreInit()
	{
		base.PreInit();

		if (GameDataManager.userInfoCache.isPlayedTutorial)
		{
			gameObject.SetActive(false);
			return;
		}


		for (int i = 0; i < tutorial.Length; i++)
		{
			tutorial[i].SetActive(false);
		}
	}

	public override void Init()
	{
		base.Init();

		GameDataManager.userInfoCache.isPlayedTutorial = true;
		GameDataManager.Instance.SaveUserCache();

		tutorial[GameDataManager.userInfoCache.currentLan].SetActive(true);
	}

	public override void Release()
	{
		base.Release();
		tutorial[GameDataManager.userInfoCache.currentLan].SetActive(false);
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
