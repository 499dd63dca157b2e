/*
 * Base component with a PreInit, Init and Release lifecycle that tracks whether it is initialised.
 * It also has coroutine helpers for restarting a coroutine, waiting on one, and waiting a set time
 * that can be skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MPObject : MonoBehaviour
{
    protected bool isSkip;
    protected bool isInit;

    public virtual void PreInit()
    {
    }
    public virtual void Init()
    {
		isInit = true;
    }
    public virtual void Release()
    {
        isInit = false;
    }

	/// <summary>
	/// Stops the old coroutine and starts the new one, returning the new handle or null. Setting
	/// the parameter to null does not clear the caller's field, so callers must store the return
	/// value.
	/// </summary>
	protected Coroutine RestartCo(Coroutine stopCo, IEnumerator startCo)
	{
		if (stopCo != null)
		{
			StopCoroutine(stopCo);
			stopCo = null;
		}

		if (startCo != null)
            return StartCoroutine(startCo);

        return null;
	}

    protected IEnumerator WaitEnd(Coroutine co)
    {
        if (co == null)
            yield return null;
		yield return co;
    }

	/// <summary>
	/// Counts scaled frame time until it passes waitTime, or until isSkip is set. isSkip is reset
	/// first so an earlier skip does not end this wait. With waitTime 0 the loop still yields one
	/// frame.
	/// </summary>
	protected IEnumerator WaitFor(float waitTime)
	{
		float currTime = 0f;
        isSkip = false;
        while (currTime <= waitTime && !isSkip)
        {
			currTime += Time.deltaTime;
			yield return null;
		}
	}
}
