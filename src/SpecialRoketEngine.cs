/*
 * Replaces the base launch with a rocket that waits at its start point for 1.5 seconds, then flies
 * forward while spinning and accelerating. It skips the drop and bob states. It ends once it is
 * below y 0 and off screen. When it hits the player or a ground tile, it plays sound 5, applies
 * harm, deactivates and calls OnEnd.
 */
using UnityEngine;

public class SpecialRoketEngine : ObstacleEngine {
	private ParticleSystem[] trail;
	// Use this for initialization
	protected override void Start () {
		base.Start();
		this.rotation = 5;
		v = 40;
		// It starts faster and accelerates at twice the base rate, so after 1 second of flight v
		// is 60.
		a = 20;
		this.trail = new ParticleSystem[4];
		for(int i = 1; i < 5; ++i) {
			trail[i - 1] = this.transform.Find("trailRoket" + i).GetComponent<ParticleSystem>();
		}
	}

	public override void DoStart(Vector3 newPos, Vector3 rotation) {
		base.DoStart(newPos, rotation);
		v = 40;
	}
	
	// Update is called once per frame
	protected override void Update () {
		if (state == 0) {
			this.time -= Time.deltaTime;
			if (this.time <= 0) {
				state = 2;
				// The trails start here, because this Update never calls ActivateParticle.
				SoundManager.instance.PlaySFX (3);
				for(int i = 0; i < 4; ++i) {
					trail[i].gameObject.SetActive(true);
					trail[i].Play();
				}
			}
		} else if (state == 2) {
			DoUpdate();
			// It ends only once below y 0, so being off screen at any height above that does not
			// end it.
			if(this.transform.position.y < 0) {
				if (OutOfScreen()) {
					this.gameObject.SetActive(false);
					state = -1;
					for(int i = 0; i < 4; ++i) {
						trail[i].gameObject.SetActive(false);
					}
					OnEnd(this);
				}
			}
			
		}
	}

	protected override void DoUpdate() {
		// rotasi roket + kanan-kiri
		this.transform.Rotate(new Vector3(0, 0, this.rotation));
		Vector3 pos = this.transform.position;
		Vector3 vForward = this.transform.forward;

		pos += vForward * this.v * Time.deltaTime;
		this.transform.position = pos;

		this.v += a * Time.deltaTime;
	}

	void OnTriggerEnter (Collider collider){
		if (collider.CompareTag ("Player")) {
			SoundManager.instance.PlaySFX(5);
			EngineKarakter karakter = collider.GetComponent<EngineKarakter> ();
			karakter.DoDie (tipe);
			this.gameObject.SetActive(false);
			OnEnd(this);
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(false);
			}
		} else if (collider.CompareTag ("Tanah")) {
			SoundManager.instance.PlaySFX(5);
			TileEngine tanah = collider.GetComponent<TileEngine> ();
			tanah.DoDamage (true);
			this.gameObject.SetActive(false);
			OnEnd(this);
			for(int i = 0; i < 4; ++i) {
				trail[i].gameObject.SetActive(false);
			}
		} 
	}
}
