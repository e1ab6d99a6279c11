using UnityEngine;

/// <summary>
/// The player's character: its voice, hears nearby talk and knows when senpai or a target is near.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public CharacterSound characterSound;
	public bool isSenpaiNear;
	public bool isTargetNear;

	public void HearedTalk(NpcController npc, string text)
	{
		Debug.Log("Player hears " + npc.name + ": " + text);
	}

	public void SenpaiNear(bool value)
	{
		isSenpaiNear = value;
		Debug.Log("Player: senpai near " + value);
	}

	public void TargetNear(bool value)
	{
		isTargetNear = value;
		Debug.Log("Player: target near " + value);
	}
}
