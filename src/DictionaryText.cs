/*
 * Binds one word cell. Init reads the word at its index from the current-language list in the user
 * cache, shows it, and widens the cell to the fitted text width. A tap passes the word to the
 * stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class DictionaryText : UIObject, IManagedObject
{
    [SerializeField] private Text text;
    [SerializeField] private ContentSizeFitter fitter;

    private int cellIdx;
    private System.Action<string> buttonAction;

    public string myTxt;

    #region IManagedObject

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

    #endregion IManagedObject

    public void Init(int idx, System.Action<string> onPressedDictionaryAction)
    {
        myTxt = GameDataManager.userInfoCache.dictionaries[GameDataManager.userInfoCache.currentLan].list[idx];
        text.text = myTxt;
        cellIdx = idx;
        buttonAction = onPressedDictionaryAction;
        fitter.SetLayoutHorizontal();
        recTr.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, recTr.sizeDelta.y);

    }

    /// <summary>
    /// Init must run first, because until then buttonAction is null.
    /// </summary>
    public void OnPressedText() { buttonAction.Invoke(myTxt); }
}
