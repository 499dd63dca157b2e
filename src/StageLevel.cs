/// <summary>
/// A stage and level pair compared in order: stageIdx first, then levelIdx. For example, stage 1
/// level 9 is less than stage 2 level 0. Equality needs both fields to match. The hash mixes both
/// fields so equal pairs hash alike, which lets the struct serve as a dictionary key.
/// </summary>
[System.Serializable]
public struct StageLevel
{
    public int stageIdx;
    public int levelIdx;

    public StageLevel(int stIdx, int lvIdx)
    {
        stageIdx = stIdx;
        levelIdx = lvIdx;
    }

    public static bool operator == (StageLevel sl1, StageLevel sl2)
    {
        return sl1.stageIdx == sl2.stageIdx && sl1.levelIdx == sl2.levelIdx;
    }

    public static bool operator !=(StageLevel sl1, StageLevel sl2)
    {
        return !(sl1.stageIdx == sl2.stageIdx && sl1.levelIdx == sl2.levelIdx);
    }

    /// <summary>
    /// A higher stage wins outright, whatever the levels. The level decides only when the stages
    /// are equal.
    /// </summary>
    public static bool operator >(StageLevel sl1, StageLevel sl2)
    {
        if (sl1.stageIdx > sl2.stageIdx)
        {
            return true;
        }
        else if (sl1.stageIdx < sl2.stageIdx)
        {
            return false;
        }
        else
        {
            return sl1.levelIdx > sl2.levelIdx;
        }
    }

    /// <summary>
    /// Mirrors the greater-than operator: the stage decides first, then the level.
    /// </summary>
    public static bool operator <(StageLevel sl1, StageLevel sl2)
    {
        if (sl1.stageIdx < sl2.stageIdx)
        {
            return true;
        }
        else if (sl1.stageIdx > sl2.stageIdx)
        {
            return false;
        }
        else
        {
            return sl1.levelIdx < sl2.levelIdx;
        }
    }

    /// <summary>
    /// True when the stage is lower, or when the stage is equal and the level is no higher. For
    /// example, (2,3) &lt;= (2,3) is true and (3,0) &lt;= (2,9) is false.
    /// </summary>
    public static bool operator <=(StageLevel sl1, StageLevel sl2)
    {
        if (sl1.stageIdx < sl2.stageIdx)
        {
            return true;
        }
        else if (sl1.stageIdx == sl2.stageIdx && sl1.levelIdx <= sl2.levelIdx)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when the stage is higher, or when the stage is equal and the level is no lower.
    /// </summary>
    public static bool operator >=(StageLevel sl1, StageLevel sl2)
    {
        if (sl1.stageIdx > sl2.stageIdx)
        {
            return true;
        }
        else if (sl1.stageIdx == sl2.stageIdx && sl1.levelIdx >= sl2.levelIdx)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Equals(StageLevel other)
    {
        return stageIdx == other.stageIdx && levelIdx == other.levelIdx;
    }

    /// <summary>
    /// Null and any other type give false. A boxed StageLevel is compared by its fields.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        return obj is StageLevel && Equals((StageLevel)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Overflow wraps instead of throwing. For example, stage 2 level 3 gives 794 ^ 3 =
            // 793.
            return (stageIdx * 397) ^ levelIdx;
        }
    }
}
