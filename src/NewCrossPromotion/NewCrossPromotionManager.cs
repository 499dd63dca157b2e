/*
 * Fetches promotion content for other apps from a remote server and hands it to scene components.
 * InitNewCrossPromotionManager runs as a coroutine: it reads this app's sectioned app list, then,
 * for each enabled ad type, picks an app and downloads its images, link text and video URL into a
 * model. It then binds the model to its component or passes it to a callback. DownloadString and
 * DownloadImage leave their results in two shared fields that each caller reads right after its
 * yield, so the downloads run strictly one after another. Show methods play only models whose
 * downloads are done, and ReleaseAssets drops a type's component and model.
 */
using System.Collections;
using System.Collections.Generic;
using NewCrossPromotion.Pattern;
using NewCrossPromotion.Util;
using UnityEngine;

namespace NewCrossPromotion
{
    public class NewCrossPromotionManager : Singleton<NewCrossPromotionManager>
    {
        // AppName 지정하지 않으면 Application.productName 자동 입력
        public string appName;
        // true: 다운로드됨
        public bool downInter, downVideo, downBanner, downBannerIcon, downBannerVideo;
        /// <summary>
        /// Each of these is replaced with a fresh model when its type starts downloading during
        /// init. ReleaseAssets sets the inter, video and banner video ones back to null.
        /// </summary>
        public InterModel CurInterModel { get; private set; }
        public VideoModel CurVideoModel { get; private set; }
        public BannerModel CurBannerModel { get; private set; }
        public BannerVideoModel CurBannerVideoModel { get; private set; }
        /// <summary>
        /// Refilled on every init that downloads icons: it is cleared, then holds only icons whose
        /// parts all downloaded, and is passed to onDownloadDoneBannerIconAction after the loop.
        /// </summary>
        public List<BannerIconModel> bannerIconModelList = new List<BannerIconModel>();
        public System.Action<List<BannerIconModel>> onDownloadDoneBannerIconAction;
        public System.Action<BannerModel> onDownloadDoneBannerAction;
        /// <summary>
        /// Maps each ad type to the app names listed under its header in promote_list.txt. It is
        /// rebuilt with five empty lists on every init, and types absent from it, such as none, are
        /// never filled.
        /// </summary>
        private Dictionary<CrossPromoType, List<string>> _crossAppDic = new Dictionary<CrossPromoType, List<string>>();
        /// <summary>
        /// These are the result slots of DownloadString and DownloadImage, read by the caller
        /// straight after yielding the download. A failed request leaves them empty, and two
        /// overlapping downloads would overwrite each other's result.
        /// </summary>
        string _curDownloadString;
        Sprite _curDownloadSprite;
        /// <summary>
        /// Set when the list download fails; each init starts it over.
        /// </summary>
        bool downFail;
        [SerializeField] CrossIntersitial _crossIntersitial;
        [SerializeField] CrossVideo _crossVideo;
        /// <summary>
        /// Needs at least two entries when banner video loads, since PrepareBannerVideo binds
        /// indices 0 and 1.
        /// </summary>
        [SerializeField] BannerVideo[] _bannerVideo;
        
        /// <summary>
        /// Instance comes from the Singleton base; any other copy destroys its own object, and the
        /// surviving one persists across scene loads.
        /// </summary>
        void Awake() {
            if(this != Instance) {
                Debug.Log("WHAT: " + Instance.ToString());
                Destroy(gameObject);
            } else {
                DontDestroyOnLoad(gameObject);
            }
        }
        
        void Update() {
        }

        void InitCrossAppDic() {
            _crossAppDic.Clear();
            _crossAppDic.Add(CrossPromoType.inter, new List<string>());
            _crossAppDic.Add(CrossPromoType.banner, new List<string>());
            _crossAppDic.Add(CrossPromoType.banner_icon, new List<string>());
            _crossAppDic.Add(CrossPromoType.video, new List<string>());
            _crossAppDic.Add(CrossPromoType.banner_video, new List<string>());
        }

