using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;

public class DictionaryPopup : PopupBase
{
    [SerializeField] RectTransform content;
    [SerializeField] DictionaryText prefab;
    [SerializeField] DictionaryScrollView scrollView;
    UserInfo userInfo;

    ObjectPool<DictionaryText> txtPool;
    public static DictionaryPopup Instance;

    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();

        // 팝업을 pooled 오브젝트로 생성할 경우, 여기서 생성 (OnEnable은 지속적으로 호출됨.)
        scrollView.DicScrollPreInit();
        txtPool = new ObjectPool<DictionaryText>(prefab, "dicTxt", content, 100, 100);

        // 각종 이벤트 및 리스너 등록
        Instance = this;
        UpdateUserInfo();
        // The user reference is refreshed whenever Main raises updateUserInfo, for example after a
        // restore replaces the cache.
        Main.Instance.updateUserInfo += UpdateUserInfo;
    }

    public override void Init()
    {
        base.Init();
        scrollView.DicScrollInit();
        scrollView.RefreshLevelScrollView();
    }

    public override void Release()
    {
        base.Release();
        scrollView.DicScrollRelease();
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

    void Update()
    {
        scrollView.DicUpdate();
    }

    /// <summary>
    /// Adds a word to the front of the current language's list, newest first; a word already
    /// present leaves the list unchanged.
    /// </summary>
    public void AddDictionaryTxt(string dicString)
    {
        List<string> copyList = new List<string>();
        copyList.AddRange(userInfo.dictionaries[userInfo.currentLan].list);
        if (copyList.Contains(dicString))
        {
            return;
        }
        
        userInfo.dictionaries[userInfo.currentLan].list.Clear();
        userInfo.dictionaries[userInfo.currentLan].list.Add(dicString);
        userInfo.dictionaries[userInfo.currentLan].list.AddRange(copyList);
        GameDataManager.Instance.SaveUserCache();
    }

    public void UpdateUserInfo()
    {
        userInfo = GameDataManager.userInfoCache;
    }
}
