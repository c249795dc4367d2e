using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the stand-in's static state (time, input, scene, the profile): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>An empty scene and a fresh profile in a temporary data folder for each test.</summary>
public abstract class GameTest {
	static readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	protected static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "agentdodge.own"); } }
	internal static PersonalManager Profile { get { return PersonalManager.Instance; } }

	protected GameTest() {
		Application.persistentDataPath = folder;
		Host.Clear();
		AudioSource.lastPlayed = null;
		File.Delete(SaveFile);
		Reload();
		Profile.Lang = "en";
	}

	/// <summary>The profile as the game loads it at start, from the save file.</summary>
	internal static PersonalManager Reload() {
		object profile = Activator.CreateInstance(typeof(PersonalManager), true);
		typeof(PersonalManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, profile);
		return Profile;
	}

	/// <summary>The game scene with the player landed and handed over (the Play button).</summary>
	protected static GameScene Landed() {
		GameScene scene = new GameScene();
		Host.Frame(60);
		scene.karakter.MakePlayerToZero();
		return scene;
	}

	protected static Vector3 Pos(GameScene scene) {
		return scene.body.transform.position;
	}

	protected static string LastSound { get { return AudioSource.lastPlayed?.name; } }

	protected static SoundManager Sound() {
		SoundManager sound = GameScene.Add<SoundManager>("SoundManager");
		sound.sfx = GameScene.Clips("sfx", 21);
		sound.bgm = GameScene.Clips("bgm", 2);
		sound.gameObject.SetActive(true);
		return sound;
	}
}