        /// <summary>
        /// The flags say whether each component should show as soon as it is bound. A failed list
        /// download ends the coroutine before any type is tried. Each type runs only if its down
        /// flag is set and, for inter, video and banner video, its component is still assigned, so
        /// types released by ReleaseAssets are skipped on later inits.
        /// </summary>
        public IEnumerator InitNewCrossPromotionManager(bool interShow = false, bool videoShow = false, bool bannerVideoShow = false) {
            InitCrossAppDic();
            downFail = false;
            appName = string.IsNullOrEmpty(appName) ? Application.productName : appName;
            yield return DownloadPromoList(appName);
            if(downFail) {
                yield break;
            }
            // Inter 다운로드
            if(downInter && _crossIntersitial != null) {
                CurInterModel = new InterModel();
                yield return DownloadInter(interShow);
            }
            // Video 다운로드
            if(downVideo && _crossVideo != null) {
                CurVideoModel = new VideoModel();
                yield return PrepareCrossVideo(videoShow);
            }
            // Banner 다운로드
            if(downBanner) {
                CurBannerModel = new BannerModel();
                yield return DownloadBanner();
            }
            // BannerVideo 다운로드
            if(downBannerVideo && _bannerVideo != null) {
                CurBannerVideoModel = new BannerVideoModel();
                yield return PrepareBannerVideo(bannerVideoShow);
            }
            // Banner Icon 다운로드
            if(downBannerIcon) {
                bannerIconModelList.Clear();
                yield return DownloadBannerIcon();
                if(onDownloadDoneBannerIconAction != null) {
                    onDownloadDoneBannerIconAction(bannerIconModelList);
                }
            }

            Debug.Log("Download Done");
        }

        // 인터스티셜 호출(Inter모델이 없으면 실패)
        public void ShowIntersitial() {
            // Checks the model rather than the component; ReleaseAssets nulls both together, so a
            // released interstitial is refused here.
            if(CurInterModel == null || !CurInterModel.IsDownDone()) return;
            Debug.Log("[DB] SHOW INTER!!");
            _crossIntersitial.ShowIntersitial();
        }

        // IEnumerator로 하는 이유: 영상은 비디오준비 될때까지 재생 못함
        // waitForDownloadTime: 인수 만큼 다운로드 대기
        public IEnumerator ShowVideo(float waitForDownloadTime = 0) {
            // Polls once per frame, summing Time.deltaTime, until the video model is done,
            // missing, or the wait reaches the limit; with a limit of 2 at 60 frames per second
            // that is about 120 frames. A zero or negative limit skips the wait and checks once.
            if(waitForDownloadTime > 0) {
                float waitTime = 0;
                // 다운로드 대기
                while(CurVideoModel != null && !CurVideoModel.IsDownDone() && waitTime < waitForDownloadTime) {
                    waitTime += Time.deltaTime;
                    yield return null;
                }
            }
            // 비디오 다운로드가 됐으면 재생
            if(CurVideoModel == null || !CurVideoModel.IsDownDone()) {
                yield break;
            }
            // Started on the manager, so the playback coroutine belongs to the manager's object
            // rather than the video component.
            StartCoroutine(_crossVideo.PlayVideo(true));
        }

        // 배너 영상 재생(i == 0 or 1)
        public void ShowBannerVideo(int i = 0) {
            if(CurBannerVideoModel == null || !CurBannerVideoModel.IsDownDone()) return;
            // i must index an entry of _bannerVideo, and init binds the model only to entries 0
            // and 1.
            StartCoroutine(_bannerVideo[i].PlayVideo(true));
        }

        // 자원 반환 - 광고 유형을 닫을때마다(닫히지 않은건 onDestroy에서 자동으로 불림) 호출
        public void ReleaseAssets(CrossPromoType crossPromoType)
        {
            // Nulling a component also keeps later inits from downloading that type again; banner
            // and banner icon have no case here and only reach the unload call.
            switch(crossPromoType)
            {
                case CrossPromoType.inter:
                    _crossIntersitial = null;
                    CurInterModel = null;
                    break;
                case CrossPromoType.video:
                    _crossVideo = null;
                    CurVideoModel = null;
                    break;
                case CrossPromoType.banner_video:
                    _bannerVideo = null;
                    CurBannerVideoModel = null;
                    break;
            }

            Resources.UnloadUnusedAssets();
        }

