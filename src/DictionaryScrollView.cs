/*
 * Shows the words saved for the user's current language in a recycled grid, and opens an online
 * dictionary search for a word that is tapped. DicScrollPreInit caches the user data and
 * subscribes to updates of it. DicScrollInit then turns on cell binding and handle tracking.
 * RefreshLevelScrollView builds one model per word and sizes a separate scroll handle. The grid
 * base calls UpdateCellViewsHolder, which gives each cell its index and OnPressedDicText as its
 * tap callback, and DicUpdate, called from outside, moves the handle to follow the content.
 */
using System.Web;
using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using RenneVio.Patterns;

public class DictionaryScrollView : GridAdapter<GridParams, DictionaryViewsHolder>
{
    /// <summary>
    /// Stays unset until DicScrollPreInit has run.
    /// </summary>
    public static DictionaryScrollView Instance;

    //Data
    public DictionaryCellModel[] dicCellData { get; private set; }

    [SerializeField] private RectTransform contentTrs, handle;
    [SerializeField] private GameObject text;
    private bool isInit;
    UserInfo userInfo;
    public void DicScrollPreInit()
    {
        UpdateUserInfo();
        Singleton<Main>.Instance.updateUserInfo += UpdateUserInfo;
        Instance = this;
    }
    public void DicScrollInit() { isInit = true; }
    public void DicUpdate()
    {
        // Does nothing before DicScrollInit, after DicScrollRelease, or while
        // RefreshLevelScrollView has hidden the handle because the content height is at most 550.
        if (!isInit) return;
        if (handle.localScale == Vector3.zero) return;

        // Example: a content height of 1100 gives a handle scale of 0.5. At content y 275 the rate
        // is 275 / (1100 - 550) = 0.5, so the handle y becomes -(0.5 * (1 - 0.5) * 520) = -130.
        var _rate = (contentTrs.anchoredPosition.y) / (contentTrs.sizeDelta.y - 550);
        handle.anchoredPosition = new Vector2(0, -(_rate * ((1 - handle.localScale.y) * 520)));

    }

    public void DicScrollRelease() { isInit = false; }

    #region MyFunc
    public void RefreshLevelScrollView()
    {
        _CellsCount = userInfo.dictionaries[userInfo.currentLan].list.Count;
        dicCellData = new DictionaryCellModel[_CellsCount];
        // The placeholder text is shown only when there are no cells.
        text.gameObject.SetActive(CellsCount <= 0);

        for (int i = 0; i < dicCellData.Length; ++i)
            dicCellData[i] = CreateNewDicCellModel(i);

        contentTrs.anchoredPosition = new Vector2(0, 0);

        Refresh();

        // Example: a content height of 1100 gives a handle y scale of 550 / 1100 = 0.5, and any
        // height of 550 or less hides the handle.
        if (contentTrs.sizeDelta.y <= 550)
            handle.localScale = Vector3.zero;
        else
            handle.localScale = new Vector2(1, 550 / contentTrs.sizeDelta.y);

    }

    public void OnPressedDicText(string _txt)
    {
        string encoded = HttpUtility.UrlEncode(_txt);

        //0 = korean, 1 == english, 2 = japan
        switch (userInfo.currentLan)
        {
            case 0:
                Application.OpenURL("https://ko.dict.naver.com/#/search?query=" + encoded);
                break;

            case 1:
                Application.OpenURL("http://www.wordreference.com/definition/" + encoded);

                break;

            case 2:
                Application.OpenURL("https://dictionary.goo.ne.jp/srch/all/" + encoded + "/m0u/");
                break;

            default:
                break;
        }
    }
    #endregion MyFunc


    #region GridAdapter implementation

    protected override void UpdateCellViewsHolder(DictionaryViewsHolder viewsHolder)
    {
        // Cells are not bound before DicScrollInit or after DicScrollRelease.
        if (!isInit) return;
        viewsHolder.dicCell.Init(viewsHolder.ItemIndex, OnPressedDicText);
    }
    #endregion GridAdapter implementation

    #region Helpers

    private DictionaryCellModel CreateNewDicCellModel(int itemIdx)
    {
        var item = new DictionaryCellModel();

        item.dicIdx = itemIdx;

        return item;
    }
    #endregion Helpers

    public void UpdateUserInfo()
    {
        userInfo = GameDataManager.userInfoCache;
    }
}

public class DictionaryCellModel
{
    public int dicIdx;
}

public class DictionaryViewsHolder : CellViewsHolder
{
    public DictionaryText dicCell;

    public override void CollectViews()
    {
        base.CollectViews();
        // The DictionaryText is found on the parent of the collected views, not on the views
        // object itself.
        dicCell = views.parent.GetComponent<DictionaryText>();
    }
}
