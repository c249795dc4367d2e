/*
 * Laser obstacle that drops to y 1.8 at twice v, then runs a countdown on timeLaser. Above 3.3 it
 * waits; it then spins and flickers warning beams until 1.3. Full beams with the collider and
 * blast follow until 0.8, then the beams shrink, and below 0.3 the laser rises at v. Once neither
 * laser model is visible, it deactivates and invokes OnEnd. DoStart rearms the countdown at 3.8,
 * and MakeFinish jumps it to -10 to send the laser away at once.
 */
using UnityEngine;

public class LaserEngine : ObstacleEngine {
	private Transform laserKanan;
	private Transform laserKiri;
	private Transform efekLaser1;
	private Transform efekLaser2;
	private ParticleSystem efekBlast;
	private Transform collider;

	private float timeLaser;
	private float deltaChange;
	private float baseDelta;
	private int count;

	/// <summary>
	/// True once timeLaser is below 1, which covers the final 0.2 s of the full-beam phase and
	/// everything after it.
	/// </summary>
	public bool StartDamage(){
		return timeLaser < 1;
	}

	protected override void Start () {
		base.Start ();
		
		laserKiri = transform.FindChild ("laserKiri");
		laserKanan = transform.FindChild ("laserKanan");
		efekLaser1 = transform.FindChild ("EfekLaser1");
		efekLaser2 = transform.FindChild ("EfekLaser2");
		efekBlast = transform.FindChild("EfekBlast").GetComponent<ParticleSystem>();
		collider = transform.FindChild ("Collider");
		
		timeLaser = 3.3f;
		
		deltaChange = 0.1f;
		rotation = 1f;
		tipe = 2;
		time = 0.5f;
	}
	
	public override void DoStart(Vector3 newPos, Vector3 rotation){
		base.DoStart (newPos, rotation);
		
		timeLaser = 3.8f;
		baseDelta = 0.4f;
		deltaChange = 0.1f;
		count = 0;
	}

	public override void MakeFinish(){
		base.MakeFinish ();
		timeLaser = -10;
	}

	private bool playSFX;
	private bool playSFXAtas;

	protected override void Update () {
		if (state == 0) {
			Vector3 temp = transform.position;
			temp.y -= v*2 * Time.deltaTime;
			
			// Clamps at the firing height and arms the two one-shot sounds for this cycle.
			if(temp.y <= 1.8f){
				temp.y = 1.8f;
				playSFX = true;
				playSFXAtas = true;
				state = 2;
			}
			
			transform.position = temp;
		} else if (state == 2) {
			DoUpdate ();
			if (OutOfScreen ()) {
				gameObject.SetActive (false);
				state = -1;
				OnEnd.Invoke(this);
			}
		}
	}
	
	protected override void DoUpdate () {
		if (playSFX) {
			SoundManager.instance.PlaySFX (2);
			playSFX = false;
		}

		transform.Find("EfekLaser1").Rotate(0, 0, -5);
		transform.Find("EfekLaser2").Rotate(0, 0, 5);
		timeLaser -= Time.deltaTime;
		if (timeLaser > 3.3f) {
			//diem
		} else if (timeLaser > 2.5f) {
			laserKiri.Rotate(0, 0, rotation);
			laserKanan.Rotate(0, 0, rotation);
		} else if (timeLaser > 1.3f){
			laserKiri.Rotate(0, 0, rotation);
			laserKanan.Rotate(0, 0, rotation);
			baseDelta -= Time.deltaTime;
			if (baseDelta <= 0) {
				deltaChange -= Time.deltaTime;
				
				if(!efekLaser1.gameObject.activeSelf){
					SoundManager.instance.PlaySFX (0);
				}
				
				efekLaser1.gameObject.SetActive (true);
				efekLaser2.gameObject.SetActive (true);
				if (deltaChange <= 0) {
					deltaChange = 0.1f;
					count ++;
					if (count == 1) {
						baseDelta = 0.2f;
					} else if (count == 3) {
						baseDelta = 0.2f;
					} else {
						baseDelta = 0.1f;
					}
					efekLaser1.gameObject.SetActive (false);
					efekLaser2.gameObject.SetActive (false);
				} 
			}
		} else if(timeLaser > 0.8f) {
			laserKiri.Rotate(0, 0, rotation);
			laserKanan.Rotate(0, 0, rotation);
			efekLaser1.gameObject.SetActive (true);

			efekLaser1.Translate(Vector3.zero);
			efekLaser2.gameObject.SetActive (true);
			efekLaser2.Translate(Vector3.zero);
			collider.gameObject.SetActive (true);
			// The blast starts once per beam phase, unless it is already playing.
			if(!efekBlast.isPlaying){
				efekBlast.gameObject.SetActive(true);
				efekBlast.Play();
				SoundManager.instance.PlaySFX (1);
			}
		} else {
			collider.gameObject.SetActive (false);
			if(timeLaser < 0.3f){
				if(playSFXAtas){
					SoundManager.instance.PlaySFX(14);
					playSFXAtas = false;
				}
				efekLaser1.gameObject.SetActive(false);
				efekLaser2.gameObject.SetActive(false);
				efekLaser1.localScale = Vector3.one;
				efekLaser2.localScale = Vector3.one;
				
				// With the beams hidden, the laser rises at v until OutOfScreen, checked in
				// Update, ends it.
				Vector3 calcPost = transform.position;
				calcPost.y += v * Time.deltaTime;
				transform.position = calcPost;
			} else {
				laserKiri.Rotate(0, 0, rotation);
				laserKanan.Rotate(0, 0, rotation);
				// Both beams share one scale, shrinking by 2 per second and floored at 0.
				Vector3 scale = efekLaser1.localScale;
				if(scale.x > 0){
					scale.x -= 2 *  Time.deltaTime;
				} else {
					scale.x = 0;
				}

				if(scale.y > 0){
					scale.y -= 2 *  Time.deltaTime;
				} else {
					scale.y = 0;
				}

				efekLaser1.localScale = scale;
				efekLaser2.localScale = scale;
			}
			
			efekBlast.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// True only when neither laser model's renderer is visible to any camera.
	/// </summary>
	protected override bool OutOfScreen(){
		return !(transform.Find ("laserKanan").Find ("default").GetComponent<Renderer> ().isVisible 
		         || transform.Find ("laserKiri").Find ("default").GetComponent<Renderer> ().isVisible);
	}
}
