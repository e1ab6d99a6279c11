using UnityEngine;

/// <summary>
/// Rules of a level's mission, started by the level's GameController through Init.
/// </summary>
public abstract class ConditionsController : MonoBehaviour
{
	protected GameController gameController;

	public bool IsTargetDead { get; protected set; }
	public bool HasKilledInnocent { get; protected set; }

	public abstract void Init(GameController gameController, string title, string info);
}
