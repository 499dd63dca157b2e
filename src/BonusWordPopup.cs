/*
 * Keeps the player's bonus words and shows them as a wrapped list of pooled text labels. The
 * serializable classes store words per stage and level with no duplicates, one map per slot
 * indexed by currentLan. UpdateDic rebuilds those maps from the saved user cache. AddBonusWord
 * writes each new word to both the map and the cache and then saves. UpdateScroll lays the labels
 * out in rows from the cache's bonusDictionary list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;

#region Serializable Key-Value Pair Dictionary
[System.Serializable]
public class BonusObject
{
    public List<string> bonusWords;
}

[System.Serializable]
public class BOLevelDic : SerializableDictionary<int, BonusObject> { }

[System.Serializable]
public class BOStageDic : SerializableDictionary<int, BOLevelDic>
{
    /// <summary>
    /// The stage and level entries are created on demand. It returns false when the word is already
    /// in that level's list, and true after appending it, so callers can tell a new find from a
    /// repeat.
    /// </summary>
    public bool AddValue(StageLevel sl, string obj)
    {
        if (!ContainsKey(sl.stageIdx))
            Add(sl.stageIdx, new BOLevelDic());
        if (!this[sl.stageIdx].ContainsKey(sl.levelIdx))
        {
            this[sl.stageIdx].Add(sl.levelIdx, new BonusObject());
            this[sl.stageIdx][sl.levelIdx].bonusWords = new List<string>();
        }

        List<string> list = this[sl.stageIdx][sl.levelIdx].bonusWords;
        // This is a linear scan with ordinal string equality, so words that differ only in case
        // count as different words.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == obj)
            {
                return false;
            }
        }
        list.Add(obj);
        return true;
    }
}
#endregion

public class BonusWordPopup : PopupBase
{
    [SerializeField] private BonusText textPrefab;
    [SerializeField] private RectTransform content;
    [SerializeField] private Button bonusBtn;
    [SerializeField] private CanvasGroup[] groups;
    [SerializeField] private Image guideBtnImg;
    [SerializeField] private Sprite[] guideBtnSprs;

    private ObjectPool<BonusText> textPool;

    private bool isGuideOn;
    public bool IsGuideOn
    {
        get { return isGuideOn; }
        // Showing the guide fades the word list group out and the guide group in, and swaps the
        // button sprite, which shrinks from 80 to 60 units.
        set
        {
            isGuideOn = value;
            groups[0].alpha = value ? 0 : 1;
            groups[1].alpha = value ? 1 : 0;
            guideBtnImg.sprite = value ? guideBtnSprs[1] : guideBtnSprs[0];
            guideBtnImg.rectTransform.sizeDelta = value ? new Vector2(60f, 60f) : new Vector2(80f, 80f);
        }
    }

    #region Singleton
    public static BonusWordPopup Instance;
    #endregion

    #region Bonus List
    public List<BOStageDic> bonusObjDic;
    #endregion

    #region OverrideFunc
    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();

        // 팝업을 pooled 오브젝트로 생성할 경우, 여기서 생성 (OnEnable은 지속적으로 호출됨.)
        textPool = new ObjectPool<BonusText>(textPrefab, "BonusText", content, 20);

        // 각종 이벤트 및 리스너 등록
        Instance = this;
        // The map is built once, here; after that it is kept in step only through AddBonusWord.
        UpdateDic();
    }

    public override void Init()
    {
        base.Init();
        IsGuideOn = false;
        UpdateScroll();
    }

    public override void Release()
    {
        base.Release();
        UpdateScroll();
    }

    public override void OnPressedBackKey()
    {
        // 팝업이 뒤에서 백키에대한 명령을 받았을때 호출 (예: 닫기 버튼 누르기 가 호출 됨.)
        base.OnPressedBackKey();
    }

    public override void OnPressedCloseButton()
    {
        // 팝업 닫기 버튼을 눌렀을 때 실행 되는 코드. 팝업의 닫기 버튼의 클릭 이벤트 함수로 설정 해줄것.
        base.OnPressedCloseButton();
    }

    public void OnPressedGuideButton()
    {
        IsGuideOn = !IsGuideOn;
    }
    #endregion

    #region New Funcs

    public void UpdateDic()
    {
        bonusObjDic = new List<BOStageDic>();
        UserInfo userInfo = GameDataManager.userInfoCache;
        // Three slots are built here. Index t must line up with the currentLan values used in
        // AddBonusWord, and gettedBonusWords must have at least three entries.
        for (int t = 0; t < 3; t++)
        {
            List<BonusData> bonusDatas = userInfo.gettedBonusWords[t].list;
            bonusObjDic.Add(new BOStageDic());
            for (int i = 0; i < bonusDatas.Count; i++)
            {
                bonusObjDic[t].AddValue(bonusDatas[i].stageLevel, bonusDatas[i].bonusWord);
            }
        }
    }

    public void AddBonusText(string _text, bool isFind)
    {
        // When isFind is false, nothing is popped and the pool stays unchanged.
        if (!isFind) return;

        BonusText obj = textPool.Pop();
        obj.Init(_text);
    }

    public void UpdateScroll()
    {
        int lineCount = 0;
        Vector2Int idx = new Vector2Int(0, 0);

        UserInfo userInfo = GameDataManager.userInfoCache;

        // Every label goes back to the pool first, so repeated calls rebuild the list rather than
        // adding to it.
        textPool.PushAll();

        // The list is walked backwards, so the newest word gets the first label and the top-left
        // spot.
        for (int i = userInfo.bonusDictionary[userInfo.currentLan].list.Count - 1; i >= 0; i--)
        {
            AddBonusText(userInfo.bonusDictionary[userInfo.currentLan].list[i], true);
        }
        for (int i = 0; i < textPool.PopList.Count; i++)
        {
            float xLength = 0;
            // The loop sums the widths of the labels already in the current row (idx.x to idx.y),
            // adding 50 units of spacing after each one.
            for (int j = idx.x; j < idx.y; j++)
            {
                xLength += textPool.PopList[j].recTr.sizeDelta.x + 50;
            }
            // With a content width of 500 and three labels 200 wide, the first two fit at x 0 and
            // 250. The third would need 500 + 200, so it wraps to row 1 at x 0, y −100.
            if (xLength + textPool.PopList[i].recTr.sizeDelta.x > content.sizeDelta.x)
            {
                idx.x = i;
                lineCount++;
                xLength = 0;
            }
            textPool.PopList[i].recTr.anchoredPosition = new Vector2(xLength, -20 + lineCount * -80);
            idx.y = i + 1;
        }
        // The content height grows by 80 per extra row, the row spacing above.
        content.sizeDelta = new Vector2(content.sizeDelta.x, 120 + lineCount * 80);
    }

    public bool AddBonusWord(StageLevel sl, string _obj)
    {
        UserInfo userInfo = GameDataManager.userInfoCache;
        // The cache lists and the save are touched only for a word that is new to the map, so
        // repeats never reach storage.
        if (bonusObjDic[userInfo.currentLan].AddValue(sl, _obj))
        {
            userInfo.gettedBonusWords[userInfo.currentLan].list.Add(new BonusData { stageLevel = sl, bonusWord = _obj });
            userInfo.bonusDictionary[userInfo.currentLan].list.Add(_obj);
            GameDataManager.Instance.SaveUserCache();
            return true;
        }
        return false;
    }

    public void CheckOverBonusDictionary()
    {
        // Once 10 or more words are shown, the saved list for the current slot is emptied.
        // UpdateScroll then shows an empty list.
        if (textPool.PopList.Count >= 10)
        {
            textPool.PushAll();
            GameDataManager.userInfoCache.bonusDictionary[GameDataManager.userInfoCache.currentLan].list.Clear();
            GameDataManager.Instance.SaveUserCache();
        }
        UpdateScroll();
    }
    #endregion
}
