/*
 * Runs a kill-the-target mission. Init subscribes to the game controller's NPC-death and
 * body-count events and sets up the HUD target panel. Start shows the task bubble after a short
 * delay and puts a kill icon over every Target-tagged object. A Target death counts toward
 * targetsCount, while any other death flags an innocent kill and shows a game-over bubble once.
 * Body-count changes then move the player from a hide-the-body phase with grave pointers to a
 * confess phase with a Senpai pointer.
 */
using UnityEngine;

public class ConditionsControllerKillTarget : ConditionsController 
{
	#region Fields

	private string title;

	/// <summary>
	/// True while the hide-body prompt is active. It keeps that prompt from repeating, and the
	/// confess step runs only after it was set.
	/// </summary>
	private bool isHidingBody = false;
	/// <summary>
	/// Compared with targetsCount by equality. With targetsCount 2, the second target death sets
	/// IsTargetDead, and a third never fires it again.
	/// </summary>
	private int deadTargetsCount = 0;
	private GameObject senpaiPointer;
	private GameObject[] gravesPointers;
	private GameObject[] targetsPointers;

	public int targetsCount = 1;

	#endregion

	#region Public methods

	public override void Init (GameController gameController, string title, string info)
	{

		this.title = title;
		this.gameController = gameController;

		// Both handlers depend on these subscriptions; without Init, deaths and body counts are
		// never seen.
		gameController.OnNpcDied += OnNpcDied;
		gameController.OnBodyCountChanged += OnBodyCountChanged;

		HUD.Instance ().SetupTargetNpc (I18n.GetString (title), info);
	}

	#endregion

	#region Private methods

	private void Start()
	{
		GameObject.FindWithTag("CutSceneScreen").GetComponent<CutSceneScreen>().OnCloseScreen += () => 
		{
			SoundController.Instance.SetMood(SoundController.SoundMood.gameplayTheme);
		};

		// The schedule coroutine runs on the GameController object, so its lifetime is tied to
		// that object rather than to this component.
		GameController.Instance().StartCoroutine(GameController.Instance().UpdateSchedule());

		// Target pointers exist only after this one-second delay, so targetsPointers stays null
		// until then.
		StartCoroutine(Actions.DelayCall(() => 
		{
			HUD.Instance().AddTaskBubble(I18n.GetString(title), GameObject.FindWithTag("Player"), SpeechBubbleWithTask.Icon.kill);
			
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().characterSound.PlayPhrase(title, 0);
			
			GameObject[] targetsGO = GameObject.FindGameObjectsWithTag("Target");
			targetsPointers = new GameObject[targetsGO.Length];
			for (int i = 0; i < targetsGO.Length; i++)
			{
				// The icon sits at the target's capsule height, so every Target-tagged object
				// needs a CapsuleCollider.
				targetsPointers[i] = HUD.Instance().AddTaskIcon(targetsGO[i], targetsGO[i].GetComponent<CapsuleCollider>().height, SpeechBubbleWithTask.GetIconName(SpeechBubbleWithTask.Icon.kill));
			}

		}, 1f));
	}

	private void OnNpcDied(NpcController npcController)
	{
		// Any death switches the music to the bad theme, whether or not it was a target.
		SoundController.Instance.SetMood(SoundController.SoundMood.gameplayBadTheme);

		if (npcController.tag == "Target")
		{
			deadTargetsCount++;
			if (deadTargetsCount == targetsCount)
			{
				IsTargetDead = true;
				HUD.Instance().TargetDead();
			}
		}
		else
		{			
			// HasKilledInnocent makes the game-over bubble and icon appear only for the first
			// innocent death.
			if (!HasKilledInnocent)
			{
				HasKilledInnocent = true;
				StartCoroutine(Actions.DelayCall(() => 
				{
					HUD.Instance().AddTaskBubble(I18n.GetString("ui.hud.game_over_killed_innocent"), GameObject.FindWithTag("Player"), SpeechBubbleWithTask.Icon.gameOver);
					
					GameObject.FindWithTag("Player").GetComponent<PlayerController>().characterSound.PlayPhrase("ui.hud.game_over_killed_innocent", 0);
					
					GameObject player = GameObject.FindGameObjectWithTag("Player");
					HUD.Instance().AddTaskIcon(player, player.GetComponent<CapsuleCollider>().height, SpeechBubbleWithTask.GetIconName(SpeechBubbleWithTask.Icon.gameOver));
				}, 2));
			}
		}
	}

