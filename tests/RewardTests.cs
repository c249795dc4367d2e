/*
 * Exercises the free-reward panel through Reward. Reward stores a wait level and a start time in
 * Profile, builds a tagged main camera with a WorldGenerator and the panel with its TimeText and
 * Btn children, then runs one frame so the panel reads those values. Each test then checks the
 * countdown text, its font size, whether the button is shown, and what Profile holds after
 * ResetTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest {
	/// <summary>
	/// Both fields hold children of the panel built by the last Reward call, so a second call in
	/// one test points the asserts at the newer panel.
	/// </summary>
	Text timeText;
	GameObject btn;

	/// <summary>The reward panel, its wait level and start time set before it wakes.</summary>
	FreeRewardEngine Reward(int timeToDo, int detikLalu) {
		Profile.TimeToDo = timeToDo;
		// LastTime is set detikLalu seconds in the past as DateTime ticks, so the panel starts
		// with that much of the wait already gone.
		Profile.LastTime = DateTime.Now.AddSeconds(-detikLalu).Ticks;
		GameObject kamera = GameScene.Make("Main Camera");
		// The tag lets Camera.main find this camera, which the outside-reward test relies on to
		// reach its WorldGenerator.
		kamera.tag = "MainCamera";
		kamera.AddComponent<Camera>();
		kamera.AddComponent<WorldGenerator>();
		kamera.SetActive(true);
		FreeRewardEngine reward = GameScene.Add<FreeRewardEngine>("FreeReward");
		timeText = GameScene.Add<Text>("TimeText", reward.transform);
		btn = GameScene.Make("Btn", reward.transform);
		reward.gameObject.SetActive(true);
		// One frame lets the panel's start-up code run before the caller asserts.
		Host.Frame();
		return reward;
	}

	[Fact]
	public void TheWaitCountsDownAndTheButtonComesWhenItIsOver() {
		Reward(2, 5);
		// Level 2 with 5 seconds gone reads 02:55, matching the 03:00 shown at level 2 right after
		// a claim.
		Assert.Equal("02:55", timeText.text);
		Assert.Equal(45, timeText.fontSize);
		Assert.False(btn.activeSelf);
		Reward(1, 61);
		Assert.False(timeText.gameObject.activeSelf);
		Assert.True(btn.activeSelf);
	}

	[Fact]
	public void AWaitOfAnHourOrMoreShowsHours() {
		Reward(8, 5);
		Assert.Equal("01:59:55", timeText.text);
		Assert.Equal(30, timeText.fontSize);
	}

	[Fact]
	public void AStoredLevelPastTheTableIsClamped() {
		Reward(15, 0);
		// A stored level of 15 is brought down to 10.
		Assert.Equal(10, Profile.TimeToDo);
		Assert.Equal(29200, Reward(10, 0).timeNext);
	}

	[Fact]
	public void ClaimingMovesTheWaitUpAndSaves() {
		FreeRewardEngine reward = Reward(1, 61);
		reward.ResetTime();
		Host.Frame();
		Assert.Equal("03:00", timeText.text);
		Assert.False(btn.activeSelf);
		Assert.Equal(2, Reload().TimeToDo);
	}

	[Fact]
	public void AnAbsenceMovesTheWaitDownButNeverBelowLevel1() {
		// Each tuple is a starting level, jam hours since LastTimePlay, and the hasil level
		// expected after a claim, so the second case checks that level 1 does not drop further.
		foreach ((int level, int jam, int hasil) in new[] { (5, 30, 2), (1, 72, 1) }) {
			Profile.LastTimePlay = DateTime.Now.AddHours(-jam).Ticks;
			Profile.SaveData();
			Reload();
			Reward(level, 61).ResetTime();
			Assert.Equal(hasil, Profile.TimeToDo);
			Assert.Equal(0, Profile.getMinusToDo);
		}
	}

	[Fact]
	public void NothingChangesWhenTheRewardCameFromOutside() {
		FreeRewardEngine reward = Reward(2, 500);
		// With fromReward set on the camera's WorldGenerator, ResetTime leaves the level and the
		// shown button as they were.
		Camera.main.GetComponent<WorldGenerator>().fromReward = true;
		reward.ResetTime();
		Assert.Equal(2, Profile.TimeToDo);
		Assert.True(btn.activeSelf);
	}
}
