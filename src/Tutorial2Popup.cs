/*
 * Shows the hint tutorial once. Init places the pointer image on the solving area's hint button,
 * marks the tutorial as played and saves. It then fades the popup in and starts the animation at
 * 0.5 seconds. A tap can close it after one second, and it closes itself after 6.5 seconds.
 */
using DG.Tweening;
using UnityEngine;
using RenneVio.Patterns;

public class Tutorial2Popup : PopupBase
{
	[SerializeField]
	RectTransform hintImg;
	[SerializeField]
	RectTransform txtBox;

	Animator myAnim;

	bool isTouchOn;


	public override void PreInit()
	{
		base.PreInit();

		if (GameDataManager.userInfoCache.isPlayedTutorial2)
		{
			gameObject.SetActive(false);
			return;
		}

		myAnim = GetComponent<Animator>();
	}

	public override void Init()
	{
		base.Init();

		if (GameDataManager.userInfoCache.isPlayedTutorial2)
		{
			OnPressedCloseButton();
			return;
		}

		hintImg.position = Singleton<SolvingArea>.Instance.hintBtn.transform.position;
		txtBox.anchoredPosition = new Vector3(0, (hintImg.anchoredPosition.y) + 300); 


		// Saved before the popup finishes, so it does not show again even if the game quits during
		// the tutorial.
		GameDataManager.userInfoCache.isPlayedTutorial2 = true;
		GameDataManager.Instance.SaveUserCache();

		group.alpha = 0;
		group.DOFade(1, 0.5f);

		isTouchOn = false;
		Invoke("PossibleTouch", 1);

		Invoke("PlayAnim", 0.5f);

		Invoke("OnPressedCloseButton", 6.5f);
	}

	public override void Release()
	{
		base.Release();

		// Turns input back on for the game group, which AnswerCellParent blocks before it
		// schedules this popup.
		InGameManager.Instance.Group.blocksRaycasts = true;
	}

	void Update()
	{
		// Taps count only once the fade-in has reached full alpha.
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
		CancelInvoke();

		gameObject.SetActive(false);
	}

	public void PlayAnim()
	{
		myAnim.PlayInFixedTime("Tutorial2", 0, 0);
	}

	public void PossibleTouch()
	{
		isTouchOn = true;
	}


}
