using System.Collections.Generic;
using UnityEngine;
using RenneVio.Patterns;
using RenneVio.Sdb;

/// <summary>
/// The in-game board: the letter wheel, the answer rows and the word pill. A drag selects blocks
/// in order and ends when the pointer is released; the word is then checked against the answers
/// and the bonus words.
/// </summary>
public class SolvingArea : Singleton<SolvingArea>
{
    [SerializeField] WordBlock wordBlockPrefab;
    [SerializeField] Transform wordBlockParent;
    [SerializeField] AnswerCellParent answerCellParentPrefab;
    [SerializeField] RectTransform answerParent;
    [SerializeField] CurrentText currentText;
    [SerializeField] ParticleSystem succesParticle;

    public GameObject hintBtn;

    // Wheel radius, and the block scale for 3, 4, 5, 6 and 7 letters.
    [SerializeField] float blockDistance = 230f;
    [SerializeField] float[] blockSizes = { 1.2f, 1.1f, 1.0f, 0.9f, 0.8f };
    // Distance between answer rows; a row is 90 high.
    [SerializeField] float answerSpace = 100f;
    // Waits for the rows' clear animations before the level-clear popup.
    [SerializeField] float levelClearDelay = 2.5f;

    ObjectPool<WordBlock> wordBlockPool;
    ObjectPool<AnswerCellParent> answerPool;

    List<WordBlock> selectBlocks;

    public VoidDelegate SetBlockBtnSize;

    public CountryData countryData { get; private set; }
    public StageLevel currSL { get; private set; }
    public Stage currStage { get; private set; }

    public bool isPressed { get; private set; }

    /// <summary>
    /// False when only one block is left unselected, so hovering no longer picks blocks by itself.
    /// </summary>
    public bool isPossibleSelect
    {
        get { return wordBlockPool.PopList.Count - selectBlocks.Count > 1; }
    }

    List<Vector2> hintList
    {
        get { return GameDataManager.userInfoCache.hintList[GameDataManager.userInfoCache.currentLan].list; }
    }

    public void PreInit()
    {
        // WordBlock's PreInit reads countryData, so it is loaded before the pools allocate.
        countryData = SdbManager.GetSdbOrNull<CountryData>();
        selectBlocks = new List<WordBlock>();

        wordBlockPool = new ObjectPool<WordBlock>(wordBlockPrefab, "WordBlock", wordBlockParent, 7);
        answerPool = new ObjectPool<AnswerCellParent>(answerCellParentPrefab, "AnswerCellParent", answerParent, 8);

        currentText.PreInit();
    }

    public void SetStageAndLevel(StageLevel sl)
    {
        currSL = sl;
        currStage = Singleton<ProtectedPromplems>.Instance.stageData[sl.stageIdx].list[sl.levelIdx];
    }

    public void InitSolvingArea()
    {
        isPressed = false;
        selectBlocks.Clear();

        // The first letter sits at the top and the rest follow clockwise.
        string map = currStage.map;
        for (int i = 0; i < map.Length; i++)
        {
            WordBlock block = wordBlockPool.Pop();
            block.Init(map[i].ToString(), -360f / map.Length * i);
            block.SetDitance(blockDistance);
            block.SetBlockSize(blockSizes[map.Length - 3]);
        }

        // Rows are stacked from the top and centred on the answer parent.
        List<string> answers = currStage.answers.list;
        for (int i = 0; i < answers.Count; i++)
        {
            AnswerCellParent row = answerPool.Pop();
            row.Init(answers[i]);
            row.recTr.anchoredPosition = new Vector2(0, (answers.Count - 1) * answerSpace * 0.5f - i * answerSpace);
        }

        currentText.Init();

        // A saved hint list belongs to the reached level, the one that can be left unfinished.
        UserInfo userInfo = GameDataManager.userInfoCache;
        if (currSL == userInfo.maxSL[userInfo.currentLan])
        {
            for (int i = 0; i < hintList.Count; i++)
            {
                if ((int)hintList[i].x < answerPool.PopList.Count)
                {
                    answerPool.PopList[(int)hintList[i].x].HintOpen((int)hintList[i].y, false);
                }
            }
        }

        if (!Singleton<Main>.Instance.commonSetting.isForTestFlight)
        {
            Singleton<AdManager>.Instance.ShowBanner(true);
        }
    }

    public void ReleaseSolvingArea()
    {
        CancelInvoke();

        isPressed = false;
        selectBlocks.Clear();

        wordBlockPool.PushAll();
        answerPool.PushAll();

        currentText.Release();
    }

    /// <summary>
    /// WordBlock only ever starts a drag; the drag ends here when the pointer is released.
    /// </summary>
    void Update()
    {
        if (isPressed && Input.GetMouseButtonUp(0))
        {
            EndDrag();
        }
    }

    public void SetIsPressed(bool isOn)
    {
        isPressed = isOn;

        if (isOn)
        {
            SetBlockBtnSize();
            currentText.StartAnim();
        }
    }

