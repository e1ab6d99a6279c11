using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines for common delays.
/// </summary>
public static class Actions
{
	public static IEnumerator DelayCall(Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
