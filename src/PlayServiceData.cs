using UnityEngine;
using GooglePlayGames;

public class PlayServiceData : MonoBehaviour {

	public void UnlockNonIncrementalAchievement(string id){
		PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("Achievement " + id + ": " + success);
		});
	}

	public void UnlockIncrementalAchievement(string id, int steps){
		PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => {
			Debug.Log("Achievement " + id + " +" + steps + ": " + success);
		});
	}
}
