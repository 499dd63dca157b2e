/*
 * A numbered level button in the level grid. LevelScroll calls InitLevelCell with the cell index
 * and a press callback, the cell decides from saved progress whether it is open, and a press on an
 * open cell passes the index back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class LevelCell : MonoBehaviour {
    public Button button;
    public InvisibleGraphic buttonImg;
    public Image[] circleBg;
    public Text levelText;

    private bool _isOpend;
    private Action<int> _buttonAction;
    private int _cellIdx;

    /// <summary>
    /// Setting this also turns touch on or off and recolors the cell, so open state and look stay
    /// in step.
    /// </summary>
    public bool IsOpened {
        get { return _isOpend; }
        set {
            _isOpend = value;
            buttonImg.raycastTarget = _isOpend;
            SetColor( );
        }
    }
    
    public int CellIdx {
        get { return _cellIdx; }
        set
        {
            _cellIdx = value;
            // The label is one-based, so index 0 shows "1".
            levelText.text = (value+1).ToString( );
        }
    }
    public void InitLevelCell(int cellIdx, Action<int> onPressedLevelAction) {
        UserInfo userInfo = GameDataManager.userInfoCache;
        CellIdx = cellIdx;
        _buttonAction = onPressedLevelAction;
        // The cell is reset to closed first so it never keeps an earlier open state. With saved
        // stage 3 and level 4, every cell opens on stage 2, and cells 0 to 4 open on stage 3.
        IsOpened = false;

        if(LevelMenu.Instance.stage < userInfo.maxSL[userInfo.currentLan].stageIdx) {
            IsOpened = true;
        } else if(_cellIdx <= userInfo.maxSL[userInfo.currentLan].levelIdx) {
            IsOpened = true;
        }
    }

    public void OnPressedCellButton() {
        if(!_isOpend) {
            return;
        }
        _buttonAction(CellIdx);
    }

    public void SetColor() {
        
        // A stage number maps to the table entry one lower, so stage 1 reads entry 0.
        CountryClass cc = SdbManager.GetSdbOrNull<CountryData>( ).countryDatas[LevelMenu.Instance.stage - 1];
        if(IsOpened) {
            circleBg[0].color = cc.openBtnColor[0];
            circleBg[1].color = Color.white;
            circleBg[2].color = cc.openBtnColor[0];
            levelText.color = Color.white;
        } else {
            circleBg[0].color = cc.lockBtnColor[0];
            circleBg[1].color = cc.lockBtnColor[1];
            circleBg[2].color = cc.lockBtnColor[0];
            levelText.color = cc.lockBtnColor[1];
        }
    }
}
