/*
 * Sets a sound toggle's look from SoundManager: it follows IsBGMOn or IsSFXOn, shows the
 * "Disabled" child only when that sound is off, and puts one of four TextData UI strings into the
 * "Text" child. The same branch runs in both Awake and OnEnable, so the display is refreshed each
 * time the object becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableHandler : MonoBehaviour {
	/// <summary>
	/// Only the exact string "BGM" selects background music; any other value, null or empty
	/// included, makes the component track SFX.
	/// </summary>
	public string tipe;
	// Use this for initialization
	void Awake () {
		//jika BGM
		if (tipe == "BGM"){
			if (SoundManager.instance.IsBGMOn) {
				transform.FindChild ("Disabled").gameObject.SetActive (false);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings01");
			} else {
				transform.FindChild ("Disabled").gameObject.SetActive (true);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings02");
			}
		}
		//jika SFX
		else {
			if (SoundManager.instance.IsSFXOn) {
				transform.FindChild ("Disabled").gameObject.SetActive (false);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings03");
			}
			else {
				transform.FindChild ("Disabled").gameObject.SetActive (true);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings04");
			}
		}
	}

	/// <summary>
	/// Repeats Awake so the label reflects changes made while the object was inactive; an edit to
	/// one method must be copied to the other.
	/// </summary>
	void OnEnable(){
		//jika BGM
		if (tipe == "BGM"){
			if (SoundManager.instance.IsBGMOn) {
				transform.FindChild ("Disabled").gameObject.SetActive (false);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings01");
			} else {
				transform.FindChild ("Disabled").gameObject.SetActive (true);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings02");
			}
		}
		//jika SFX
		else {
			if (SoundManager.instance.IsSFXOn) {
				transform.FindChild ("Disabled").gameObject.SetActive (false);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings03");
			}
			else {
				transform.FindChild ("Disabled").gameObject.SetActive (true);
				transform.FindChild ("Text").GetComponent<Text> ().text = TextData.getInstance ().getUIName ("settings04");
			}
		}
	}

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
