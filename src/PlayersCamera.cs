/*
 * Each frame, turns the camera toward a point 1.6 units above the object named Player; the
 * camera's position is not changed here.
 */
using UnityEngine;


public class PlayersCamera : MonoBehaviour
{
	Transform player;
	Transform cachedTransform;
	Vector3 offset = new Vector3 (0f, 1.7f, -1.48f);


	void Start()
	{
		cachedTransform = transform;
		player = GameObject.Find ("Player").transform;


	}
	
	void LateUpdate()
	{
        float distanceToPlayer = Vector3.Distance(cachedTransform.position, player.position);

		cachedTransform.LookAt (player.position + Vector3.up * 1.6f);
	}
}
