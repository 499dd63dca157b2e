/*
 * On Awake, sets the CanvasScaler width/height match from GameUtil.GetScaleMatch.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Util;

public class MatchIPX : MonoBehaviour
{
    void Awake()
    {
        GetComponent<CanvasScaler>().matchWidthOrHeight = GameUtil.GetScaleMatch();
    }
}
