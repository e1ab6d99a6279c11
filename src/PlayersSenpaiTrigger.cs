/*
 * Trigger on a child of the player that tells the player when Senpai is near and when a living
 * Target is near; on exit, Target leaving is reported even if it is dead.
 */
using UnityEngine;

public class PlayersSenpaiTrigger : MonoBehaviour 
{
	PlayerController player;

	private void Start()
	{
		player = transform.parent.GetComponent<PlayerController>();
	}

	void OnTriggerEnter(Collider other) 
	{       
		if (other.tag == "Senpai")
		{     
			player.SenpaiNear(true);
		}
		if (other.tag == "Target" && other.GetComponent<NpcController>().IsAlive)
		{     
			player.TargetNear(true);
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		
		if (other.tag == "Senpai")
		{
			player.SenpaiNear(false);
		}
		if (other.tag == "Target")
		{
			player.TargetNear(false);
		}
	}
}
