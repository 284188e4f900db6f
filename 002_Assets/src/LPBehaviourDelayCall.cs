/*
 * Calls a stored callback with its argument once after a delay through Invoke, and cancels the
 * pending call when disabled or destroyed.
 */
using System;
using UnityEngine;

public class LPBehaviourDelayCall : MonoBehaviour
{
	private Action<object> mCallback;

	private object mArg;

	public Jewel target { get; set; }

	/// <summary>
	/// A new call overwrites the callback and argument without cancelling an earlier pending
	/// Invoke, so that earlier call would run with the new values.
	/// </summary>
	public void DelayCall(Action<object> callback, float delay, object arg)
	{
		mCallback = callback;
		mArg = arg;
		if (mCallback != null)
		{
			Invoke("InvokeCallback", delay);
		}
	}

	private void InvokeCallback()
	{
		if (mCallback != null)
		{
			mCallback(mArg);
		}
	}

	private void OnDisable()
	{
		CancelInvoke("InvokeCallback");
	}

	private void OnDestroy()
	{
		CancelInvoke("InvokeCallback");
	}
}
