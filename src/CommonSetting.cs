/*
 * Holds game-wide tuning values in one asset created from the asset menu, grouped under inspector
 * headers. It has no logic, so other code reads its fields directly.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "CommonSetting", menuName = "WordTower2/CommonSetting", order = 1)]
public class CommonSetting : ScriptableObject
{
    public UserInfo defualtUserInfo;

    [Header("게임 수치")]
    public int hintCost;

    public List<ScreenVector> screenVectorList;

    [Header("게임 보상 수치")]
    public int gaugeReward;
    public int bonusReward;
    public int stageClearReward;
    /// <summary>
    /// These are the same weighted value and percent entries that ValuePercent's random pickers
    /// choose from.
    /// </summary>
    public List<ValuePercent> dailyRewardData;

    [Header("가격 관련")]
    public List<int> costValues;

    public float adRemoveCost;

    public int mpClickReward;

    [Header("광고관련")]
    public int adReward;
    public int interInterval;

    public int[] localPushDayIntervals;

    public int mpCoinPacingMin;

    [Header("통계 관련")]
    public int checkingStageInterval;

    [Header("개발용")]
    public bool isAllDataRemove;

    public bool isTestMode;
    public bool isAdDebug;
    public bool isForTestFlight;
}
