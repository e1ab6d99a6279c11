/*
 * Checks the label's text, the hearing trigger, the senpai trigger flags and the camera's aim, and
 * holds the Play and Count helpers that the other test classes import. The assembly attribute
 * turns off parallel runs because every test rebuilds the shared scene and redirects the shared
 * Console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Jobs 6-9 through the example's scene: the label, hearing, the senpai trigger and the camera.
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// Runs the example's commands, giving what the game logged.
	/// </summary>
	public static string Play(params string[] commands)
	{
		// Each call sends Console output to a new writer, so the returned text holds only what
		// these commands logged.
		var log = new StringWriter();
		Console.SetOut(log);
		foreach (string command in commands) Program.Run(command);
		return log.ToString();
	}

	public static int Count(string log, string part)
	{
		// A split gives one more piece than there are matches: "a[dig]b[dig]" gives three pieces,
		// so the count is 2, and an empty log gives 0.
		return log.Split(part).Length - 1;
	}

	public PlayerTests()
	{
		Program.Build(false);
	}

	[Fact]
	public void LabelShowsTranslatedKey()
	{
		Assert.Equal("Target", GameObject.Find("TargetCaption").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PlayerHearsOnlyWhileInsideTrigger()
	{
		Assert.Contains("Player hears NPC: Good morning!", Play("send Hearing OnTriggerEnter NPC", "send NPC Talk npc.greeting"));
		Assert.Equal("", Play("send Hearing OnTriggerExit NPC", "send NPC Talk npc.greeting"));
	}

	[Fact]
	public void SenpaiTriggerFollowsSenpaiAndLivingTarget()
	{
		var player = GameObject.Find("Player").GetComponent<PlayerController>();
		Play("send SenpaiTrigger OnTriggerEnter Senpai", "send SenpaiTrigger OnTriggerEnter Target");
		Assert.True(player.isSenpaiNear && player.isTargetNear);
		Play("send SenpaiTrigger OnTriggerExit Senpai", "send SenpaiTrigger OnTriggerExit Target");
		Assert.False(player.isSenpaiNear || player.isTargetNear);
		// A dead target no longer counts as near.
		Play("send Target Die", "send SenpaiTrigger OnTriggerEnter Target");
		Assert.False(player.isTargetNear);
	}

	[Fact]
	public void CameraLooksAboveMovedPlayer()
	{
		Play("move Player 2 0 3", "wait 0.1");
		// The expected aim runs from (0, 3, -5) to a point 1.6 above the player at (2, 0, 3).
		Vector3 expected = (new Vector3(2, 1.6f, 3) - new Vector3(0, 3, -5)).normalized;
		Assert.Equal(0, Vector3.Distance(expected, GameObject.Find("MainCamera").transform.forward), 4);
	}
}
