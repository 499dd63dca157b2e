/*
 * Drives a horizontal, snapping stage picker with one page per stage plus a locked page at the
 * end. RefreshData builds normalized stop points and cell models from the stage list and the saved
 * progress. SetContentPos keeps only the target page and its two neighbours filled, using a pool
 * of three cells. An arrow press or a drag release picks a target index and starts a lerp;
 * FixedUpdate advances it until snappingTime passes, and then StopScrollLerping commits the
 * target. ApplyOtherObjects updates the title, colors and play button for the target page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using RenneVio.Util;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class StageScrollView : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{

    [SerializeField]
    float snappingTime;

    [SerializeField]
    float toNextDistance;

    [SerializeField]
    RectTransform content;

    [SerializeField]
    Button[] arrowBtn;

    [SerializeField]
    Image[] arrowIcon;

    [SerializeField]
    CanvasGroup[] arrowGroup;

    [SerializeField]
    Text stageNameTxt;

    [SerializeField]
    StageCell stageCellPrefab;

    [SerializeField]
    InvisibleGraphic playBtn;

    [SerializeField]
    CanvasGroup[] playTxts;

    [SerializeField]
    Text playTxt;

    [SerializeField]
    Text playBtnInLevelTxt;

    [SerializeField]
    ColorChangeObject[] colorObjs;

    /// <summary>
    /// Pool of idle cells. PreInit fills it with three, which covers the target page and both of
    /// its neighbours.
    /// </summary>
    Stack<StageCell> stageCellStack;
    List<StageCellModel> stageCellDataList;
    /// <summary>
    /// Local centre of each page inside content, in the same order as stageCellDataList.
    /// </summary>
    List<Vector2> cellLocalPosList = new List<Vector2>();

    CountryData countryDatas;

    #region Scroll Member
    /// <summary>
    /// currIdx is the settled page and nextIdx is the page being moved to. nextIdx is copied into
    /// currIdx when a lerp stops.
    /// </summary>
    int currIdx;
    int nextIdx;

    /// <summary>
    /// Width of one page in canvas units. anchoredMaxPosX is the content offset of the last page.
    /// </summary>
    int objectSpace;
    float anchoredMaxPosX;
    /// <summary>
    /// Normalized stop points, one per page: page i sits at i divided by the stage count.
    /// </summary>
    float[] wayXPoints;

    /// <summary>
    /// Normalized scroll position, from 0 at the first page to 1 at the last. OnChangedScrollView
    /// updates it while dragging.
    /// </summary>
    float currVal;
    bool isLerping;
    float lerpCurrTime;
    float lerpStartPosX;
    float lerpEndPosX;
    #endregion

    List<StageCellInfo> usingStageCellList;

    public delegate void ColorChangeDel(int stage, float time, bool isLock);
    public ColorChangeDel ChangeUIColor;

    public void PreInit()
    {
        countryDatas = SdbManager.GetSdbOrNull<CountryData>();

        // The x value of the canvas size that DeviceUtil reports for a 1080 by 1920 reference,
        // truncated to an int.
        objectSpace = (int)DeviceUtil.GetResolutionCanvasSize(new Vector2(1080f, 1920f), -1).x;

        stageCellStack = new Stack<StageCell>();
        stageCellDataList = new List<StageCellModel>();
        usingStageCellList = new List<StageCellInfo>();

        isLerping = false;
        // Three cells is exactly the largest number SetContentPos keeps in use at once.
        for (int i = 0; i < 3; i++)
        {
            var cell = Instantiate(stageCellPrefab, content, false);
            cell.PreInit(this);
            stageCellStack.Push(cell);
        }

        for (int i = 0; i < colorObjs.Length; i++)
        {
            colorObjs[i].PreInit();
            // Every color object is added to the one delegate, so a single call in
            // ApplyOtherObjects recolors all of them.
            ChangeUIColor += colorObjs[i].ChangeColor;
        }

        RefreshData();
    }

    public void InitStageScrollView(int startIdx = 0)
    {
        RefreshData();

        currIdx = startIdx;
        nextIdx = startIdx;
        currVal = wayXPoints[startIdx];

        isLerping = false;

        content.anchoredPosition = new Vector2(anchoredMaxPosX * currVal * -1, 0);
        SetContentPos(nextIdx, true);

        UpdateArrowEnable();
        SetVisibleArrows(true);

        ApplyOtherObjects(currIdx + 1, 0);
    }

    void RefreshData()
    {
        var stageData = Singleton<ProtectedPromplems>.Instance.stageData;
        var countryDatas = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
        var userInfo = GameDataManager.userInfoCache;

        // With N stages there are N + 1 pages, the extra one being the locked coming-soon page.
        // For N = 4 the stop points are 0, 0.25, 0.5, 0.75 and 1. The content offset for page i is
        // -anchoredMaxPosX * i / N, so each page sits one objectSpace further left.
        wayXPoints = new float[stageData.Count + 1];
        anchoredMaxPosX = objectSpace * stageData.Count;
        content.sizeDelta = new Vector2(objectSpace * (stageData.Count + 1), content.sizeDelta.y);
        cellLocalPosList.Clear();

        int idx = 1;
        for (int i = 0; i < stageData.Count + 1; i++)
        {
            wayXPoints[i] = (float)i / stageData.Count;

            // idx runs 1, 3, 5 and so on, so percent marks the middle of page i. With N = 4 and
            // objectSpace 1080, the content is 5400 wide, page 0 centres at 540 and page 1 at
            // 1620.
            float percent = (float)idx / ((stageData.Count + 1) * 2);
            var pos = new Vector2(percent * content.sizeDelta.x, -400.0f);
            cellLocalPosList.Add(pos);

            idx += 2;
        }

        stageCellDataList.Clear();
        playBtnInLevelTxt.text = GameUtil.ReplaceXX(ScriptLocalization.levelButton, userInfo.maxSL[userInfo.currentLan].levelIdx + 1);
        for (int i = 0; i < stageData.Count + 1; i++)
        {
            if (i < stageData.Count)
            {
                // stageIdx is the 1-based stage the player has reached. With stageIdx 2, pages 0
                // and 1 are unlocked, page 1 is marked playing, and page 2 onward is locked. Page
                // i reads countryDatas[i], so that list needs at least N entries.
                stageCellDataList.Add(new StageCellModel
                {
                    countryData = countryDatas[i],
                    stageCnt = i,

                    isLocked = userInfo.maxSL[userInfo.currentLan].stageIdx <= i,
                    isComingsoon = false,
                    isPlaying = userInfo.maxSL[userInfo.currentLan].stageIdx == i + 1
                });
            }
            else
            {
                // The last page takes the first country's look and is always locked and marked
                // coming soon.
                stageCellDataList.Add(new StageCellModel
                {
                    countryData = countryDatas[0],
                    stageCnt = i,

                    isLocked = true,
                    isComingsoon = true,
                    isPlaying = false
                });
            }
        }
    }

    void SetContentPos(int pivotIdx, bool isFirst = false)
    {
        // Full reset, used when the view opens: every cell in use is released and pushed back
        // before the refill.
        if (isFirst)
        {
            foreach (var stageCellInfo in usingStageCellList)
            {
                stageCellInfo.stageCell.Release();
                stageCellStack.Push(stageCellInfo.stageCell);
            }

            usingStageCellList.Clear();
        }
        else
        {
            // Cells outside pivot ± 1 are released first so the stack has cells to pop below.
            // Popping an empty Stack throws InvalidOperationException.
            usingStageCellList.RemoveAll(info =>
            {
                bool isEnabled = false;
                for (int i = pivotIdx - 1; i <= pivotIdx + 1; i++)
                {
                    if (i >= 0 && i <= stageCellDataList.Count - 1)
                    {
                        if (i == info.cellIdx)
                        {
                            isEnabled = true;
                            break;
                        }
                    }
                }

                if (isEnabled)
                {
                    return false;
                }
                else
                {
                    info.stageCell.Release();
                    stageCellStack.Push(info.stageCell);

                    return true;
                }
            });
        }

        // Fills each index in pivot ± 1 that lies inside the page range and has no cell yet. On
        // the first or last page only two cells are used.
        for (int i = pivotIdx - 1; i <= pivotIdx + 1; i++)
        {
            if (i >= 0 && i <= stageCellDataList.Count - 1)
            {
                bool isContainCheck = false;
                foreach (var stageCell in usingStageCellList)
                {
                    if (stageCell.cellIdx == i)
                    {
                        isContainCheck = true;
                        break;
                    }
                }

                if (!isContainCheck)
                {
                    var stageCell = stageCellStack.Pop();
                    // Passes the 1-based stage number, the model and the page centre.
                    stageCell.InitStageCell(i + 1, stageCellDataList[i], cellLocalPosList[i]);
                    usingStageCellList.Add(new StageCellInfo
                    {
                        cellIdx = i,
                        stageCell = stageCell
                    });
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isLerping)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the lerp advances in
            // fixed increments.
            LerpToObject();

            if (IsStopScrollLerp())
            {
                StopScrollLerping();
            }
        }
    }

    public void OnChangedScrollView(Vector2 val)
    {
        // val.x is compared with wayXPoints, so it must be the same normalized 0 to 1 horizontal
        // position.
        currVal = val.x;
    }
    public void OnPressedArrowButton(bool isNext)
    {
        if (isLerping)
        {
            StopScrollLerping();
        }

        // Any lerp in progress is committed first, so repeated presses each step one page from the
        // last target. The clamp keeps the target between 0 and N, including the coming-soon page.
        currIdx = nextIdx;
        nextIdx = Mathf.Clamp(isNext ? nextIdx + 1 : nextIdx - 1, 0, stageCellDataList.Count - 1);
        currVal = wayXPoints[nextIdx];

        StartScrollLerping(true);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // StopScrollLerping shows the arrows again, so they are hidden right after it.
        StopScrollLerping();
        SetVisibleArrows(false);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        StartScrollLerping();
    }

    public void PressOnPlayBtn()
    {
        var stageData = stageCellDataList[nextIdx];

        var userInfo = GameDataManager.userInfoCache;
        // A page whose 1-based number is above the reached stage counts as locked, so the press is
        // ignored.
        if (nextIdx + 1 > userInfo.maxSL[userInfo.currentLan].stageIdx) return;

        LevelMenu.Instance.stage = nextIdx + 1;

        // If clearStage has no entry for this page yet, a false entry is appended and the
        // new-stage popup is shown instead of changing scene.
        if (userInfo.clearStage[userInfo.currentLan].list.Count <= nextIdx)
        {
            Singleton<SolvingArea>.Instance.SetStageAndLevel(userInfo.maxSL[userInfo.currentLan]);
            userInfo.clearStage[userInfo.currentLan].list.Add(false);
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.NEW_STAGE);
        }
        else
        {
            // The page marked playing goes straight into play at the saved stage and level. Any
            // other page opens the level list.
            if (stageData.isPlaying)
            {
                Singleton<SolvingArea>.Instance.SetStageAndLevel(userInfo.maxSL[userInfo.currentLan]);
                Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.INGAME);
            }
            else
            {
                Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.LEVEL);
            }
        }
    }

    #region Scroll Function

    void LerpToObject()
    {
        lerpCurrTime += Time.deltaTime;
        // Mathf.Lerp clamps its factor to the range 0 to 1, so once durationPercent passes 1 the
        // content stays at lerpEndPosX.
        var durationPercent = lerpCurrTime / snappingTime;

        content.anchoredPosition = new Vector2(Mathf.Lerp(lerpStartPosX, lerpEndPosX, durationPercent), 0);
    }

    void StartScrollLerping(bool isButton = false)
    {
        if (!isButton)
        {
            SetVisibleArrows(false);
        }

        if (!isButton)
        {
            // Drag release: the view stays on currIdx unless the scroll has moved further than
            // toNextDistance from that page's stop point.
            nextIdx = currIdx;

            if (Mathf.Abs(wayXPoints[currIdx] - currVal) > toNextDistance)
            {
                // The first candidate must differ from currIdx, so it is index 1 when currIdx is
                // 0. Example with N = 4, currIdx 1 and toNextDistance 0.1: a release at 0.4 is
                // 0.15 away and the nearest other point is 0.5, so nextIdx becomes 2. A release at
                // 0.3 is only 0.05 away and snaps back to page 1. A long fling can land on any
                // page, not only a neighbour.
                int nIdx = currIdx != 0 ? 0 : 1;
                for (int i = 0; i < wayXPoints.Length; i++)
                {
                    if (i == currIdx) continue;

                    if (Mathf.Abs(wayXPoints[i] - currVal) < Mathf.Abs(wayXPoints[nIdx] - currVal))
                    {
                        nIdx = i;
                    }
                }
                nextIdx = nIdx;
            }

            // Arrow presses set currVal before calling this, so only the drag path recomputes it.
            currVal = wayXPoints[nextIdx];
        }

        SetContentPos(nextIdx);
        ApplyOtherObjects(nextIdx + 1, 0.2f);

        isLerping = true;
        lerpCurrTime = 0;
        // The lerp starts from wherever content is now, so an interrupted move continues without a
        // jump.
        lerpStartPosX = content.anchoredPosition.x;
        lerpEndPosX = anchoredMaxPosX * currVal * -1;
    }

    bool IsStopScrollLerp()
    {
        return lerpCurrTime >= snappingTime || !isLerping;
    }

    void ApplyOtherObjects(int stageNum, float time = 0)
    {
        // stageNum is start at 1!!
        int stageIdx = stageNum - 1;
        // ChangeUIColor receives nextIdx, which equals stageNum - 1 on both call paths.
        var cellData = stageCellDataList[stageIdx];

        ChangeUIColor(nextIdx, time, cellData.isLocked);

        stageNameTxt.text = GameUtil.ReplaceXX(ScriptLocalization.stageTitle, stageNum);

        playTxts[0].alpha = cellData.isPlaying ? 0 : 1; // false
        playTxts[1].alpha = cellData.isPlaying ? 1 : 0; // true

        // Locked pages stop receiving raycasts, so the play button cannot be pressed on them.
        playBtn.raycastTarget = !cellData.isLocked;
    }

    void StopScrollLerping()
    {
        // Returns early when no lerp is running, so a drag start does not rerun the commit and
        // arrow updates.
        if (!isLerping) return;

        isLerping = false;
        currIdx = nextIdx;

        UpdateArrowEnable();
        SetVisibleArrows(true);
    }

    void SetVisibleArrows(bool isVisible)
    {
        foreach (var arr in arrowGroup)
        {
            arr.DOFade(isVisible ? 1 : 0, 0.1f);
        }
    }

    void UpdateArrowEnable()
    {
        // The left arrow is turned off on the first page and the right arrow on the last
        // (coming-soon) page. Both the button and its group object are switched.
        arrowBtn[0].enabled = nextIdx != 0;
        arrowBtn[1].enabled = nextIdx != stageCellDataList.Count - 1;

        arrowGroup[0].gameObject.SetActive(nextIdx != 0);
        arrowGroup[1].gameObject.SetActive(nextIdx != stageCellDataList.Count - 1);
    }
    #endregion
}
