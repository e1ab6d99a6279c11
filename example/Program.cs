/*
 * Builds the game's scene in code, then drives it from standard input. Main builds the "home"
 * mission when the first argument is "home" and the kill-target mission otherwise, then hands each
 * input line to Run. Build creates every root object inactive through Add, so no script wakes
 * while its fields are still being wired. Only at the end does it activate the roots and play one
 * frame. Add records every object by name in scene, and Run's commands find objects through Named,
 * which falls back to that map for objects that GameObject.Find cannot reach because they are
 * inactive.
 */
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
	/// <summary>
	/// A later Add with an existing name replaces the entry. For example, "Hair0" is made under
	/// both Uniform0 and Uniform1, so the map keeps the one under Uniform1.
	/// </summary>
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
				// Messages reach scripts through reflection, which wraps a script's exception in
				// an outer one, so the inner message is printed. A failing command only prints,
				// and the loop goes on to the next line.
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
		// Clearing first means a second Build keeps none of the previous scene's objects,
		// coroutines or pending destroys, which GameObject.Find and the frame loop would otherwise
		// still see.
		PlayerLoop.Clear();
		scene.Clear();
		roots.Clear();

		GameObject uiRoot = Add("UIRoot", null);
		uiRoot.AddComponent<UIRoot>();
		// UICamera's Awake stores this Camera in UICamera.mainCamera, and HUD.LateUpdate finds
		// UIRoot from it with GetComponentInParent. That lookup only works because the camera is a
		// child of UIRoot.
		Add<Camera>("UICamera", uiRoot).gameObject.AddComponent<UICamera>();
		Add<CutSceneScreen>("CutSceneScreen", uiRoot).gameObject.tag = "CutSceneScreen";
		var hud = Add<HUD>("HUD", uiRoot);
		Add<LabelI18n>("TargetCaption", hud.gameObject, -600, 320).key = "ui.hud.target";
		scene["TargetCaption"].AddComponent<UILabel>();
		hud.targetTitleLabel = Add<UILabel>("TargetTitle", hud.gameObject, -600, 290);
		hud.targetInfoLabel = Add<UILabel>("TargetInfo", hud.gameObject, -600, 260);
		hud.targetDeadMark = Add<UISprite>("TargetDead", hud.gameObject, -600, 230).gameObject;
		hud.targetDeadMark.GetComponent<UISprite>().spriteName = "dead";
		hud.targetDeadMark.SetActive(false);
		hud.taskLabelAnchor = Add<UIWidget>("TaskLabelAnchor", hud.gameObject, -500, -300).gameObject;
		hud.taskLabelAnchor.GetComponent<UIWidget>().SetDimensions(400, 60);
		hud.taskIconSprite = Add<UISprite>("TaskIconSprite", hud.gameObject, -560, -300);
		hud.taskIconSprite.alpha = 0;
		AddShop(uiRoot);

		var gameController = Add<GameController>("GameController", null);
		gameController.missionTitle = home ? "mission.home" : "mission.kill_president";
		gameController.missionInfo = "Class 2-B";
		// GameController.Start takes its ConditionsController with GetComponent, so exactly one
		// subclass goes on this object.
		if (home) gameController.gameObject.AddComponent<ConditionsControllerHome>();
		else gameController.gameObject.AddComponent<ConditionsControllerKillTarget>();
		Add<AudioSource>("SoundController", null).gameObject.AddComponent<SoundController>();
		Add("Grave1", null, -4, 0, 8).tag = "Grave";
		Add("Grave2", null, 4, 0, 8).tag = "Grave";

		var mainCamera = Add<Camera>("MainCamera", null, 0, 3, -5);
		mainCamera.tag = "MainCamera";
		mainCamera.gameObject.AddComponent<PlayersCamera>();

		var player = Add<PlayerController>("Player", null);
		player.tag = "Player";
		player.characterSound = player.gameObject.AddComponent<CharacterSound>();
		player.gameObject.AddComponent<AudioSource>();
		player.gameObject.AddComponent<CapsuleCollider>();
		Add<PlayerHearing>("Hearing", player.gameObject);
		Add<PlayersSenpaiTrigger>("SenpaiTrigger", player.gameObject);
		// SetAppearance(uniform) indexes this array, so the valid uniforms are 0 and 1. Only
		// Uniform0 starts active, matching appearanceIndex 0.
		player.appearances = new CharacterAppearance[2];
		for (int i = 0; i < 2; i++)
		{
			CharacterAppearance model = player.appearances[i] = Add<CharacterAppearance>("Uniform" + i, player.gameObject);
			model.hair = Variants("Hair", model.gameObject);
			model.legs = Variants("Legs", model.gameObject);
			model.faceAccessories = Variants("Glasses", model.gameObject);
			model.headAccessories = Variants("Bow", model.gameObject);
			// The model is under the inactive Player root, so this only records activeSelf and
			// wakes no script; activation at the end of Build skips Uniform1.
			model.gameObject.SetActive(i == 0);
		}

		AddCharacter("NPC", 3, 2);
		AddCharacter("Teacher", -3, 2);
		AddCharacter("Senpai", 0, 6);
		AddCharacter("Target", 2, 4);

		// Activating a root sends Awake, then OnEnable, to each enabled script in its active
		// subtree, root by root in creation order. Run(0.1f) is one frame, in which Start and
		// LateUpdate run.
		foreach (GameObject root in roots) root.SetActive(true);
		PlayerLoop.Run(0.1f);
	}

	/// <summary>
	/// The shop, inactive until shown, with the buy button wired to OnBuy, and the dialog's ScreenController.
	/// </summary>
	private static void AddShop(GameObject uiRoot)
	{
		var shop = Add<ShopScreen>("ShopScreen", uiRoot);
		shop.shopBackground = Add("ShopBackground", uiRoot);
		shop.shopBackground.SetActive(false);
		shop.shopTableContainer = Add<UIWidget>("ShopTable", shop.gameObject);
		Add<UIWidget>("BgTableCollider", shop.shopTableContainer.gameObject);
		shop.descriptionLabel = Add<UILabel>("Description", shop.gameObject, 0, -450);
		shop.buyButton = Add<UIButton>("BuyButton", shop.gameObject, 400, -450);
		shop.buyButton.onClick = shop.OnBuy;
		GameObject buy = shop.buyButton.gameObject;
		shop.buyButtonTitleLabel = Add<UILabel>("BuyTitle", buy);
		shop.buyButtonTitleCenterLabel = Add<UILabel>("BuyTitleCenter", buy);
		shop.buyButtonPriceLabel = Add<UILabel>("BuyPrice", buy);
		shop.buyButtonRealMoneyIcon = Add<UISprite>("BuyRealMoneyIcon", buy);
		shop.buyButtonRealMoneyIcon.spriteName = "realmoney";
		shop.buyButtonVirtualMoneyIcon = Add<UISprite>("BuyCoinIcon", buy);
		shop.buyButtonVirtualMoneyIcon.spriteName = "coin";
		// The shop is turned off while its root is still inactive. Root activation then skips it,
		// so its scripts stay asleep until the shop is shown.
		shop.gameObject.SetActive(false);

		// The left Add runs first, so scene already holds "ScreenController" when the right side
		// parents the DialogScreen under it.
		DialogScreen dialog = Add<ScreenController>("ScreenController", uiRoot).dialogScreen = Add<DialogScreen>("DialogScreen", scene["ScreenController"]);
		dialog.textLabel = Add<UILabel>("DialogText", dialog.gameObject);
		dialog.okButton = Add<UIButton>("OkButton", dialog.gameObject);
		dialog.okButton.gameObject.AddComponent<UILabel>();
		dialog.cancelButton = Add<UIButton>("CancelButton", dialog.gameObject);
		dialog.cancelButton.gameObject.AddComponent<UILabel>();
		dialog.gameObject.SetActive(false);
	}

	private static GameObject Add(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var gameObject = new GameObject(name);
		if (parent == null)
		{
			gameObject.SetActive(false);
			roots.Add(gameObject);
		}
		else gameObject.transform.parent = parent.transform;
		// Setting the parent keeps the new object's world position of zero, which leaves a local
		// offset of minus the parent's position. This assignment then overwrites that with the
		// requested offset from the parent.
		gameObject.transform.localPosition = new Vector3(x, y, z);
		scene[name] = gameObject;
		return gameObject;
	}

	private static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Add(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// Two variants of a wearable slot; the first is shown.
	/// </summary>
	private static GameObject[] Variants(string slot, GameObject model)
	{
		GameObject[] variants = { Add(slot + "0", model), Add(slot + "1", model) };
		variants[1].SetActive(false);
		return variants;
	}

	private static void AddCharacter(string name, float x, float z)
	{
		var character = Add<NpcController>(name, null, x, 0, z);
		character.tag = name;
		character.gameObject.AddComponent<CapsuleCollider>().height = 1.8f;
	}

	/// <summary>
	/// Runs one command: wait S, send OBJECT MESSAGE [ARG], move OBJECT X Y Z, show NAME, hide NAME, look NAME.
	/// </summary>
	public static void Run(string line)
	{
		// Repeated spaces give no empty words, and a blank line does nothing. A command missing a
		// word throws here and is reported by Main.
		string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		switch (word[0])
		{
		case "wait":
			PlayerLoop.Run(Number(word[1]));
			break;
		case "send":
			// A message with no argument word gets null. An OnTrigger… message gets the Collider
			// of the object named by the fourth word, and any other message gets that word as a
			// string. For example, "send SenpaiTrigger OnTriggerEnter Senpai" passes Senpai's
			// CapsuleCollider.
			object value = word.Length < 4 ? null : word[2].StartsWith("OnTrigger") ? Named(word[3]).GetComponent<Collider>() : (object)word[3];
			// SendMessage reaches only active objects, so a message to an inactive object found
			// through scene is silently dropped.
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
			Console.WriteLine("commands: wait, send, move, show, hide, look");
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
		// This checks activeSelf rather than activeInHierarchy, so looking at an active child of
		// an inactive parent still prints its subtree.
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
