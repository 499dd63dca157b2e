/*
 * Plain data for one stage card, plus a pairing of a StageCell with its cell index.
 */
using UnityEngine;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class StageCellModel {
    public CountryClass countryData;
    public int stageCnt;
    public bool isLocked;
    public bool isComingsoon;
    public bool isPlaying;
}

public class StageCellInfo {
    public StageCell stageCell;
    public int cellIdx;
}
