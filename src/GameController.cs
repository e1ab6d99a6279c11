using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a level: starts its mission, keeps the school day's clock and counts dead and hidden bodies.
/// </summary>
public class GameController : MonoBehaviour
{
	private static GameController instance;

	public string missionTitle;
	public string missionInfo;
	public int minutes;
	private int deadNpcCount;
	private int hiddenBodies;

	public event Action<NpcController> OnNpcDied;
	public event Action<int, int> OnBodyCountChanged;

	public static GameController Instance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		GetComponent<ConditionsController>().Init(this, missionTitle, missionInfo);
	}

	/// <summary>
	/// The school day's clock: one minute of the day a second.
	/// </summary>
	public IEnumerator UpdateSchedule()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			minutes++;
		}
	}

	public void NpcDied(NpcController npc)
	{
		deadNpcCount++;
		if (OnNpcDied != null) OnNpcDied(npc);
		BodyCountChanged();
	}

	public void BodyHidden()
	{
		hiddenBodies++;
		BodyCountChanged();
	}

	private void BodyCountChanged()
	{
		if (OnBodyCountChanged != null) OnBodyCountChanged(hiddenBodies, deadNpcCount);
	}
}
