using System;
using UnityEngine;

/// <summary>
/// A character of the school: says lines that nearby listeners hear, dies, and its body can be hidden.
/// </summary>
public class NpcController : MonoBehaviour
{
	private bool isHidden;

	public event Action<NpcController, string> OnNpcTalk;

	public bool IsAlive { get; private set; } = true;

	public void Talk(string key)
	{
		if (OnNpcTalk != null) OnNpcTalk(this, I18n.GetString(key));
	}

	public void Die()
	{
		if (!IsAlive) return;
		IsAlive = false;
		GameController.Instance().NpcDied(this);
	}

	public void Hide()
	{
		if (IsAlive || isHidden) return;
		isHidden = true;
		GameController.Instance().BodyHidden();
	}
}
