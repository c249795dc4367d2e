using UnityEngine;

public class AutoShut : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Deactivates the whole GameObject, which also hides its children and stops its Update.
	/// </summary>
	public void Shut(){
		gameObject.SetActive (false);
	}
}
