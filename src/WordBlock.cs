/*
 * One letter block of the puzzle board. IManagedObject.PreInit must run before Init(string,
 * float), because it caches the SolvingArea and the country table and adds SetBlockBtnSize to a
 * SolvingArea delegate, so one call refreshes every registered block. A press starts a drag
 * through SolvingArea's shared isPressed flag. While a pointer sits over a block, Update keeps
 * calling OnPointerStay, so blocks dragged over become selected and are reported to SolvingArea;
 * ReleaseWordBlock clears them.
 */
using RenneVio.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class WordBlock : UIObject,IManagedObject {
    [SerializeField] private Text showText;
    [SerializeField] private Image backGround;
    [SerializeField] private Transform rotateObj;    // 회전 관련 
    [SerializeField] private Transform sizeObj;      // 거리 및 글자크기 관련 

    [SerializeField] private GameObject btn1;
    [SerializeField] private GameObject btn2;

    [SerializeField] private Font[] fonts;

    private CountryData countryData;

    public bool isPressed { get; private set; } = false; //터치가 됐는가?
    public bool isTouched = false;
    
    public Vector2 BGPos { get { return backGround.transform.position; } }

    public string myText; //단어블럭의 글자
    private SolvingArea solvingArea;

    void IManagedObject.PreInit() {
        base.PreInit();
        solvingArea = Singleton<SolvingArea>.Instance;
        countryData = solvingArea.countryData;
        // Both branches leave this block's method in the multicast delegate, so blocks registered
        // earlier stay registered.
        if(solvingArea.SetBlockBtnSize == null) {
            solvingArea.SetBlockBtnSize = SetBlockBtnSize;
        } else {
            solvingArea.SetBlockBtnSize += SetBlockBtnSize;
        }
    }

    void IManagedObject.Init() {
        base.Init();
    }

    void IManagedObject.Release() {
        base.Release();
    }

    public void Init(string setText,float angle) {        // 초기화 
        showText.text = setText;
        showText.font = fonts[GameDataManager.userInfoCache.currentLan];
        myText = setText;
        // The background uses subColor from the entry one below the current stage index, so stage
        // 1 reads entry 0. It stays hidden until the block is selected.
        backGround.color = countryData.countryDatas[solvingArea.currSL.stageIdx - 1].subColor;
        backGround.gameObject.SetActive(false);
        btn1.SetActive(true);
        btn2.SetActive(false);
        // The block is turned by angle and rotateObj by -angle, so content under rotateObj cancels
        // the turn and stays upright.
        transform.localEulerAngles = new Vector3(0, 0, angle);
        rotateObj.localEulerAngles = new Vector3(0, 0, -angle);

        // 예외사항에 따른 글씨사이즈 현지화 //
        switch(GameDataManager.userInfoCache.currentLan) {
            // Scale and offset depend on the language and the map length. Language 1 with a map of
            // length 5 gives scale 1.2 and y offset -10, and any other language value leaves the
            // previous scale and position.
            case 0://한국
                showText.transform.localScale = new Vector2(1.0f,1.0f);
                showText.rectTransform.anchoredPosition = new Vector2(0.0f,-5.0f);
                break;
            case 1://영어
                if(SolvingArea.Instance.currStage.map.Length == 5) {
                    showText.transform.localScale = new Vector2(1.2f,1.2f);
                } else if(SolvingArea.Instance.currStage.map.Length == 3) {
                    showText.transform.localScale = new Vector2(1.05f , 1.05f);
                } else if(SolvingArea.Instance.currStage.map.Length == 6) {
                    showText.transform.localScale = new Vector2( 1.05f , 1.05f );
                } else if(SolvingArea.Instance.currStage.map.Length == 7) {
                    showText.transform.localScale = new Vector2( 1.1f , 1.1f );
                } else {
                    showText.transform.localScale = new Vector2( 1.0f , 1.0f );
                }
                showText.rectTransform.anchoredPosition = new Vector2(0.0f,-10.0f);
                break;
            case 2://일본어
                if(SolvingArea.Instance.currStage.map.Length == 4) {
                    showText.transform.localScale = new Vector2(1.2f, 1.2f);
                } else {
                    showText.transform.localScale = new Vector2(1.3f,1.3f);
                }
                showText.rectTransform.anchoredPosition = new Vector2(0.0f,5.0f);
                break;
        }

        isPressed = false;
    }

    void Update() {
        // This polls every frame while the pointer is inside, so the block is selected once a drag
        // is active and SolvingArea allows a choice, even if that happens after the pointer
        // entered.
        if(isTouched) {
            OnPointerStay();
        } 
    }

    public void OnPointerDown() {
        if(isPressed) {
            return;
        }
        // Only one drag runs at a time: a press is ignored while SolvingArea already has one, and
        // the shared flag is set before the block is reported.
        if(solvingArea.isPressed) {
            return;
        }
        isPressed = true;
        backGround.gameObject.SetActive(true);
        solvingArea.SetIsPressed(true);
        solvingArea.PressedCheckTextBlock(this);
    }

    public void OnPointerEnter() {
        isTouched = true;
    }
    public void OnPointerEnter2() {
        if(!solvingArea.isPressed) {         // 드래그를 멈췄 을때 아웃 
            return;
        }
        if(!isPressed) {                       // 포인터 진입 이벤트
            isPressed = true;
            backGround.gameObject.SetActive(true);
            solvingArea.PressedCheckTextBlock(this);
        } else if(isPressed) {                 // 포인터가 다시 돌아오는 이벤트
            solvingArea.CheckRemoveBlock(this);
        }
    }

    /// <summary>
    /// Selects without checking drag state or isPossibleSelect, and leaves an already selected
    /// block as it is.
    /// </summary>
    public void SelectBlock( ) {
        if(!isPressed) {                       // 포인터 진입 이벤트
            isPressed = true;
            backGround.gameObject.SetActive(true);
            solvingArea.PressedCheckTextBlock(this);
        }
    }

    public void OnPointerExit() {
        isTouched = false;
    }

    public void OnPointerStay() {              // solvingArea의 드래그가 끊겼을때 취소 안시키게 
        if(!solvingArea.isPressed) {         // 드래그를 멈췄 을때 아웃 
            return;
        }
        if(!solvingArea.isPossibleSelect) {    // 선택지가 하나 뿐일때
            return ;
        }
        if(!isPressed) {                       // 포인터 진입 이벤트
            isPressed = true;
            backGround.gameObject.SetActive(true);
            solvingArea.PressedCheckTextBlock(this);
        } 
    }

    /// <summary>
    /// Clears both flags along with the visuals so the block can start or join a new drag.
    /// </summary>
    public void ReleaseWordBlock() {
        btn1.SetActive(true);
        btn2.SetActive(false);
        backGround.gameObject.SetActive(false);
        isPressed = false;
        isTouched = false;
    }

    public void SetBlockBtnSize() {
        // Inactive blocks are skipped; active ones show btn1 when selected and btn2 otherwise.
        if(!this.gameObject.activeInHierarchy) {
            return;
        }
        btn1.SetActive(isPressed);
        btn2.SetActive(!isPressed);
    }

    public void SetBlockSize(float size) {
        sizeObj.localScale = new Vector2(size,size);
    }
    /// <summary>
    /// Puts sizeObj dis units along its parent's local y axis, with x at 0.
    /// </summary>
    public void SetDitance(float dis) {
        sizeObj.localPosition = new Vector2( 0.0f , dis );
    }
}
