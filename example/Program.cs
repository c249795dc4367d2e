using System;
using UnityEngine;

// Starts the game scene, lands the player, hands it over (the Play button) and plays the swipes
// given: ur, dr, dl, ul (screen up-right, down-right, down-left, up-left).
GameScene scene = new GameScene();
Host.Frame(90);
scene.karakter.MakePlayerToZero();
Host.Frame(30);
Print("landed");

foreach (string arg in args) {
	int i = Array.IndexOf(new[] { "ur", "dr", "dl", "ul" }, arg);
	if (i < 0) {
		Console.WriteLine(arg + ": not a swipe (ur, dr, dl, ul), skipped");
		continue;
	}
	GameScene.Swipe(i < 2 ? 200 : -200, i == 0 || i == 3 ? 200 : -200);
	Host.Frame(30);
	Print(arg);
}

void Print(string label) {
	Vector3 pos = scene.body.transform.position;
	Vector3 f = scene.body.transform.forward;
	double facing = (Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI) + 360) % 360;
	Console.WriteLine(label + ": score " + scene.score.text + ", gold " + scene.gold.text
		+ ", at (" + Math.Round(pos.x, 2) + ", " + Math.Round(pos.z, 2) + "), facing " + facing
		+ ", sound " + AudioSource.lastPlayed?.name);
}
