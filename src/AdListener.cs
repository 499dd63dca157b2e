/*
 * Handles the end of a reward video: on each call it fetches the CommonSetting table from
 * SdbManager once and caches it, then logs the placement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenneVio.Sdb;

public class AdListener
{

    /// <summary>
    /// Holds one availability callback per reward placement; it is public and not read by the code
    /// here.
    /// </summary>
    public Dictionary<RewardPlacement, Action<bool>> OnChangedRewardAvailablity;

    public Transform coinUpTrs;

	CommonSetting _commonSetting;
	int _curCoin;
    int _newCoin;

	public void OnShowDoneRewardVideo(RewardPlacement rewardPlacement)
    {
		if (_commonSetting == null)
			_commonSetting = SdbManager.GetSdbOrNull<CommonSetting>();

		Debug.Log(" ON SHOW DONE REWARD!!, " + rewardPlacement);
    }
}
