/*
 * UnityEvent type that passes three float values to its listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class HSVChangedEvent : UnityEvent<float, float, float>
{
}
