using UnityEngine;

/// <summary>
/// Reads touch 0 once a frame and turns a drag into an iso direction for the camera at
/// (45, 62, -45): 0 down (-z), 1 up (+z), 2 right (+x), 3 left (-x).
/// </summary>
public class TouchManager {
	private static TouchManager instance;

	private const float minGeser = 30f;	// pixels a drag must pass to give a direction

	private int lastFrame = -1;
	private bool ditekan;
	private bool dilepas;
	private Vector2 awal;
	private Vector2 posisi;

	public static TouchManager getInstance(){
		if (instance == null) {
			instance = new TouchManager();
		}
		return instance;
	}

	public void Update(){
		// GameManager and EngineKarakter both call this in the same frame.
		if (lastFrame == Time.frameCount) {
			return;
		}
		lastFrame = Time.frameCount;
		dilepas = false;
		if (Input.touchCount == 0) {
			ditekan = false;
			return;
		}
		Touch touch = Input.GetTouch(0);
		posisi = touch.position;
		if (touch.phase == TouchPhase.Began) {
			awal = posisi;
			ditekan = true;
		} else if (touch.phase == TouchPhase.Ended) {
			dilepas = ditekan;
			ditekan = false;
		} else if (touch.phase == TouchPhase.Canceled) {
			ditekan = false;
		}
	}

	public bool isHold(float x, float y, float w, float h){
		return ditekan && posisi.x >= x && posisi.x <= x + w && posisi.y >= y && posisi.y <= y + h;
	}

	public int getDirIsoPressed(){
		return ditekan ? getDirIso() : -1;
	}

	public int getDirIsoReleased(){
		return dilepas ? getDirIso() : -1;
	}

	int getDirIso(){
		Vector2 geser = posisi - awal;
		if (geser.magnitude < minGeser) {
			return -1;
		}
		if (geser.x >= 0) {
			return geser.y >= 0 ? 1 : 2;
		}
		return geser.y >= 0 ? 3 : 0;
	}
}