	private void OnBodyCountChanged(int HiddenBodies, int DeadNpcCount)
	{		
		// Nothing changes while no one is dead or after an innocent kill.
		if (DeadNpcCount == 0 || HasKilledInnocent) return;
		
		// Confess phase: every dead body is hidden and every target is dead. For example,
		// HiddenBodies 1, DeadNpcCount 1 and deadTargetsCount 1 equal to targetsCount 1 pass this
		// test.
		if (HiddenBodies == DeadNpcCount && deadTargetsCount == targetsCount)
		{
			// The confess step fires only once the hide phase has been entered, and clearing
			// isHidingBody below keeps it from repeating.
			if (isHidingBody)
			{
				EnablePointerOnGraves(false);
				StartCoroutine(Actions.DelayCall(() => 
				{
					HUD.Instance().AddTaskBubble(I18n.GetString("ui.hud.confess_now"), 
					                             GameObject.FindWithTag("Player"), 
					                             SpeechBubbleWithTask.Icon.confess);
					

					GameObject.FindWithTag("Player").GetComponent<PlayerController>().characterSound.PlayPhrase("ui.hud.confess_now", 0);

				}, 2f));

				isHidingBody = false;

				GameObject.FindWithTag("Player").GetComponent<PlayerController>().characterSound.PlayBodyHiddenTheme();
				
				SoundController.Instance.SetMood(SoundController.SoundMood.gameplayTheme);
				SoundController.Instance.Stop();
			}
		}
		else
		if (IsTargetDead && !isHidingBody)
		{
			EnablePointerOnGraves(true);
			StartCoroutine(Actions.DelayCall(() => 
			{
				HUD.Instance().AddTaskBubble(I18n.GetString("ui.hud.hide_body"), 
				                             GameObject.FindWithTag("Player"), 
				                             SpeechBubbleWithTask.Icon.dig);

				GameObject.FindWithTag("Player").GetComponent<PlayerController>().characterSound.PlayPhrase("ui.hud.hide_body", 0);
			}, 2));
			isHidingBody = true;
		}
	}

	/// <summary>
	/// With false (confess), the Senpai pointer is shown, created on first use, and the grave and
	/// target pointers are hidden. With true (hide), the Senpai pointer is hidden and the target
	/// and grave pointers are shown; grave pointers are created on the first call and reused after
	/// that.
	/// </summary>
	private void EnablePointerOnGraves(bool value)
	{		
		if (!value)
		{
			if (senpaiPointer != null)
			{
				senpaiPointer.SetActive(true);
			}
			else
			{
				GameObject senpai = GameObject.FindWithTag("Senpai");
				senpaiPointer = HUD.Instance().AddTaskIcon(senpai, senpai.GetComponent<CapsuleCollider>().height, SpeechBubbleWithTask.GetIconName(SpeechBubbleWithTask.Icon.confess));
			}
			
			foreach (GameObject graveP in gravesPointers)
			{
				graveP.SetActive(false);
			}
			
			foreach (GameObject targP in targetsPointers)
			{
				targP.SetActive(false); 
			}
		}
		else
		{
			if (senpaiPointer != null)
			{
				senpaiPointer.SetActive(false);
			}
			
			if (targetsPointers != null)
			{
				foreach (GameObject targP in targetsPointers)
				{
					targP.SetActive(true); 
				}
			}
			
			if (gravesPointers != null)
			{
				foreach (GameObject graveP in gravesPointers)
				{
					graveP.SetActive(true);
				}
			}
			else
			{
				GameObject[] graves = GameObject.FindGameObjectsWithTag("Grave");
				gravesPointers = new GameObject[graves.Length];
				for (int i = 0; i < graves.Length; i++)
				{
					// Grave icons use a fixed height of 2 instead of a collider height.
					gravesPointers[i] = HUD.Instance().AddTaskIcon(graves[i], 2f, SpeechBubbleWithTask.GetIconName(SpeechBubbleWithTask.Icon.grave));
				}
			}
		}
	}

	#endregion
}
