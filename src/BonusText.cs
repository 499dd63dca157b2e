/*
 * Pooled label for a bonus word. Init sets the text, makes the content size fitter lay out the
 * label and copies the label's width to this object. Pressing it opens the word in the dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class BonusText : UIObject, IManagedObject
{
	[SerializeField]
	Text text;
	[SerializeField]
	ContentSizeFitter fitter;
	
	string myWord;


	void IManagedObject.PreInit()
	{
		base.PreInit();
	}

	void IManagedObject.Init()
	{
		base.Init();
	}

	void IManagedObject.Release()
	{
		base.Release();
	}

	public void Init( string word)
	{
		text.text = word;
		myWord = word;

		fitter.SetLayoutHorizontal();

		recTr.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, recTr.sizeDelta.y);

	}

	public void OnPressedText()
	{
		DictionaryPopup.Instance.AddDictionaryTxt(myWord);
		DictionaryScrollView.Instance.OnPressedDicText(myWord);
	}

}
