/*
 * Trigger on a child of the player. While an NPC, Teacher, Senpai or Target collider is inside it,
 * the player's HearedTalk handler is subscribed to that NPC's OnNpcTalk, and it is unsubscribed on
 * exit.
 */
using UnityEngine;

public class PlayerHearing : MonoBehaviour 
{
	PlayerController player;

	private void Awake()
	{
		player = transform.parent.GetComponent<PlayerController>();
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "NPC" || other.tag == "Teacher" || other.tag == "Senpai" || other.tag == "Target")
		{
			other.GetComponent<NpcController>().OnNpcTalk += player.HearedTalk;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "NPC" || other.tag == "Teacher" || other.tag == "Senpai" || other.tag == "Target")
		{
			other.GetComponent<NpcController>().OnNpcTalk -= player.HearedTalk;
		}
	}
}
