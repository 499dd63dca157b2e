/*
 * Shows the settings tutorial once. Init copies the settings button's position onto the pointer
 * image and puts the text box 300 units above it. It marks the tutorial as played and saves. A tap
 * can close it after one second, and it closes itself after six.
 */
using UnityEngine;

public class Tutorial3Popup : PopupBase
{
	[SerializeField]
	RectTransform settingImg;
	[SerializeField]
	RectTransform realSettingImg;
	[SerializeField]
	RectTransform txtBox;

	bool isTouchOn;

	public override void PreInit()
	{
		base.PreInit();

		if (GameDataManager.userInfoCache.isPlayedTutorial3)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	public override void Init()
	{
		base.Init();

		if (GameDataManager.userInfoCache.isPlayedTutorial3)
		{
			OnPressedCloseButton();
			return;
		}

		settingImg.position = realSettingImg.position;
		txtBox.anchoredPosition = new Vector3(0, (settingImg.anchoredPosition.y) + 300);

		GameDataManager.userInfoCache.isPlayedTutorial3 = true;
		GameDataManager.Instance.SaveUserCache();

		isTouchOn = false;
		Invoke("PossibleTouch",1);
		Invoke("OnPressedCloseButton", 6);
	}

	public override void Release()
	{
		base.Release();
		
	}

	void Update()
	{
		if(group.alpha != 1 )
			return;

		if (Input.GetMouseButtonDown(0))
		{
			if (!isTouchOn)
				return;
			
			OnPressedCloseButton();
		}
	}

	public override void OnPressedBackKey()
	{
		base.OnPressedBackKey();
		CancelInvoke();
	}

	public override void OnPressedCloseButton()
	{
		base.OnPressedCloseButton();
		// Cancels the pending touch and auto-close calls so they do not fire after the popup
		// closes.
		CancelInvoke();
	}
	
	public void PossibleTouch()
	{
		isTouchOn = true;
	}
}
