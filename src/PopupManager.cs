/*
 * Runs all popups. PreInit builds the stacks and the dimming pool, then drops tutorial popups
 * already played and, once ads are removed, the ad removal popup. ShowPopup checks a request and
 * starts a show routine, and PopHidePopup starts a hide routine for the top popup. PopupStack
 * keeps the open popups with the newest on top, and PopupQueue keeps queued requests, which open
 * one at a time once the stack empties. IsTransition is true while a routine runs and makes
 * non-queued shows and back presses return early; overlays for dimmed popups come from a pool and
 * are tracked on their own stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class PopupManager : Singleton<PopupManager>
{
    [SerializeField] private PopupDictionary _popupDic;
    [SerializeField] private Dimming _dimmingPrefab;
    [SerializeField] private CanvasScaler _scaler;
    [SerializeField] private GameObject loadingPopup;

    private ObjectPool<Dimming> _dimmingPool;
    private Stack<Dimming> _dimmingStack;
    private bool _isInit;

    public bool IsTransition { get; private set; }
    public Stack<PopupType> PopupStack { get; private set; }
    public Queue<PopupType> PopupQueue { get; private set; }

    public void PreInit()
    {
        _scaler.matchWidthOrHeight = GameUtil.GetScaleMatch();
        PopupStack = new Stack<PopupType>();
        PopupQueue = new Queue<PopupType>();
        _dimmingPool = new ObjectPool<Dimming>(_dimmingPrefab, "Dimming",
        _scaler.transform, _popupDic.Count, 4);
        _dimmingStack = new Stack<Dimming>();
        SetLoading(false);
        foreach (KeyValuePair<PopupType, PopupBase> popup in _popupDic)
            popup.Value.PreInit();
        IsTransition = false;
        _isInit = true;

        // A popup removed here can no longer be shown: ShowPopup only logs an error for it.
        RemoveTutorialPopup();
        RemoveAdRemovePopup();
    }

    public void ShowPopup(PopupType showingPopup, bool isQueued = false)
    {
        if (!_isInit) return;

        if (!IsInPopupDic(showingPopup))
        {
            Debug.LogError("This PopupType is Not Impl!!");
            return;
        }

        // A queued request waits only while some popup is open. With an empty stack it opens at
        // once and skips the overlap and transition checks. A type already in the queue is not
        // added a second time.
        if (isQueued)
        {
            if (PopupStack.Count > 0)
            {
                if (PopupQueue.Contains(showingPopup)) return;
                PopupQueue.Enqueue(showingPopup);
                return;
            }
        }
        else
        {
            if (IsOverlapPopup(showingPopup)) return;
            if (IsTransition) return;
        }

        _popupDic[showingPopup].Init();
        StartCoroutine(ShowPopupRoutine(showingPopup));
    }

    public IEnumerator ShowPopupAndWaitUntilHide(PopupType showingPopup)
    {
        // Runs the routine directly, so it skips ShowPopup's dictionary, overlap and transition
        // checks and its Init call, then waits until the type leaves the stack.
        if (!_isInit) yield break;

        yield return ShowPopupRoutine(showingPopup);
        yield return new WaitWhile(() => PopupStack.Contains(showingPopup));
    }

    private IEnumerator ShowPopupRoutine(PopupType showingPopup)
    {
        IsTransition = true;
        // This push must come before PushDimming, which compares the two stack counts.
        PopupStack.Push(showingPopup);

        if (_popupDic[showingPopup].isDimming)
            PushDimming();

        if (_popupDic[showingPopup] is ITitleEditablePopup)
            (_popupDic[showingPopup] as ITitleEditablePopup).SetTitle(showingPopup);

        yield return _popupDic[showingPopup].ShowPopup();
        _popupDic[showingPopup].ShowDone();

        IsTransition = false;
    }

    public void OnPressedBackKey()
    {
        if (!_isInit) return;
        if (PopupStack.Count == 0) return;
        if (IsTransition) return;

        _popupDic[PopupStack.Peek()].OnPressedBackKey();
    }

    public void PopHidePopup(bool isForce = false)
    {
        if (!_isInit) return;
        if (PopupStack.Count == 0) return;

        PopupType lastPopupType = PopupStack.Peek();

        // During a transition, the top popup closes only when forced or when it already reports
        // IsShown.
        if (IsTransition && !isForce && !_popupDic[lastPopupType].IsShown) return;

        _popupDic[lastPopupType].Release();
        StartCoroutine(HidePopupRoutine(lastPopupType));
    }

    private IEnumerator HidePopupRoutine(PopupType hidingPopup)
    {
        IsTransition = true;
        yield return _popupDic[hidingPopup].HidePopup();
        // The type leaves the stack only after the hide animation, so IsOverlapPopup still finds
        // it until then.
        PopupStack.Pop();
        IsTransition = false;

        // When the last popup closes and one is queued, that one opens. A dimmed popup that
        // follows a dimmed one keeps its dimming; otherwise the dimming goes.
        if (PopupStack.Count == 0 && PopupQueue.Count > 0)
        {
            PopupType nextPopup = PopupQueue.Dequeue();
            if (_popupDic[hidingPopup].isDimming && !(IsInPopupDic(nextPopup) && _popupDic[nextPopup].isDimming))
                PopDimming();
            // IsTransition was cleared above, so this non-queued call passes the transition check.
            ShowPopup(nextPopup);
            yield break;
        }

        if (_popupDic[hidingPopup].isDimming)
            PopDimming();
    }

    private void PushDimming()
    {
        // Example: a dimmed popup hides while a dimmed popup is queued. The popup stack drops to 0
        // but the overlay stays, so after the next push both counts are 1 and that overlay is
        // reused.
        if (_dimmingStack.Count == PopupStack.Count)
            return;

        Dimming newDim = _dimmingPool.Pop();
        newDim.ShowDimming();
        _dimmingStack.Push(newDim);
    }

    private void PopDimming()
    {
        Dimming targetDim = _dimmingStack.Pop();
        targetDim.HideDimming();
        _dimmingPool.Push(targetDim);
    }

    private bool IsInPopupDic(PopupType checkType)
    {
        foreach (KeyValuePair<PopupType, PopupBase> popup in _popupDic)
        {
            if (checkType == popup.Key)
                return true;
        }
        return false;
    }

    private bool IsOverlapPopup(PopupType checkType)
    {
        foreach (PopupType popup in PopupStack)
        {
            if (popup == checkType)
                return true;
        }
        return false;
    }

    public void SetLoading(bool isOn)
    {
        loadingPopup.SetActive(isOn);
        // As the last sibling it draws above the other children of its parent, even when it is
        // being hidden.
        loadingPopup.transform.SetAsLastSibling();
    }

    public void RemoveTutorialPopup()
    {
        var userInfo = GameDataManager.userInfoCache;

        if (userInfo.isPlayedTutorial)
            _popupDic.Remove(PopupType.TUTORIAL);
        if (userInfo.isPlayedTutorial2)
            _popupDic.Remove(PopupType.TUTORIAL2);
        if (userInfo.isPlayedTutorial3)
            _popupDic.Remove(PopupType.TUTORIAL3);
        if (userInfo.isPlayedTutorial4)
            _popupDic.Remove(PopupType.TUTORIAL4);
    }
    public void RemoveAdRemovePopup()
    {
        var userInfo = GameDataManager.userInfoCache;

        // Takes AD_REMOVE off the stack before its popup may be destroyed below.
        PopStack(PopupType.AD_REMOVE);

        if (userInfo.isRemovedAd)
        {
            Destroy(_popupDic[PopupType.AD_REMOVE].gameObject);
            _popupDic.Remove(PopupType.AD_REMOVE);
        }
    }

    public void PopStack(PopupType type)
    {
        // Removes only the topmost entry of the given type: entries above it are moved into temp
        // and pushed back in their old order. If no entry matches, the stack is rebuilt unchanged.
        Stack<PopupType> temp = new Stack<PopupType>();
        int count = PopupStack.Count;


        for (int i = 0; i < count; i++)
        {
            PopupType t = PopupStack.Pop();

            if (t == type)
            {
                break;
            }
            else
            {
                temp.Push(t);
            }
        }

        count = temp.Count;

        for (int i = 0; i < count;i++)
        {
            PopupStack.Push(temp.Pop());
        }
    }

    public void HideAllPopup()
    {
        // Only the pending queue is cleared; popups already open stay on the stack.
        PopupQueue.Clear();
    }
}
