/*
 * Moves a reused obstacle through a launch sequence that subclasses extend. DoStart activates it
 * in state 0, where it falls to y 1.8. State 1 bobs it for the rest of the 1.5 seconds. State 2
 * runs DoUpdate until it is off screen, then deactivates it, sets state -1 and calls OnEnd.
 */
using UnityEngine;

public class ObstacleEngine : MonoBehaviour {
	public int tipe;
	protected int state;
	protected float time;
	protected float v = 20;
	protected float rotation;
	protected int a = 10;
	protected int vNudge = 1;

	public delegate void DelegateOnEnd(ObstacleEngine obj);
	public DelegateOnEnd OnEnd;

	// Use this for initialization
	private void Awake () {
		state = -1;
	}
	
	protected virtual void Start () {
		time = 1.5f;
	}

	/// <summary>
	/// Resets state, timer, speed and bob direction on every launch, because the same object is
	/// reused after OnEnd.
	/// </summary>
	public virtual void DoStart(Vector3 newPos, Vector3 rotation) {
		this.gameObject.SetActive(true);
		state = 0;
		this.time = 1.5f;
		this.transform.position = newPos;
		v = 30;
		vNudge = 1;
		this.transform.localEulerAngles = rotation;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if (state == 0) {
			Vector3 pos = this.transform.position;
			// It falls at twice v, which is 60 units per second once DoStart has set v to 30.
			pos.y -= this.v * 2f * Time.deltaTime;
			if (pos.y <= 1.8f) {
				pos.y = 1.8f;
				state = 1;
			}
			this.transform.position = pos;
		} else if (state == 1) {
			Vector3 pos = this.transform.position;
			if (pos.y <= 1.8f || pos.y >= 2.3f) {
				// It starts at 1.8 with vNudge 1, so the sign flips to -1 first and the
				// subtraction below lifts it at 1 unit per second.
				vNudge *= -1;
			}
			pos.y -= vNudge * Time.deltaTime;
			this.time -= Time.deltaTime;
			if (this.time <= 0) {
				state = 2;
				pos.y = 1.8f;
			} if (time <= 1) {
				ActivateParticle();
			}
			this.transform.position = pos;
		} else if (state == 2) {
			DoUpdate();
			if (this.OutOfScreen()) {
				this.gameObject.SetActive(false);
				state = -1;
				OnEnd(this);
			}
		}
	}

	public virtual void MakeFinish() {
		state = 2;
		time = -10;
	}

	protected virtual bool OutOfScreen() {
		return !this.transform.Find("default").GetComponent<Renderer>().isVisible;
	}

	protected virtual void ActivateParticle() {

	}

	// Handler untuk obstacle khusus
	protected virtual void DoUpdate() {

	}
}
