/*
 * Builds a row of letter cells for one answer word from a pool and drives how they are revealed.
 * Init pops one cell per character and lays them out. ClearWord reveals every popped cell and
 * schedules the parent animation, while HintOpen reveals a single cell. Release returns all cells
 * to the pool. The pool's popped list is the shared state, and its order follows the answer's
 * characters, so index i is letter i.
 */
using UnityEngine;
using RenneVio.Patterns;

public class AnswerCellParent : MPObject, IManagedObject
{
	[SerializeField]
	AnswerCell cellPrefab;
	[SerializeField]
	Transform parent;

    public ObjectPool<AnswerCell> cellPool;

    public RectTransform recTr;

	string answer;

    private int length;

	public bool isClear { get; private set; }

	/// <summary>
	/// True when no popped cell is closed. With no popped cells it is also true.
	/// </summary>
	public bool isAllOpen
	{
		get
		{

			for (int i = 0; i < cellPool.PopList.Count; i++)
			{
				if (!cellPool.PopList[i].IsOpen)
				{
					return false;
				}
			}


			return true;
		}
	}
	
	private Animator myAnim;

	void IManagedObject.PreInit()
    {
        base.PreInit();

        recTr = GetComponent<RectTransform>();

        cellPool = new ObjectPool<AnswerCell>(cellPrefab,"Cell",parent,8,2,false, false);

		myAnim = GetComponent<Animator>(); 
    }

    void IManagedObject.Init()
    {
        base.Init();
    }

    void IManagedObject.Release()
    {
        base.Release();

		



		cellPool.PushAll();
    }

    public void Init(string _answer)
    {
        answer = _answer;
        length = answer.Length;

		isClear = false;
        
        recTr.pivot = new Vector2(0.5f, 0.5f);

        recTr.anchorMin = new Vector2(0.5f, 0.5f);

        recTr.anchorMax = new Vector2(0.5f, 0.5f);


		for (int i = 0; i < length; ++i)
		{
			var cell = cellPool.Pop();

			cell.Init(answer[i].ToString());
			// Each cell sits 110 units to the right of the previous one, and cell 0 is at the
			// origin.
			cell.recTr.anchoredPosition = new Vector2(110 * i, 0);
		}


		


		// The width spans the row. For a three-letter word it is 3*100 + 2*10 = 320.
		recTr.sizeDelta = new Vector2(
			length * 100 + (length - 1) * 10
			, 90);
    }

    public void ClearWord()
    {
		isClear = true;
		
		for (int i = 0; i < cellPool.PopList.Count; i++)
        {
            cellPool.PopList[i].ClearWord(i);
        }


			//게임 시작하고 첫번째 단어를 맞췄을경우
			if (Singleton<SolvingArea>.Instance.currSL.levelIdx >= 0 && !GameDataManager.userInfoCache.isPlayedTutorial2)
			{
				InGameManager.Instance.Group.blocksRaycasts = false;

				Invoke("ShowTutorial2", 2);
			}


		// With four cells the parent animation starts at 0.6 seconds, which is after the last
		// cell's staggered clear effect at 0.3.
		Invoke("PlayParentAnim", (cellPool.PopList.Count + 2) * 0.1f);
    }

	public bool HintOpen( int index, bool isAnim = false)
	{
		// Returns false for an index past the last cell or for a cell that is already open, so the
		// result tells whether a hint was shown.
		if (cellPool.PopList.Count <= index)
			return false;

		// 최종 정답인데 힌트가 오픈이 되어있으면?
		if (cellPool.PopList[index].IsOpen)
			return false;


		cellPool.PopList[index].HintWord(isAnim);
		return true;
	}

    public void PlayAnim()
    {
		for (int i = 0; i < cellPool.PopList.Count; i++)
		{
			cellPool.PopList[i].OverlabWord(i);
		}
    }

	public void PlayParentAnim()
	{
		myAnim.PlayInFixedTime("AnswerCellParent", 0, 0);

		
		Singleton<SoundManager>.Instance.PlayEffect(EffectSound.CorrectAnswer);
	}
	
	public void PlayParticle()
	{
		Singleton<SolvingArea>.Instance.PlaySuccesParticle(answer,parent.position);
	}
	

	public void ShowTutorial2()
	{
		Singleton<PopupManager>.Instance.ShowPopup(PopupType.TUTORIAL2);
	}

	public void OnPressedText()
	{
		// The dictionary entry opens only for a solved word.
		if (!isClear)
			return;
		
		
		DictionaryPopup.Instance.AddDictionaryTxt(answer);
		DictionaryScrollView.Instance.OnPressedDicText(answer);
	}

}
