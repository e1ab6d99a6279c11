/*
 * Drives the scene through Program.Run commands and checks the logged HUD, sound and icon lines
 * for two cases: the kill-target mission, from its start to game over or the confess prompt, and
 * the home level's mission text. Wait commands move game time on before each look.
 */
using UnityEngine;
using Xunit;
using static PlayerTests;

/// <summary>
/// Jobs 1-5 and 10 through the example's scene: the home and kill-target missions, the HUD and the task bubble.
/// </summary>
public class MissionTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from a freshly built scene.
	/// </summary>
	public MissionTests()
	{
		Program.Build(false);
	}

	[Fact]
	public void HomeLevelPutsMissionOnHud()
	{
		// Rebuilding with true replaces the constructor's scene with one whose HUD carries the
		// home mission's title and info.
		Program.Build(true);
		string log = Play("look HUD");
		Assert.Contains("TargetTitle (-600, 290, 0) \"Get ready for school\"", log);
		Assert.Contains("TargetInfo (-600, 260, 0) \"Class 2-B\"", log);
	}

	[Fact]
	public void KillLevelStartsWithTaskAndMusicOnCutSceneClose()
	{
		string log = Play("wait 1.5", "look HUD");
		Assert.Contains("TaskLabel (0, -100, 0) \"Kill the class president\"", log);
		Assert.Contains("Player plays Sounds/Phrases/mission.kill_president_0", log);
		Assert.Contains("TaskIcon (200, -120, 0) [informicon3]", log);
		Assert.True(GameController.Instance().minutes > 0);
		// Clicking the cut scene logs only the gameplay theme starting.
		Assert.Equal("SoundController plays Sounds/gameplayTheme", Play("send CutSceneScreen OnClick").Trim());
	}

	[Fact]
	public void KilledTargetIsMarkedThenBodyHiddenLeadsToConfess()
	{
		string log = Play("wait 1.5", "send Target Die", "look TargetDead", "wait 2", "look HUD");
		Assert.Contains("TargetDead (-600, 230, 0) [dead]", log);
		Assert.Contains("\"Hide the body\"", log);
		Assert.Equal(2, Count(log, "[dig]"));
		Assert.DoesNotContain("confess", log);

		// This Play call has its own log, so it holds only what hiding the body caused.
		log = Play("send Target Hide", "wait 2", "look HUD");
		Assert.Contains("Player plays Sounds/bodyHiddenTheme", log);
		Assert.Contains("SoundController stops playing", log);
		Assert.Contains("\"Now confess to senpai\"", log);
		Assert.Contains("[love]", log);
		Assert.DoesNotContain("[dig]", log);
		Assert.DoesNotContain("TaskIcon (200, -120, 0)", log);
	}

	[Fact]
	public void TargetCountMustBeReachedExactly()
	{
		// With NPC also tagged Target and two targets required, the first death logs nothing
		// besides the bad-theme music, and only the second marks TargetDead.
		GameObject.Find("NPC").tag = "Target";
		GameObject.Find("GameController").GetComponent<ConditionsControllerKillTarget>().targetsCount = 2;
		Assert.Equal("", Play("send Target Die", "look TargetDead").Replace("SoundController plays Sounds/gameplayBadTheme", "").Trim());
		Assert.Contains("[dead]", Play("send NPC Die", "look TargetDead"));
	}

	[Fact]
	public void InnocentDeathIsGameOverOnceAndNoMorePrompts()
	{
		string log = Play("wait 1.5", "send NPC Die", "send Teacher Die", "wait 2", "send Target Die", "send NPC Hide", "send Teacher Hide", "send Target Hide", "wait 3", "look HUD");
		Assert.Equal(1, Count(log, "game_over_killed_innocent_0"));
		Assert.Equal(1, Count(log, "TaskIcon (0, -100, 0) [hendcuffs1]"));
		Assert.DoesNotContain("hide_body", log);
		Assert.DoesNotContain("confess", log);
	}

	[Fact]
	public void TaskBubbleFollowsThenItsTextMovesToTaskLabel()
	{
		// One unit along x places the bubble at (100, -100, 0). Five seconds later the bubble no
		// longer shows in the HUD look, and its text sits in TaskLabel.
		string log = Play("wait 1.5", "move Player 1 0 0", "wait 0.1", "look TaskBubble", "wait 5", "look HUD");
		Assert.Contains("TaskBubble (100, -100, 0)", log);
		Assert.Equal(1, Count(log, "TaskBubble"));
		Assert.Contains("TaskLabel (-500, -300, 0) \"Kill the class president\"", log);
		Assert.Contains("TaskIconSprite (-560, -300, 0) [informicon3]", log);
		Assert.DoesNotContain("TaskLabel (-500, -300, 0)", Play("send Target Die", "wait 2", "look HUD"));
	}
}
