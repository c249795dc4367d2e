// Stand-ins for two plug-ins: the Google Analytics v3 plug-in and the Play Games services platform.
// Neither reaches a network or signs in: each writes what it was sent through Debug.Log and keeps
// it in a list for a run to read.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public readonly List<string> sent = new List<string>();

	public void LogEvent(string category, string action, string label, long value) {
		sent.Add(category + " " + action + " " + label + " " + value);
		Debug.Log("Analytics: " + sent[sent.Count - 1]);
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public readonly List<string> sent = new List<string>();

		void Keep(string what, Action<bool> done) {
			sent.Add(what);
			Debug.Log("Play Games: " + what);
			done(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> done) {
			Keep(id + " " + progress, done);
		}

		public void IncrementAchievement(string id, int steps, Action<bool> done) {
			Keep(id + " +" + steps, done);
		}
	}
}