        // promote_list.txt 다운 받음
        IEnumerator DownloadPromoList(string myAppName)
        {
            // 다운로드 될 패키지 추가하기
            string promoListUrl = NewCrossPromotionUtil.GetCurRegionBaseURL() + "app_list/" + myAppName + "/promote_list.txt";
            yield return DownloadString(promoListUrl);

            // promote_list.txt가 없음..
            if(string.IsNullOrEmpty(_curDownloadString))
            {
                downFail = true;
                yield break;
            }

            // Lines after a "-type" header belong to that type until the next header; for example
            // "-inter", "AppA", "AppB" puts AppA and AppB in the inter list.
            string[] arrPromoList = _curDownloadString.Split('\n');
            CrossPromoType curCpType = CrossPromoType.none;
            foreach(var p in arrPromoList)
            {
                // A line that starts with "-" is a header, so an app name may contain a hyphen.
                if(p.StartsWith("-"))
                {
                    var curTypeStr = p.Substring(1);
                    // Enum.Parse throws on a header naming no CrossPromoType member. A header
                    // whose type has no list, such as -none, leaves the previous section in force.
                    CrossPromoType thisType = (CrossPromoType)System.Enum.Parse(typeof(CrossPromoType), curTypeStr);
                    if(_crossAppDic.ContainsKey(thisType))
                        curCpType = thisType;
                    continue;
                }
                // 자기 자신은 빼기..
                if(p == appName)
                    continue;
                // 타입이 none인건 string제외
                if(curCpType == CrossPromoType.none)
                    continue;

                // This app's own name was skipped above, and lines before the first valid header
                // are dropped while curCpType is none.
                _crossAppDic[curCpType].Add(p);
            }
        }

        // 인터 유형 다운로드(content.png, btn_play.png, app_link.txt)
        IEnumerator DownloadInter(bool interShow) {
            var interAppList = _crossAppDic[CrossPromoType.inter];
            Debug.Log("interAppList: " + interAppList.Count);
            if(interAppList.Count == 0) {
                yield break;
            }
            // Random.Range with ints excludes the upper bound, so with three apps the index is 0,
            // 1 or 2; one app is chosen per init.
            var baseAppUrl = NewCrossPromotionUtil.GetResourceBaseAppURL(CrossPromoType.inter, interAppList[Random.Range(0, interAppList.Count)]);
            
            // 이미지 다운로드
            yield return DownloadImage(baseAppUrl + "content.png");
            CurInterModel.content = _curDownloadSprite;
            yield return DownloadImage(baseAppUrl + "btn_play.png");
            CurInterModel.btn_play = _curDownloadSprite;

            // 앱 링크 다운로드
            yield return DownloadString(baseAppUrl + "app_link.txt");
            // Links are set only when app_link.txt has exactly two lines: "and\nios" splits into
            // two parts, while a trailing newline gives three and leaves the links unset. The same
            // rule applies in the other download methods.
            var appLinkSplit = _curDownloadString.Split('\n');
            if(appLinkSplit.Length == 2) {
                CurInterModel.andLink = appLinkSplit[0];
                CurInterModel.iosLink = appLinkSplit[1];
            }

            // 컨텐츠가 다운 되었으면 넣어줌
            if(CurInterModel.IsDownDone()) {
                // Bound only when the model reports done; otherwise the model stays in
                // CurInterModel and ShowIntersitial refuses it.
                _crossIntersitial.BindResources(CurInterModel, interShow);
            }
        }

