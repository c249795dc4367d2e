using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

    TouchManager touchManager;

	ArrayList myBehaviour;

	// Use this for initialization
	void Start () {
        touchManager = TouchManager.getInstance();
		myBehaviour = new ArrayList ();
	}
	
	// Update is called once per frame
	void Update () {

        // Pumps the shared TouchManager once per frame; Start must have run first.
        touchManager.Update();
	}
}
