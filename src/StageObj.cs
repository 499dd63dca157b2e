/*
 * Rescales the listed RectTransforms once in Start to fit the screen. A matching entry in the
 * CommonSetting resolution list applies its offset; otherwise a ratio is worked out from the
 * screen size.
 */
using RenneVio.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class StageObj : UIObject {
    public RectTransform[] objs;
    private void Start( ) {
        float ratio = 1;
        Debug.Log(string.Concat(Screen.width, " ", Screen.height));
        if(ContainScreen( )) {
            return;
        }
        // Widths divisible by 9, and widths of 750 or 640, are left unchanged. For other widths,
        // 800 x 1280 gives 1280 / 720 ≈ 1.78, and 800 x 2560 gives 2560 / 1980 ≈ 1.29.
        if(Screen.width % 9 != 0) {
            if(Screen.width == 750||
               Screen.width == 640) {
                return;
            } else {
                if(Screen.height < 1980) {
                    ratio = Screen.height / 720f;
                } else {
                    ratio = Screen.height / 1980f;
                }
            }
        }
        Debug.Log(ratio);
        for(int i = 0; i < objs.Length;i++) {
            objs[i].anchoredPosition *= ratio;
            objs[i].localScale *= ratio;
        }
    }
    /// <summary>
    /// Besides testing for a match, this scales the objects right away, so calling it again
    /// multiplies them again.
    /// </summary>
    public bool ContainScreen() {
        Vector2 now = new Vector2(Screen.width, Screen.height);
        var list = RenneVio.Sdb.SdbManager.GetSdbOrNull<CommonSetting>( ).screenVectorList;
        for(int i = 0; i < list.Count; i++) {
            if(list[i].EqualResolution(now)) {
                for(int j = 0; j < objs.Length; j++) {
                    objs[j].anchoredPosition *= list[i].offset;
                    objs[j].localScale *= list[i].offset;
                }
                return true;
            }
        }
        return false;
    }
}
