using System;
using UnityEngine;

/// <summary>
/// Invoke / IsInvoking / CancelInvoke of MonoBehaviour, taking the method itself instead of its name.
/// </summary>
public static class MonoBehaviourExtension
{
	/// <summary>
	/// Only the method's name reaches Unity, so it must belong to behaviour. The delegate's target
	/// object is ignored.
	/// </summary>
	public static void Invoke(this MonoBehaviour behaviour, Action method, float time)
	{
		behaviour.Invoke(method.Method.Name, time);
	}

	public static bool IsInvoking(this MonoBehaviour behaviour, Action method)
	{
		return behaviour.IsInvoking(method.Method.Name);
	}

	public static void CancelInvoke(this MonoBehaviour behaviour, Action method)
	{
		behaviour.CancelInvoke(method.Method.Name);
	}
}
