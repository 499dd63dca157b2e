/*
 * Data model for a world map cell; it holds only its stage index.
 */
using UnityEngine;

public class WorldMapCellModel
{
    public int stageIdx;
}
