/*
 * An asset created from the asset menu that holds a list of stage dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StageData", menuName = "WordTower2/StageData", order = 1)]
public class StageData : ScriptableObject
{
    public List<StageDic> _allStageData;
}
