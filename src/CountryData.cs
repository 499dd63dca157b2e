/*
 * Describes each country's look for the stage, level, in-game and popup screens, all collected in
 * one asset. Entries are read by list index, so entry i belongs to stage i. WorldMap also uses
 * plagPos as the position of the flag and the balloon.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CountryClass
{
    /// <summary>
    /// countryName and randmarkName are indexed by the language index, so each needs one entry for
    /// every language.
    /// </summary>
    public string[] countryName;
    public string[] randmarkName;

    [Header("텍스트 컬러")]
    public Color textColor;

    [Header("스테이지 선택 창")]
    public Color[] btnColor;

    [Header("레벨 선택 창")]
    public Color[] openBtnColor;
    public Color[] lockBtnColor;

    [Header("인게임 창")]
    public Color clearCellcolor;

    [Header("팝업 창")]
    public Color bgColor;
    public Color closeBtnColor;
    public Color nextBtnColor;

    public Gradient particleColor;

    public Color mainColor;
    public Color subColor;

    public Color outDropColor;

    public Sprite cardSprite;
    public Sprite bgSprite;
    public Sprite gradient;

    public Vector2 plagPos;

    public GameObject inGameBgPrefab;
} 

[CreateAssetMenu(fileName = "CountryData", menuName = "WordTower2/CountryData", order = 1)]
public class CountryData : ScriptableObject
{
    public List<CountryClass> countryDatas;

    public List<string> wowText;

    public int startBigIndex;
    public Color[] noneOpenColor;
}
