/*
 * Serializable UnityEvent passing a Color, so listeners can be wired in the Inspector.
 */
using UnityEngine.Events;
using UnityEngine;

[System.Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{
    public ColorChangedEvent() : base()
    { }
}
