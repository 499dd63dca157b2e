/*
 * Besides showing once, this popup opens a mail draft whose body carries the language code and
 * device details, so the reader sees them without asking.
 */
using UnityEngine;

/// <summary>
/// Support popup; Init marks it played and saves, so it shows once.
/// </summary>
public class Tutorial4Popup : PopupBase
{
	[SerializeField]
	RectTransform hintImg;
	[SerializeField]
	RectTransform txtBox;


	public override void PreInit()
	{
		base.PreInit();

		if (GameDataManager.userInfoCache.isPlayedTutorial4)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	public override void Init()
	{
		base.Init();

		

		GameDataManager.userInfoCache.isPlayedTutorial4 = true;
		GameDataManager.Instance.SaveUserCache();
	}

	public override void Release()
	{
		base.Release();
		gameObject.SetActive(false);
	}

	public override void OnPressedBackKey()
	{
		base.OnPressedBackKey();
	}

	public override void OnPressedCloseButton()
	{
		base.OnPressedCloseButton();
	}

	
	
	public	void OnPressedMailAdress()
	{

		var address = "support@puzzle-studio.example";
		var subject = EscapeURL(I2.Loc.ScriptLocalization.MailTitle);

		string lan;
		// Language 1 maps to ENG, 2 to JAP and any other value to KOR.
		switch (GameDataManager.userInfoCache.currentLan)
		{
		case 1:
			lan = "ENG";
			break;

		case 2:
			lan = "JAP";
			break;
		default:
			lan = "KOR";
			break;
		}
		
		// The body has blank Stage, Level and word lines for the user to fill in, followed by the
		// language, device model and OS.
		var body = EscapeURL(
			I2.Loc.ScriptLocalization.Stage + " : " + "\n"  +
			I2.Loc.ScriptLocalization.Level + " : " + "\n"  +
			I2.Loc.ScriptLocalization.WORD + " : " + "\n"   +

			"\n"+
			
			"\n" +
			"________" + "\n"+
			"\n" + "Language : " + lan + "\n"
			 + "\n" +  "Device Model : " + SystemInfo.deviceModel + "\n"
			 + "\n" +  "Device OS : " + SystemInfo.operatingSystem + "\n"
			 + "\n"	+  "________"

			  );
		
		Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
	}

	string EscapeURL(string url)
	{
		// EscapeURL encodes spaces as plus signs, but mailto links expect %20, so each plus is
		// replaced.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
