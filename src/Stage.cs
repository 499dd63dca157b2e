/*
 * Serializable stage records (a level number, a map string, and the answer and bonus lists),
 * grouped into lists and keyed by int in a serializable dictionary.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class Stage
{
    public int level;
    public string map;
    public StringList answers;
    public StringList bonus;
}

[System.Serializable]
public class StageLeveles
{
    public List<Stage> list;
    /// <summary>
    /// Starts with an empty list so that Add works on new instances.
    /// </summary>
    public StageLeveles()
    {
        list = new List<Stage>();
    }
}

[System.Serializable]
public class StageDic : SerializableDictionary<int, StageLeveles>
{
}
