/*
 * Extends the obstacle into a rocket that flies along its forward axis, spinning and speeding up,
 * with four trail particle systems and sounds. Its collider is off through the drop and bob and
 * comes back on once DoUpdate runs. Touching the player or a laser ends it early.
 */
using UnityEngine;

public class RoketEngine : ObstacleEngine {
	private ParticleSystem[] trail;
	private bool playSFX = false;
	// Use this for initialization
	protected override void Start () {
		base.Start();
		this.rotation = 5;
		this.trail = new ParticleSystem[4];
		for(int i = 1; i < 5; ++i) {
			trail[i - 1] = this.transform.Find("trailRoket" + i).GetComponent<ParticleSystem>();
		}
		v = 30;
	}

	public override void DoStart(Vector3 newPos, Vector3 rotation) {
		base.DoStart(newPos, rotation);
		// The collider stays off until DoUpdate, so the rocket cannot hit anything before it
		// moves.
		this.GetComponent<BoxCollider>().enabled = false;
		playSFX = true;
		SoundManager.instance.PlaySFX (9);
	}

	protected override void DoUpdate() {
		// playSFX lets sound 11 play once per launch, on the first moving frame.
		if (playSFX == true) {
			SoundManager.instance.PlaySFX (11);
			playSFX = false;
		}
		this.GetComponent<BoxCollider>().enabled = true;
		// rotasi roket + kanan-kiri
		this.transform.Rotate(new Vector3(0, 0, this.rotation));
		Vector3 pos = this.transform.position;
		Vector3 vForward = this.transform.forward;

		pos += vForward * this.v * Time.deltaTime;
		this.transform.position = pos;

		// Speed grows by a, which is 10 per second, so after 2 seconds of flight v is 50.
		this.v += a * Time.deltaTime;
		if (OutOfScreen()) {
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(false);
			}
		}
	}

	protected override void ActivateParticle()
	{
		// This runs every frame of the last bob second, and the active check makes the trails
		// start only once.
		if (!trail[0].gameObject.activeSelf)
		{
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(true);
				trail[i].Play();
			}
			SoundManager.instance.PlaySFX (10);
		}
	}

	void OnTriggerEnter (Collider collider){
		Debug.Log("Trigger Enter : " + collider.tag);
		if (collider.CompareTag ("Player")) {
			EngineKarakter karakter = collider.GetComponent<EngineKarakter> ();
			karakter.DoDie (tipe);
			this.gameObject.SetActive(false);
			OnEnd(this);
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(false);
			}
		} else if (collider.CompareTag("Laser")) {
			this.gameObject.SetActive(false);
			OnEnd(this);
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(false);
			}
		}
	}
}
