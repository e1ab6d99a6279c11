using System;
using UnityEngine;

/// <summary>
/// A character of the school: says lines that nearby listeners hear, and can die.
/// </summary>
public class NpcController : MonoBehaviour
{
	public event Action<NpcController, string> OnNpcTalk;

	public bool IsAlive { get; private set; } = true;

	public void Talk(string key)
	{
		if (OnNpcTalk != null) OnNpcTalk(this, I18n.GetString(key));
	}

	public void Die()
	{
		IsAlive = false;
	}
}
