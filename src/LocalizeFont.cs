/*
 * Keeps a list of Text components and gives them all the font for the current language on request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;

public class LocalizeFont : Singleton<LocalizeFont>
{
    [SerializeField]
    List<Text> texts;

    public Font[] fonts;

    public void SetLocalize()
    {
        // Only Texts registered at the time of the call are updated. A Text added later keeps its
        // old font until the next call.
        for (int i = 0; i < texts.Count; i++)
        {
            texts[i].font = fonts[GameDataManager.userInfoCache.currentLan];
        }
    }

    public void AddText(Text text)
    {
        texts.Add(text);
    }

    public void RemoveText(Text text)
    {
        // Removing a Text that is not registered does nothing.
        texts.Remove(text);
    }
}
