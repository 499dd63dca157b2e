using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class HintPopup : PopupBase
{
    [SerializeField] Text ment;

    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();
    }

    public override void Init()
    {
        base.Init();
        ment.text = GameUtil.ReplaceXX(ScriptLocalization.useHintDesc, SdbManager.GetSdbOrNull<CommonSetting>().hintCost);
    }

    public override void Release()
    {
        base.Release();
        // Closing this popup always calls the solving area's hint handler, whichever way it was
        // closed.
        Singleton<SolvingArea>.Instance.OnPressedHintBtn();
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
}
