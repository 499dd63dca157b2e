/*
 * Caches the object's RectTransform in Awake for layout code.
 */
using UnityEngine;

public class UIObject : MPObject
{
	public RectTransform recTr;


	protected virtual void Awake()
	{
		SetRecTr();
	}

	protected void SetRecTr()
	{
		recTr = GetComponent<RectTransform>();
	}
}
