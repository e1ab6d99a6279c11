using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds in code the scene a Unity scene file would hold, then runs the commands read from
/// standard input, one a line, and prints what the game logs.
/// </summary>
public static class Program
{
	private static Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();
	private static List<GameObject> roots = new List<GameObject>();

	public static void Main(string[] args)
	{
		Build(args.Length > 0 && args[0] == "home");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>
	/// Builds the scene with every object inactive, sets the fields, then activates it and plays its
	/// first frame, as loading a scene does.
	/// </summary>
	public static void Build(bool home)
	{
		PlayerLoop.Clear();
		scene.Clear();
		roots.Clear();

		GameObject uiRoot = Add("UIRoot", null);
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = Add("UICamera", uiRoot);
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		Add("CutSceneScreen", uiRoot, "CutSceneScreen").AddComponent<CutSceneScreen>();
		GameObject hudObject = Add("HUD", uiRoot);
		GameObject caption = Add("TargetCaption", hudObject, "Untagged", -600, 320);
		caption.AddComponent<UILabel>();
		caption.AddComponent<LabelI18n>().key = "ui.hud.target";
		var hud = hudObject.AddComponent<HUD>();
		hud.targetTitleLabel = Add("TargetTitle", hudObject, "Untagged", -600, 290).AddComponent<UILabel>();
		hud.targetInfoLabel = Add("TargetInfo", hudObject, "Untagged", -600, 260).AddComponent<UILabel>();
		hud.targetDeadMark = Add("TargetDead", hudObject, "Untagged", -600, 230);
		hud.targetDeadMark.AddComponent<UISprite>().spriteName = "dead";
		hud.targetDeadMark.SetActive(false);
		hud.taskLabelAnchor = Add("TaskLabelAnchor", hudObject, "Untagged", -500, -300);
		hud.taskLabelAnchor.AddComponent<UIWidget>().SetDimensions(400, 60);
		hud.taskIconSprite = Add("TaskIconSprite", hudObject, "Untagged", -560, -300).AddComponent<UISprite>();
		hud.taskIconSprite.alpha = 0;

		GameObject gameController = Add("GameController", null);
		gameController.AddComponent<GameController>().missionTitle = home ? "mission.home" : "mission.kill_president";
		gameController.GetComponent<GameController>().missionInfo = "Class 2-B";
		if (home) gameController.AddComponent<ConditionsControllerHome>();
		else gameController.AddComponent<ConditionsControllerKillTarget>();
		Add("SoundController", null).AddComponent<AudioSource>();
		scene["SoundController"].AddComponent<SoundController>();
		Add("Grave1", null, "Grave", -4, 0, 8);
		Add("Grave2", null, "Grave", 4, 0, 8);

		GameObject mainCamera = Add("MainCamera", null, "MainCamera", 0, 3, -5);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<PlayersCamera>();

		GameObject player = Add("Player", null, "Player");
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerController>().characterSound = player.AddComponent<CharacterSound>();
		player.AddComponent<CapsuleCollider>();
		Add("Hearing", player).AddComponent<PlayerHearing>();
		Add("SenpaiTrigger", player).AddComponent<PlayersSenpaiTrigger>();

		AddCharacter("NPC", "NPC", 3, 2);
		AddCharacter("Teacher", "Teacher", -3, 2);
		AddCharacter("Senpai", "Senpai", 0, 6);
		AddCharacter("Target", "Target", 2, 4);

		foreach (GameObject root in roots) root.SetActive(true);
		PlayerLoop.Run(0.1f);
	}

	private static GameObject Add(string name, GameObject parent, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		var gameObject = new GameObject(name);
		gameObject.tag = tag;
		if (parent == null)
		{
			gameObject.SetActive(false);
			roots.Add(gameObject);
		}
		else gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		scene[name] = gameObject;
		return gameObject;
	}

	private static GameObject AddCharacter(string name, string tag, float x, float z)
	{
		GameObject character = Add(name, null, tag, x, 0, z);
		character.AddComponent<NpcController>();
		character.AddComponent<CapsuleCollider>().height = 1.8f;
		return character;
	}

	/// <summary>
	/// Runs one command: wait S, send OBJECT MESSAGE [ARG], move OBJECT X Y Z, show NAME, hide NAME, look NAME.
	/// </summary>
	public static void Run(string line)
	{
		string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		switch (word[0])
		{
		case "wait":
			PlayerLoop.Run(Number(word[1]));
			break;
		case "send":
			object value = word.Length < 4 ? null : word[2].StartsWith("OnTrigger") ? Named(word[3]).GetComponent<Collider>() : (object)word[3];
			Named(word[1]).SendMessage(word[2], value);
			break;
		case "move":
			Named(word[1]).transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
			break;
		case "show":
		case "hide":
			Named(word[1]).SetActive(word[0] == "show");
			break;
		case "look":
			Look(Named(word[1]).transform, "");
			break;
		default:
			Console.WriteLine("commands: wait S | send OBJECT MESSAGE [ARG] | move OBJECT X Y Z | show NAME | hide NAME | look NAME");
			break;
		}
	}

	private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>
	/// An active object by name, else one that the scene built inactive.
	/// </summary>
	private static GameObject Named(string name) { return GameObject.Find(name) ?? scene[name]; }

	/// <summary>
	/// Prints the active tree: name, position, and what a widget, a button or a camera shows.
	/// </summary>
	private static void Look(Transform transform, string indent)
	{
		if (!transform.gameObject.activeSelf) return;
		string line = indent + transform.name + " " + transform.position;
		UILabel label = transform.GetComponent<UILabel>();
		UISprite sprite = transform.GetComponent<UISprite>();
		UIButton button = transform.GetComponent<UIButton>();
		if (label != null && label.enabled) line += " \"" + label.text + "\"";
		if (sprite != null && sprite.enabled) line += " [" + sprite.spriteName + "]";
		if (button != null && button.state == UIButtonColor.State.Disabled) line += " (disabled)";
		if (transform.GetComponent<Camera>() != null) line += " looking " + transform.forward;
		Console.WriteLine(line);
		foreach (Transform child in transform) Look(child, indent + "  ");
	}
}