    public void PressedCheckTextBlock(WordBlock block)
    {
        selectBlocks.Add(block);
        SetBlockBtnSize();

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.WordSelect);
        currentText.UpdateText(GetWord());
    }

    /// <summary>
    /// Going back onto the second-to-last block drops the last one.
    /// </summary>
    public void CheckRemoveBlock(WordBlock block)
    {
        if (selectBlocks.Count < 2 || selectBlocks[selectBlocks.Count - 2] != block)
            return;

        WordBlock last = selectBlocks[selectBlocks.Count - 1];
        selectBlocks.RemoveAt(selectBlocks.Count - 1);
        last.ReleaseWordBlock();
        SetBlockBtnSize();

        currentText.UpdateText(GetWord());
    }

    string GetWord()
    {
        string word = string.Empty;
        for (int i = 0; i < selectBlocks.Count; i++)
        {
            word += selectBlocks[i].myText;
        }
        return word;
    }

    void EndDrag()
    {
        string word = GetWord();

        for (int i = 0; i < wordBlockPool.PopList.Count; i++)
        {
            wordBlockPool.PopList[i].ReleaseWordBlock();
        }
        selectBlocks.Clear();
        SetIsPressed(false);

        CheckWord(word);
    }

    void CheckWord(string word)
    {
        int answerIdx = currStage.answers.list.IndexOf(word);
        if (answerIdx >= 0)
        {
            AnswerCellParent row = answerPool.PopList[answerIdx];
            if (row.isClear)
            {
                AlreadyFound(row);
                return;
            }

            row.ClearWord();
            currentText.ClearAnim();
            CheckLevelClear();
            return;
        }

        if (currStage.bonus.list.Contains(word))
        {
            if (BonusWordPopup.Instance.AddBonusWord(currSL, word))
            {
                Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Bonus);
                currentText.BonusAnim();
                CoinManager.Instance.UpdateCoinUI(SdbManager.GetSdbOrNull<CommonSetting>().bonusReward, currentText.transform.position);
                BonusWordPopup.Instance.CheckOverBonusDictionary();
            }
            else
            {
                AlreadyFound(null);
            }
            return;
        }

        if (word.Length >= 2)
        {
            currentText.ShakeAnim();
        }
        else
        {
            currentText.UpdateText(string.Empty);
        }
    }

    void AlreadyFound(AnswerCellParent row)
    {
        if (row != null)
        {
            row.PlayAnim();
        }
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.AlreadyFound);
        currentText.UpdateText(string.Empty);
    }

    /// <summary>
    /// Clearing the reached level advances it: to the next level, or to the next stage's first
    /// level after a stage's last. currSL stays the cleared level until GoNextLevel.
    /// </summary>
    void CheckLevelClear()
    {
        for (int i = 0; i < answerPool.PopList.Count; i++)
        {
            if (!answerPool.PopList[i].isClear)
                return;
        }

        UserInfo userInfo = GameDataManager.userInfoCache;
        bool isMaxLevel = currSL == userInfo.maxSL[userInfo.currentLan];
        if (isMaxLevel)
        {
            if (IsStageClear())
            {
                userInfo.maxSL[userInfo.currentLan] = new StageLevel(currSL.stageIdx + 1, 0);
            }
            else
            {
                userInfo.maxSL[userInfo.currentLan] = new StageLevel(currSL.stageIdx, currSL.levelIdx + 1);
            }
        }
        LevelClearPopup.Instance.IsUpdateGauge = isMaxLevel;

        hintList.Clear();
        GameDataManager.Instance.SaveUserCache();

        Invoke("ShowLevelClearPopup", levelClearDelay);
    }

    void ShowLevelClearPopup()
    {
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.LEVEL_CELAR, true);
    }

    public bool IsStageClear()
    {
        return currSL.levelIdx == Singleton<ProtectedPromplems>.Instance.stageData[currSL.stageIdx].list.Count - 1;
    }

    public void GoNextLevel()
    {
        SetStageAndLevel(new StageLevel(currSL.stageIdx, currSL.levelIdx + 1));
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.INGAME);
    }

    /// <summary>
    /// The first press only explains the cost; HintPopup's Release calls this again.
    /// </summary>
    public void OnPressedHintBtn()
    {
        int rowIdx = -1;
        for (int i = 0; i < answerPool.PopList.Count; i++)
        {
            if (!answerPool.PopList[i].isAllOpen)
            {
                rowIdx = i;
                break;
            }
        }
        if (rowIdx < 0)
            return;

        UserInfo userInfo = GameDataManager.userInfoCache;
        if (!userInfo.isHintFirst)
        {
            userInfo.isHintFirst = true;
            GameDataManager.Instance.SaveUserCache();
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.HINT);
            return;
        }

        int hintCost = SdbManager.GetSdbOrNull<CommonSetting>().hintCost;
        if (userInfo.coin[userInfo.currentLan] < hintCost)
        {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.ADS, true);
            return;
        }

        AnswerCellParent row = answerPool.PopList[rowIdx];
        for (int i = 0; i < row.cellPool.PopList.Count; i++)
        {
            if (row.HintOpen(i, true))
            {
                CoinManager.Instance.UpdateCoinUI(-hintCost, hintBtn.transform.position);
                hintList.Add(new Vector2(rowIdx, i));
                GameDataManager.Instance.SaveUserCache();
                return;
            }
        }
    }

    public void PlaySuccesParticle(string answer, Vector3 pos)
    {
        succesParticle.transform.position = pos;
        succesParticle.Play();
    }
}