        // 비디오 다운로드(content.mp4, btn_play.png, app_link.txt)
		IEnumerator PrepareCrossVideo(bool videoShow)
		{
            var videoAppList = _crossAppDic[CrossPromoType.video];
            if(videoAppList.Count == 0) {
                yield break;
            }
            var baseAppUrl = NewCrossPromotionUtil.GetResourceBaseAppURL(CrossPromoType.video, videoAppList[Random.Range(0, videoAppList.Count)]);
            
            // The video itself is not downloaded; only its timestamped URL is stored, for the
            // video component to load.
            CurVideoModel.videoPath = baseAppUrl + "content.mp4" + NewCrossPromotionUtil.GetTimeStamp();
            
            // 이미지 다운로드
            yield return DownloadImage(baseAppUrl + "btn_play.png");
            CurVideoModel.btn_play = _curDownloadSprite;

            // 앱 링크 다운로드
            yield return DownloadString(baseAppUrl + "app_link.txt");
            var appLinkSplit = _curDownloadString.Split('\n');
            if(appLinkSplit.Length == 2) {
                CurVideoModel.andLink = appLinkSplit[0];
                CurVideoModel.iosLink = appLinkSplit[1];
            }

            // 컨텐츠가 다운 되었으면 넣어줌
            if(CurVideoModel.IsDownDone()) {
                _crossVideo.BindResources(CurVideoModel, videoShow);
            }
        }

        // 배너 유형 다운로드(app_icon.png , banner_bg.png , app_link.txt)
        IEnumerator DownloadBanner()
        {
            var bannerAppList = _crossAppDic[CrossPromoType.banner];
            if(bannerAppList.Count == 0) {
                yield break;
            }
            var baseAppUrl = NewCrossPromotionUtil.GetResourceBaseAppURL(CrossPromoType.banner, bannerAppList[Random.Range(0, bannerAppList.Count)]);
            
            // 이미지 다운로드
            yield return DownloadImage(baseAppUrl + "app_icon.png");
            CurBannerModel.appIcon = _curDownloadSprite;
            yield return DownloadImage(baseAppUrl + "banner_bg.png");
            CurBannerModel.bannerBg = _curDownloadSprite;

            // 앱 링크 다운로드
            yield return DownloadString(baseAppUrl + "app_link.txt");
            var appLinkSplit = _curDownloadString.Split('\n');
            if(appLinkSplit.Length == 2) {
                CurBannerModel.andLink = appLinkSplit[0];
                CurBannerModel.iosLink = appLinkSplit[1];
            }

            // 컨텐츠가 다운 되었으면 넣어줌
            if(CurBannerModel.IsDownDone() && onDownloadDoneBannerAction != null) {
                // Banner has no component here, so display is left to whoever set
                // onDownloadDoneBannerAction. Nothing is sent if the model is incomplete or the
                // callback is unset.
                onDownloadDoneBannerAction(CurBannerModel);
            }
        }

        // 배너 영상 유형 다운로드(content.mp4 , app_link.txt)
        IEnumerator PrepareBannerVideo(bool bannerVideoShow) {
            var bannerAppList = _crossAppDic[CrossPromoType.banner_video];
            if(bannerAppList.Count == 0) {
                yield break;
            }
            var baseAppUrl = NewCrossPromotionUtil.GetResourceBaseAppURL(CrossPromoType.banner_video, bannerAppList[Random.Range(0, bannerAppList.Count)]);
            
            CurBannerVideoModel.videoPath = baseAppUrl + "content.mp4" + NewCrossPromotionUtil.GetTimeStamp();

			// 앱 링크 다운로드
            yield return DownloadString(baseAppUrl + "app_link.txt");
            // .txt가 없는 경우(Invalidate로 반환된건 string이 ""로 됨)
            if(string.IsNullOrEmpty(_curDownloadString)) {
                // The model keeps its videoPath but gets no links, so IsDownDone decides below are
                // never reached and nothing is bound.
                LoadBannerVideoRoutine = null;
                yield break;
            }
            var appLinkSplit = _curDownloadString.Split('\n');
            if(appLinkSplit.Length == 2) {
                CurBannerVideoModel.andLink = appLinkSplit[0];
                CurBannerVideoModel.iosLink = appLinkSplit[1];
            }

            // 컨텐츠 다운로드가 되었으면 넣어줌
            if(CurBannerVideoModel.IsDownDone()) {
                _bannerVideo[0].BindResources(CurBannerVideoModel, bannerVideoShow);
                _bannerVideo[1].BindResources(CurBannerVideoModel, bannerVideoShow);
            }
        }
        Coroutine LoadBannerVideoRoutine;
        int loadBannerVideoCnt;

