/*
 * Shows the map when a new stage is reached. Init reads the country for maxSL.stageIdx of
 * currentLan, puts a pooled flag on every earlier country, and flies hotAirBalloon to the new
 * country, from the previous one or from a fixed point for stage 1. At the end of the flight,
 * StickLastPlag pins an animated flag. OnBakkey, invoked moveTime + 3 s after Init, enables
 * closing. The back key, the close button or any mouse click then switches to INGAME, and Release
 * returns all flags to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using RenneVio.Sdb;
using RenneVio.Patterns;
using DG.Tweening;
using RenneVio.Extensions.Unity;
public class NewStagePopup : PopupBase
{
    [SerializeField]
    private Text countryTxt;
    [SerializeField]
    private Text randmarkTxt;
    [SerializeField]
    private Transform plagParent;
    [SerializeField]
    private Image cap;
    [SerializeField]
    private Image closeBtn;
    [SerializeField]
    private RectTransform hotAirBalloon;
    [SerializeField]
    private PlagObj plagObj;
    [SerializeField]
    private float balloonSpeed;
    
    private ObjectPool<PlagObj> plagPool;
    private UserInfo userInfo;
        
    private Animator myAnim;
    private bool isBackkeyOn;

    public override void PreInit()
    {
        base.PreInit();
        plagPool = new ObjectPool<PlagObj>(plagObj,"PlagObj",plagParent,30,5);
        UpdateUserInfo();
        // Keeps userInfo on the current cache object.
        Singleton<Main>.Instance.updateUserInfo+=UpdateUserInfo;
        myAnim = GetComponent<Animator>();
    }

    public override void Init()
    {
        base.Init();
        // stageIdx is 1-based, so the new country is at stageIdx-1.
        CountryClass country =  countryDatas[userInfo.maxSL[userInfo.currentLan].stageIdx-1];
        countryTxt.text = country.countryName[userInfo.currentLan];
        randmarkTxt.text = country.randmarkName[userInfo.currentLan];
        cap.color = country.mainColor;
        closeBtn.color = country.closeBtnColor;
        // Closing stays disabled until OnBakkey runs.
        isBackkeyOn = false;
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.NewStage);
        myAnim.PlayInFixedTime("NSP_OffExitBtnWait", 0, 0f);

        // Places flags for earlier stages only. For stageIdx 4, three flags go on
        // countryDatas[0..2]; the new country's flag comes later from StickLastPlag.
        for(int i = 0; i < userInfo.maxSL[userInfo.currentLan].stageIdx-1;++i)
        {
            PlagObj plag = plagPool.Pop();
            plag.IsPlaying = false;
            plag.recTr.anchoredPosition = countryDatas[i].plagPos;
        }

        if(userInfo.maxSL[userInfo.currentLan].stageIdx == 1){
            // moveTime is distance divided by balloonSpeed, at least 1 s: a distance of 600 at
            // speed 300 gives 2 s. For stage 1, countryDatas[0] is also the target country.
            float moveTime = (new Vector2(-420,-240) - countryDatas[0].plagPos).magnitude/balloonSpeed;
            if(moveTime < 1f) moveTime = 1f;
            
            hotAirBalloon.anchoredPosition = new Vector2(-420,-240);
            
            hotAirBalloon.DOLocalMove(country.plagPos,moveTime,false).SetDelay(1.0f).SetEase(Ease.InOutQuart);
            // Scales up to 2 over the first half and back to 1 over the second half. Both halves
            // start after the same 1 s delay as the move, so the flag is placed on arrival.
            hotAirBalloon.DOScale(new Vector3(2f,2f),moveTime * 0.5f).SetDelay(1.0f).OnComplete(()=>{
                hotAirBalloon.DOScale(new Vector3(1f,1f),moveTime * 0.5f).SetEase(Ease.InExpo).OnComplete(()=>{
                    StickLastPlag();
                });
            }).SetEase(Ease.OutExpo);



            // The flight ends at 1 s + moveTime, so closing is enabled 2 s after landing.
            Invoke("OnBakkey",moveTime + 3.0f);
            Invoke("PlayBalloonSound",1.0f);
        }
        else{
             // The previous country is at stageIdx-2.
             float moveTime = (countryDatas[userInfo.maxSL[userInfo.currentLan].stageIdx-2].plagPos - country.plagPos).magnitude /balloonSpeed;
            if(moveTime < 1f) moveTime = 1f;
           
            hotAirBalloon.anchoredPosition = countryDatas[userInfo.maxSL[userInfo.currentLan].stageIdx-2].plagPos;
            
            hotAirBalloon.DOLocalMove(country.plagPos,moveTime,false).SetDelay(1.0f).SetEase(Ease.InOutQuart);
            hotAirBalloon.DOScale(new Vector3(2f,2f),moveTime * 0.5f).SetDelay(1.0f).OnComplete(()=>{
                hotAirBalloon.DOScale(new Vector3(1f,1f),moveTime * 0.5f).SetEase(Ease.InExpo).OnComplete(()=>{
                    StickLastPlag();
                });
            }).SetEase(Ease.OutExpo);
            Invoke("OnBakkey",moveTime + 3.0f);
            Invoke("PlayBalloonSound",1.0f);
        }
        
        
    }

    void Update()
    {
        if(!isBackkeyOn)return;
        // A click closes only when closing is enabled and the canvas group accepts raycasts.
        if(!group.blocksRaycasts)return;

        if(Input.GetMouseButtonDown(0)){
            OnPressedCloseButton();
        }
    }

    public void StickLastPlag()
    {
        PlagObj plag = plagPool.Pop();
        plag.IsPlaying = true;
        plag.PlayStickAnim();
        plag.recTr.anchoredPosition = countryDatas[userInfo.maxSL[userInfo.currentLan].stageIdx-1].plagPos;
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.MapPlaced);
    }

    public override void Release()
    {
        base.Release();
        // Returns every flag so the next Init starts from an empty map.
        plagPool.PushAll();
    }

    public override void OnPressedBackKey()
    {
        if(!isBackkeyOn)return;
        base.OnPressedBackKey();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.INGAME);
    }

    public override void OnPressedCloseButton()
    {
        if(!isBackkeyOn)return;
        base.OnPressedCloseButton();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.INGAME);
    }

    public void OnBakkey(){
        myAnim.PlayInFixedTime("NSP_OnExitBtn", 0, 0f);
        isBackkeyOn = true;
    }

    public void PlayBalloonSound(){
       Singleton<SoundManager>.Instance.PlayEffect(EffectSound.AirBalloon);
    }
    
     public void UpdateUserInfo(){
        userInfo = GameDataManager.userInfoCache;
      
    }
}
