using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's HUD: the target's labels, the task label and icon, and the task bubbles and icons kept over
/// characters.
/// </summary>
public class HUD : MonoBehaviour
{
	private static HUD instance;

	public UILabel targetTitleLabel;
	public UILabel targetInfoLabel;
	public GameObject targetDeadMark;
	public GameObject taskLabel;
	public GameObject taskLabelAnchor;
	public UISprite taskIconSprite;
	private List<Tuple<Transform, Transform, float>> taskIcons = new List<Tuple<Transform, Transform, float>>();

	public static HUD Instance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	public void SetupTargetNpc(string title, string info)
	{
		targetTitleLabel.text = title;
		targetInfoLabel.text = info;
	}

	public void TargetDead()
	{
		targetDeadMark.SetActive(true);
	}

	/// <summary>
	/// Shows a new task bubble over the target; the previous task label goes.
	/// </summary>
	public void AddTaskBubble(string text, GameObject target, SpeechBubbleWithTask.Icon icon)
	{
		if (taskLabel != null) Destroy(taskLabel);
		GameObject bubble = Instantiate(Resources.Load("HUD/TaskBubble")) as GameObject;
		bubble.transform.parent = transform;
		bubble.GetComponent<SpeechBubbleWithTask>().Init(text, target, icon);
	}

	/// <summary>
	/// Adds an icon that stays on screen at the given height above the target.
	/// </summary>
	public GameObject AddTaskIcon(GameObject target, float height, string spriteName)
	{
		GameObject icon = Instantiate(Resources.Load("HUD/TaskIcon")) as GameObject;
		icon.transform.parent = transform;
		icon.GetComponent<UISprite>().spriteName = spriteName;
		taskIcons.Add(Tuple.Create(icon.transform, target.transform, height));
		return icon;
	}

	private void LateUpdate()
	{
		float multiplier = UICamera.mainCamera.GetComponentInParent<UIRoot>().minimumHeight / (float)Screen.height;
		foreach (var icon in taskIcons)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint(icon.Item2.position + Vector3.up * icon.Item3);
			Vector3 relativePosition = (pos - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0)) * multiplier;
			icon.Item1.localPosition = new Vector3(relativePosition.x, relativePosition.y, 0);
		}
	}
}