        // 배너 아이콘 다운로드(app_icon.png , app_name.txt , app_link.txt)
        IEnumerator DownloadBannerIcon() {
            var bannerIconList = _crossAppDic[CrossPromoType.banner_icon];
            if(bannerIconList.Count == 0) {
                // 배너 아이콘 모델이 없으면 끝내기!
                yield break;
            }

            // Icons are fetched one app after another, three requests each. An app with a failed
            // part is left out of bannerIconModelList, and the loop moves on to the next app.
            foreach(var p in bannerIconList)
            {
                var baseAppUrl = NewCrossPromotionUtil.GetResourceBaseAppURL(CrossPromoType.banner_icon, p);
                BannerIconModel newBannerIconModel = new BannerIconModel();
                
                // 이미지 다운로드
                yield return DownloadImage(baseAppUrl + "app_icon.png");
                newBannerIconModel.appIcon = _curDownloadSprite;

                // 앱 이름 다운로드
                yield return DownloadString(baseAppUrl + "app_name.txt");
                // Stored as downloaded, so a trailing newline in app_name.txt stays in the name.
                newBannerIconModel.appName = _curDownloadString;        
                
                // 앱 링크 다운로드
                yield return DownloadString(baseAppUrl + "app_link.txt");
                var appLinkSplit = _curDownloadString.Split('\n');
                if(appLinkSplit.Length == 2) {
                    newBannerIconModel.andLink = appLinkSplit[0];
                    newBannerIconModel.iosLink = appLinkSplit[1];
                }

                // 배너 아이콘 리스트에 추가
                if(newBannerIconModel.IsAllDownloadDone()) {
                    bannerIconModelList.Add(newBannerIconModel);
                }
            }
        }
        
        // 문자열 다운로드, 데이터가 없을 경우에는 ""으로 초기화 (다운로드 하기 전에 문자열 비우고 시작)
        IEnumerator DownloadString(string downloadUrl) {
            _curDownloadString = "";
            using WWW wwwTXT = new WWW(downloadUrl + NewCrossPromotionUtil.GetTimeStamp());
            yield return wwwTXT;
            // A zero byte count is the only failure test. The using declaration disposes the WWW
            // object when the coroutine ends.
            if(wwwTXT.bytesDownloaded == 0) {
                Debug.LogError("Download Fail.., link: " + downloadUrl);
                yield break;
            }
            // Windows line endings are read as plain newlines by the line splits.
            _curDownloadString = wwwTXT.text.Replace("\r\n", "\n");
        }

        // 스프라이트 다운로드, 데이터가 없을 경우에는 null로 초기화 (다운로드 하기 전에 스프라이트 비우고 시작)
        IEnumerator DownloadImage(string downloadUrl) {
            _curDownloadSprite = null;
            using WWW wwwIMG = new WWW(downloadUrl + NewCrossPromotionUtil.GetTimeStamp());
            yield return wwwIMG;
            if(wwwIMG.bytesDownloaded == 0) {
                Debug.LogError("Download Fail.., link: " + downloadUrl);
                yield break;
            }
            // sprite 셋팅
            // Each read of wwwIMG.texture makes a new texture, so it is read once, for the size, and
            // destroyed.
            var downTexture = wwwIMG.texture;
            // Created as DXT5 with no mipmaps and linear color; LoadImageIntoTexture below then
            // replaces its contents with the downloaded image.
            var texture = new Texture2D(downTexture.width, downTexture.height, TextureFormat.DXT5, false, true);
            Destroy(downTexture);
            texture.anisoLevel = 0;
            texture.filterMode = FilterMode.Bilinear;
            wwwIMG.LoadImageIntoTexture(texture);
            var rect = new Rect(0, 0, texture.width, texture.height);
            // The pivot is at the center, the scale is 100 pixels per world unit, and the sprite
            // covers the whole texture.
            _curDownloadSprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), 100);
		}

        /// <summary>
        /// These return null after ReleaseAssets clears the matching type.
        /// </summary>
        public CrossIntersitial GetInter() {
            return _crossIntersitial;
        }
        public CrossVideo GetVideo() {
            return _crossVideo;
        }
    }
}
