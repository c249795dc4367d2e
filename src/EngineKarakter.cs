/*
 * Drives the player character on a grid. Touch releases, or autopilot calls to ForceMovePlayer,
 * are queued as direction codes: 0 down, 1 up, 2 right, 3 left. Update takes one code only while
 * grounded, shifts the target by 4 units and jumps, then slides the position toward
 * targetX/targetY (world x/z) at speed units per second. Ground collisions set state back to 0, so
 * the queue advances one step per landing. Coins, near misses and deaths update the score text,
 * slow motion, particles and lifetime stats in PersonalManager, and dropping below y -10 reports
 * the run once through callOnDie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EngineKarakter : MonoBehaviour {
	public PlayServiceData playService;
	/// <summary>
	/// Pending direction codes, taken one per grounded frame in Update and cleared by Reset and
	/// MakePlayerToZero.
	/// </summary>
	private Queue<int> listInput;

	private int speed = 30;
	/// <summary>
	/// Target x; targetY below is the target world z. The move methods keep both within -8..8 in
	/// steps of 4.
	/// </summary>
	private float targetX;
	private float targetY;
	/// <summary>
	/// 0 while grounded (set on touching a "Tanah" collider) and 1 after doJump; queued moves and
	/// turn previews only happen at 0.
	/// </summary>
	private int state;

	private int vy;
	private bool isUp;
	private bool isJump;

	private TouchManager touchManager;
	private TileEngine tanahGempa;

	public bool gameOver;
	public int nKoin;
	public int nPita;
	public ParticleSystem partikelRoketKarakter;
	public ParticleSystem partikelLaserKarakter;
	public ParticleSystem partikelLaserKarakterGosong;
	public ParticleSystem partikelEfekKoin;
	public ParticleSystem partikelEfekKoin2;
	public ParticleSystem[] partikelKarakterMati;

	public Text scoreDalemGame;
	public Text uangDalemGame;

	private Transform normalTrans;
	/// <summary>
	/// Current yaw in degrees. Turns rotate by the difference to the new heading, so the absolute
	/// yaw lands on 0, 90, 180 or 270; for example, 180 to 90 rotates by -90.
	/// </summary>
	private int cur_rot = 180;

	public bool autopilot = true;
	public GoogleAnalyticsV3 ga;
	public int totalJump;
	public int totalNearMiss;

	public GameObject textTambah;
	public GameObject textNearMiss;
	public GameObject textTambahNearMiss;
	public GameObject textTambah2;

	public float timeJump;
	public float targetJump = 3f;
	public float spendTime = 0.4f;

	public KarakterParticleManager particleManager;
	public bool neverTouch = true;

	private float cekTime;
	// DoDie already sets gameOver, so the fall has its own flag to run callOnDie once a run.
	private bool sudahJatuh;

	void Awake(){
		normalTrans = transform;
		touchManager = TouchManager.getInstance ();
		listInput = new Queue<int> ();

		// This sets the scene-wide gravity, so it affects every rigidbody and not only this one.
		Physics.gravity = new Vector3 (0, -300, 0);
		
		gameOver = false;
		nKoin = 0;
		nPita = 0;
		totalJump = 0;
		uangDalemGame.text = "" + PersonalManager.Instance.TotalKoin + "g";

		loadNewChar (PersonalManager.Instance.CharUsed, PersonalManager.Instance.IsSpesialChar);

	}

	/// <summary>
	/// The new model is named "default" so a later swap can find it. The lookup below runs before
	/// the new model is parented, so it finds and destroys the previous model instead.
	/// </summary>
	public void loadNewChar(int id, bool spesial){
		GameObject prefabInstance = (GameObject)Instantiate (Resources.Load (PersonalManager.Instance.ConstructPath (id, spesial)));
		ga.LogEvent ("Character", "ChangeChar", "" + PersonalManager.Instance.CharUsedName, 1);
		prefabInstance.name = "default";

		Destroy(transform.FindChild ("default").gameObject);

		prefabInstance.transform.parent = transform;
		prefabInstance.transform.localPosition = Vector3.zero;
		prefabInstance.transform.localScale = Vector3.one;
		prefabInstance.transform.localEulerAngles = new Vector3 (270, 180, 0);

		particleManager.load(PersonalManager.Instance.ConstructParticlePathCurUser(), PersonalManager.Instance.ParticleOffsetCurUser);
	}

	/// <summary>
	/// Death fling: shows the fire effect and disables the box collider. Type 4 picks one of four
	/// sides, aiming x or z at ±50 with the other axis a random integer from -12 to 12 (the int
	/// Range upper bound is exclusive), plus a light upward push. Any other type faces the camera's
	/// resting point, aims at (45, -50.5) and launches far harder from zero velocity.
	/// </summary>
	void DoRandomJump(int roketType){
		SoundManager.instance.PlaySFX (3);

		transform.FindChild ("EfekApi").gameObject.SetActive(true);
		transform.GetComponent<BoxCollider> ().enabled = false;
		if (roketType == 4) {
			int random = Random.Range (0, 4);
			if (random == 0) {
				targetX = Random.Range(-12, 13);
				targetY = -50;
			} else if (random == 1) {
				targetX = Random.Range(-12, 13);
				targetY = 50;
			} else if (random == 2) {
				targetX = 50;
				targetY = Random.Range(-12, 13);
			} else if (random == 3) {
				targetX = -50;
				targetY = Random.Range(-12, 13);
			}
			transform.GetComponent<Rigidbody> ().AddForce (0f, 2500, 0f);
		} else {
			transform.LookAt (new Vector3 (45, 62, -45));

			targetX = 45;
			targetY = -50.5f;

			transform.GetComponent<Rigidbody> ().isKinematic = true;
			transform.GetComponent<Rigidbody> ().isKinematic = false;
			transform.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			transform.GetComponent<Rigidbody> ().AddForce (0f, 10000f, 0f);
		}
	}

	void OnEnable(){
		// Restores the normal speed, which DoDie raises to 100.
		speed = 30;
	}

	public void Reset(){
		transform.FindChild ("EfekApi").gameObject.SetActive(false);

		transform.GetComponent<Rigidbody> ().velocity = Vector3.zero;

		transform.GetComponent<BoxCollider> ().enabled = true;
		targetX = 0;
		targetY = 0;
		listInput.Clear ();
		gameOver = false;
		sudahJatuh = false;
		nKoin = 0;
		nPita = 0;
		totalJump = 0;
		totalNearMiss = 0;
		// Respawns at height 26; the character falls, and its first ground contact clears
		// neverTouch.
		transform.position = new Vector3 (0, 26, 0);
		transform.localEulerAngles = new Vector3 (0, 180, 0);
		gameObject.SetActive (true);
		cur_rot = 180;
		scoreDalemGame.text = "0";
		uangDalemGame.text = "" + PersonalManager.Instance.TotalKoin + "g";

		// Touch input stays ignored until the first landing.
		neverTouch = true;
	}

	void Update () {
		// Falling below y -10 ends the run. sudahJatuh makes callOnDie and its sound run once,
		// while gameOver keeps the body spinning every frame.
		if (transform.position.y < -10) {
			if (!sudahJatuh) {
				sudahJatuh = true;
				callOnDie ();
				SoundManager.instance.PlaySFX (3);
			}
			gameOver = true;
		}
		if (gameOver) {
			transform.Rotate(0, 0, 10);
		}
		// Only one queued move is taken per landing, because doJump sets state to 1 until the next
		// ground contact.
		if (listInput.Count > 0 && state == 0) {
			int input = listInput.Dequeue ();
			if (input == 0) {
				moveDown();
			} else if (input == 1) {
				moveUp();
			} else if (input == 2) {
				moveRight();
			} else if (input == 3) {
				moveLeft();
			}
		}
			
		// Steps toward the target by speed*deltaTime and clamps on overshoot. At speed 30 and 0.02
		// s frames that is 0.6 units per frame, so a 4-unit move takes about 7 frames.
		Vector3 calcPost = transform.position;
		if (targetX > calcPost.x) {
			cekTime += Time.deltaTime;
			calcPost.x += speed * Time.deltaTime;
			if (calcPost.x > targetX) {
				calcPost.x = targetX;
				cekTime = 0;
			}
		} else if(targetX < calcPost.x){
			calcPost.x -= speed * Time.deltaTime;
			if (calcPost.x < targetX) {
				calcPost.x = targetX;
			}
		}
		
		if (targetY > calcPost.z) {
			calcPost.z += speed * Time.deltaTime;
			if (calcPost.z > targetY) {
				calcPost.z = targetY;
			}
		} else if(targetY < calcPost.z){
			calcPost.z -= speed * Time.deltaTime;
			if (calcPost.z < targetY) {
				calcPost.z = targetY;
			}
		}
		transform.position = calcPost;
		particleManager.UpdatePosition (transform.localPosition);
		
		// The movement above runs even while paused or on autopilot; only touch handling is
		// skipped, including before the first landing.
		if (Time.timeScale == 0 || neverTouch || autopilot) {
			return;
		}

		touchManager.Update ();
		// Holding anywhere on screen plays the squashed pose; letting go while grounded restores
		// the normal pose.
		if(touchManager.isHold (0, 0, Screen.width, Screen.height)){
			doGepeng();
		} else if(state == 0){
			doNormal();
		}

		int input_pressed = touchManager.getDirIsoPressed();
		// A press only turns the character to preview the direction; the move itself is queued on
		// release below.
		if (state == 0) {
			if (input_pressed == 2) {
				transform.Rotate (0, 90 - cur_rot, 0);
				cur_rot = 90;
			} else if (input_pressed == 3) {
				transform.Rotate (0, 270 - cur_rot, 0);
				cur_rot = 270;
			} else if (input_pressed == 1) {
				transform.Rotate (0, 0 - cur_rot, 0);
				cur_rot = 0;
			} else if (input_pressed == 0) {
				transform.Rotate (0, 180 - cur_rot, 0);
				cur_rot = 180;
			}
		}

		int input_released = touchManager.getDirIsoReleased();
		if (input_released != -1) {
			listInput.Enqueue(input_released);
		}
	}

	/// <summary>
	/// Lets scripted play enqueue a direction code. It is ignored once MakePlayerToZero has turned
	/// autopilot off.
	/// </summary>
	public void ForceMovePlayer(int dir){
		if (autopilot) {
			listInput.Enqueue (dir);
		}
	}

	void doGepeng(){
		transform.parent.GetComponent<Animator>().SetBool("IsGepeng", true);
	}

	void doNormal(){
		transform.parent.GetComponent<Animator>().SetInteger("state", 0);
		transform.parent.GetComponent<Animator>().SetBool("IsGepeng", false);
	}

	/// <summary>
	/// Restarts the slow motion. If a slow motion is already running, timeScale is 0.5, so the
	/// scale saved by that run is passed on. That way the restore returns to the value before any
	/// slowdown rather than to 0.5.
	/// </summary>
	public void TryNearMiss(){
		if (sloMo != null) {
			StopCoroutine (sloMo);
		}

		float lastCur;
		if (Time.timeScale < 1) {
			lastCur = curTimeScale;
		} else {
			lastCur = Time.timeScale;
		}
		
		sloMo = StartCoroutine (SloMo (lastCur));
	}

	/// <summary>
	/// Shows both near-miss labels above the character and counts the near miss, unless the run is
	/// over. Screen pixels are divided by the canvas scaleFactor to get anchored units: at scale 2,
	/// a point at (400, 300) gives (200, 180).
	/// </summary>
	public void TryAddNearMiss(){
		StopCoroutine ("SloMo");
		if (!gameOver) {
			textNearMiss.SetActive(true);
			Vector3 posScreen = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
			RectTransform posTambah = textNearMiss.GetComponent<RectTransform>();
			Vector2 newAnchor = new Vector2(posScreen.x/textTambah.GetComponentInParent<Canvas>().scaleFactor, (posScreen.y+60)/textTambah.GetComponentInParent<Canvas>().scaleFactor);
			posTambah.anchoredPosition = newAnchor;
			
			StopCoroutine ("KeluarinTextNearMiss");
			StartCoroutine("KeluarinTextNearMiss");
			
			textTambahNearMiss.SetActive(true);
			posTambah = textTambahNearMiss.GetComponent<RectTransform>();
			posTambah.anchoredPosition = newAnchor;

			StopCoroutine ("KeluarinTextTambahNearMiss");
			StartCoroutine("KeluarinTextTambahNearMiss");
			totalNearMiss += 1;
		}
	}

	/// <summary>
	/// Same float-and-fade as KeluarinTextNearMiss, but it starts after a 0.3 s delay.
	/// </summary>
	IEnumerator KeluarinTextTambahNearMiss(){
		float delta = 120;
		RectTransform posTambah = textTambahNearMiss.GetComponent<RectTransform>();
		Vector2 screenPos = posTambah.anchoredPosition;
		Image img = textTambahNearMiss.GetComponent<Image> ();
		Color color = img.color;
		color.a = 0;
		img.color = color;

		float time = 0.15f;
		yield return new WaitForSeconds (0.3f);
		while (delta > 0) {
			delta -= 160 * Time.deltaTime;
			screenPos.y += 160 * Time.deltaTime;
			
			posTambah.anchoredPosition = screenPos;
			
			yield return null;
			time -= Time.deltaTime;
			if (time <= 0) {
				color.a = 1 * (0.6f + time) / 0.6f;
			} else {
				color.a = 1 * (0.15f - time) / 0.15f;
			}
			img.color = color;
		}
		textTambahNearMiss.gameObject.SetActive (false);
	}

	/// <summary>
	/// Floats the label up 160 units per second until 120 units are covered (0.75 s). time counts
	/// down from 0.15; while it is positive, alpha rises as (0.15 - time)/0.15, and afterwards it
	/// falls as (0.6 + time)/0.6. At 0.45 s, time is -0.3 and alpha is 0.5, and alpha reaches 0 as
	/// the rise ends.
	/// </summary>
	IEnumerator KeluarinTextNearMiss(){
		float delta = 120;
		RectTransform posTambah = textNearMiss.GetComponent<RectTransform>();
		Vector2 screenPos = posTambah.anchoredPosition;
		Image img = textNearMiss.GetComponent<Image> ();
		Color color = img.color;
		color.a = 0;
		img.color = color;

		float time = 0.15f;
		while (delta > 0) {
			delta -= 160 * Time.deltaTime;
			screenPos.y += 160 * Time.deltaTime;
			
			posTambah.anchoredPosition = screenPos;
			
			yield return null;
			time -= Time.deltaTime;
			if (time <= 0) {
				color.a = 1 * (0.6f + time) / 0.6f;
			} else {
				color.a = 1 * (0.15f - time) / 0.15f;
			}
			img.color = color;
		}

		textNearMiss.gameObject.SetActive (false);
	}

	/// <summary>
	/// The time scale to restore when the current slow motion ends; sloMo is its handle, so
	/// TryNearMiss can stop it.
	/// </summary>
	float curTimeScale;
	Coroutine sloMo;
	/// <summary>
	/// Halves the time scale and moves the camera closer. The 0.5 s wait is in scaled time, so
	/// about one real second passes before both are restored.
	/// </summary>
	IEnumerator SloMo(float curTimeScale){
		this.curTimeScale = curTimeScale;
		Time.timeScale = 0.5f;
		Camera.main.transform.localPosition = new Vector3 (38.12f, 52.91f , -38.01f);

		yield return new WaitForSeconds (0.5f);

		Time.timeScale = curTimeScale;
		Camera.main.transform.localPosition = new Vector3 (45, 62 , -45);
	}

	/// <summary>
	/// Launches upward at 30 and damages the tile last landed on, counting a drop when TryDoDamage
	/// returns true, then marks the character airborne. A jump scores only if the target is more
	/// than 0.5 from the position. At the grid edge the move method leaves the target unchanged, so
	/// that jump scores nothing.
	/// </summary>
	void doJump(){
		SoundManager.instance.PlaySFX (8);

		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 30, 0);

		if (tanahGempa != null) {
			bool doSfxDamage = tanahGempa.TryDoDamage ();
			if (doSfxDamage) {
				SoundManager.instance.PlaySFX (6);
				PersonalManager.Instance.NJatohinTanah++;
			}
		}

		state = 1;
		timeJump = 0;
		particleManager.PlayParticleLoncat ();

		if (Mathf.Abs (targetX - transform.position.x) > 0.5f || Mathf.Abs (targetY - transform.position.z) > 0.5f) {
			totalJump += 1;
		}

		transform.parent.GetComponent<Animator>().SetInteger("state", 1);
		// Score is coins×3 + jumps + near misses×5; for example, 2 coins, 10 jumps and 1 near miss
		// give 21.
		scoreDalemGame.text = "" + ((nKoin*3) + totalJump + (totalNearMiss * 5));
		uangDalemGame.text = "" + (PersonalManager.Instance.TotalKoin + nKoin + (totalNearMiss*5)) + "g";
	}

	void moveUp(){
		transform.Rotate (0, 0 - cur_rot, 0);
		cur_rot = 0;
		// The bound keeps targetY at most 8: from 0 it goes to 4, then 8, then stays there, though
		// the jump still happens.
		if (targetY < 8) {
			targetY += 4;
		}
		doJump ();
	}

	void moveLeft(){
		transform.Rotate (0, 270 - cur_rot, 0);
		cur_rot = 270;
		if (targetX > -8) {
			targetX -= 4;
		}
		doJump ();
	}

	void moveDown(){
		transform.Rotate (0, 180 - cur_rot, 0);
		cur_rot = 180;
		if (targetY > -8) {
			targetY -= 4;
		}
		doJump ();
	}

	void moveRight(){
		transform.Rotate (0, 90 - cur_rot, 0);
		cur_rot = 90;
		if (targetX < 8) {
			targetX += 4;
		}
		doJump ();
	}

	/// <summary>
	/// Waits three frames, which still pass at timeScale 0, then resumes normal time and restores
	/// the camera.
	/// </summary>
	IEnumerator ResetTimeScale(){
		yield return null;
		yield return null;
		yield return null;

		Time.timeScale = 1;
		Camera.main.transform.localPosition = new Vector3 (45, 62 , -45);
	}

	/// <summary>
	/// Adds this run's jumps, coins and near misses to the lifetime totals, then reports
	/// achievements and unlock flags from them.
	/// </summary>
	void callOnDie(){
		PersonalManager.Instance.NJump += totalJump;
		PersonalManager.Instance.NKoin += nKoin;
		PersonalManager.Instance.NNearMiss += totalNearMiss;

		if(totalNearMiss > 0)
			playService.UnlockNonIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_01");
		if (totalNearMiss > 3) {
			playService.UnlockNonIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_02");
		}

		playService.UnlockIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_03", totalNearMiss);
		playService.UnlockIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_04", totalJump);
		playService.UnlockIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_05", totalJump);
		playService.UnlockIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_06", totalJump);

		if (PersonalManager.Instance.CharUsed == 27 && !PersonalManager.Instance.IsSpesialChar && totalNearMiss >= 3)
			PersonalManager.Instance.doUnlockUga = true;
		if (nPita > 0){
			PersonalManager.Instance.doUnlockPrincessDino = true;
			playService.UnlockNonIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_07");
		}
	}

	/// <summary>
	/// Only the first death counts, since gameOver is checked here and set at the end. sebab 2 is
	/// the laser death; every other value is handled as a rocket hit.
	/// </summary>
	public void DoDie(int sebab){
		if (!gameOver) {
			SoundManager.instance.PlaySFX (15);
			if (sebab == 3 || sebab == 4) {
				PersonalManager.Instance.doUnlockCorn = true;
				playService.UnlockNonIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_08");
			}
			
			// Freezes time on impact. The restore coroutine runs on the camera's WorldGenerator
			// because the laser branch deactivates this object, and Unity stops coroutines on
			// inactive objects.
			Time.timeScale = 0;
			speed = 100;
			Camera.main.transform.localPosition = new Vector3 (38.12f, 52.91f , -38.01f);
			Camera.main.transform.GetComponent<WorldGenerator>().StartCoroutine(ResetTimeScale());
			Vector3 posMati = transform.position;
			posMati.y = 1;
			
			if (sebab == 2) {
				//Laser
				transform.gameObject.SetActive(false);
				partikelLaserKarakter.transform.position = posMati;
				partikelLaserKarakterGosong.transform.position = posMati;
				partikelLaserKarakter.Play();
				partikelLaserKarakterGosong.Play();
				
				ga.LogEvent("Character", "GameOver", "Laser", 1);
			} else {
				//Roket 4 Jenis, random Force
				PersonalManager.Instance.NKenaRoket += 1;
				if (PersonalManager.Instance.NKenaRoket >= 100) {
					playService.UnlockNonIncrementalAchievement ("YOUR_ACHIEVEMENT_ID_09");
				}
				
				// Picks the fling for DoRandomJump: 3 becomes 0 and takes the fixed launch, while
				// 1 becomes 4 and takes the random side. 0 and 4 pass through unchanged.
				if(sebab == 3){
					sebab = 0;
				} else if(sebab == 1){
					sebab = 4;
				}
				
				DoRandomJump(sebab);
				
				
				// Rewinding each system to time 0 makes it replay from the start at the death
				// point.
				for (int i = 0; i < partikelKarakterMati.Length; i++) {
					partikelKarakterMati[i].time = 0;
					partikelKarakterMati[i].transform.position = posMati;
					partikelKarakterMati[i].Play();
				}
				
				partikelRoketKarakter.transform.position = posMati;
				partikelRoketKarakter.Play();
				
				ga.LogEvent("Character", "GameOver", "Roket", 1);
			}

			ga.LogEvent("Character", "GameOver", "Score", nKoin);

			gameOver = true;
			
			textTambah.SetActive(false);
			textTambah2.SetActive(false);
			textTambahNearMiss.SetActive(false);
			textNearMiss.SetActive(false);
		}
	}

	/// <summary>
	/// tipe 0 adds one coin. tipe 2 adds two coins and shows the second label after 0.3 s. Any
	/// other tipe only increments nPita, with no score change. Restarting an animation by name cuts
	/// off a copy that is already running.
	/// </summary>
	public void AddPoint(int tipe, bool playEfek = true){
		if (playEfek) {
			if (tipe == 2) {
				partikelEfekKoin2.transform.position = transform.position;
				partikelEfekKoin2.Play ();
			} else {
				partikelEfekKoin.transform.position = transform.position;
				partikelEfekKoin.Play ();
			}
		}
		if (tipe == 0 || tipe == 2) {
			nKoin += 1;
			Vector3 posScreen = RectTransformUtility.WorldToScreenPoint (Camera.main, transform.position);
			RectTransform posTambah = textTambah.GetComponent<RectTransform> ();
			Vector2 newAnchor = new Vector2 (posScreen.x / textTambah.GetComponentInParent<Canvas> ().scaleFactor, (posScreen.y + 40) / textTambah.GetComponentInParent<Canvas> ().scaleFactor);
			posTambah.anchoredPosition = newAnchor;
			
			textTambah.SetActive (true);
			if (tipe == 2) {
				posTambah = textTambah2.GetComponent<RectTransform> ();
				posTambah.anchoredPosition = newAnchor;
				
				nKoin += 1;
				
				StopCoroutine ("AnimateTambah2");
				StartCoroutine ("AnimateTambah2");
			}
			
			StopCoroutine ("AnimateTambah");
			StartCoroutine ("AnimateTambah");
			
			scoreDalemGame.text = "" + ((nKoin*3) + totalJump + (totalNearMiss * 5));
			uangDalemGame.text = "" + (PersonalManager.Instance.TotalKoin + nKoin + (totalNearMiss*5)) + "g";
		} else {
			nPita += 1;
		}
	}

	/// <summary>
	/// Waits 0.3 s, then plays the sound and the float-and-fade of the second coin label.
	/// </summary>
	IEnumerator AnimateTambah2(){
		yield return new WaitForSeconds (0.3f);
		SoundManager.instance.PlaySFX (7);

		textTambah2.SetActive(true);
		float delta = 120;
		RectTransform posTambah = textTambah2.GetComponent<RectTransform>();
		Vector2 screenPos = posTambah.anchoredPosition;
		Image img = textTambah2.GetComponent<Image> ();
		Color color = img.color;
		color.a = 0;
		img.color = color;
		
		float time = 0.15f;
		while (delta > 0) {
			delta -= 160 * Time.deltaTime;
			screenPos.y += 160 * Time.deltaTime;
			
			posTambah.anchoredPosition = screenPos;
			
			yield return null;
			time -= Time.deltaTime;
			if (time <= 0) {
				color.a = 1 * (0.6f + time) / 0.6f;
			} else {
				color.a = 1 * (0.15f - time) / 0.15f;
			}
			img.color = color;
		}
		textTambah2.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Same float-and-fade as KeluarinTextNearMiss, with the coin sound at the start.
	/// </summary>
	IEnumerator AnimateTambah(){
		SoundManager.instance.PlaySFX (7);

		float delta = 120;
		RectTransform posTambah = textTambah.GetComponent<RectTransform>();
		Vector2 screenPos = posTambah.anchoredPosition;
		Image img = textTambah.GetComponent<Image> ();
		Color color = img.color;
		color.a = 0;
		img.color = color;
		
		float time = 0.15f;
		while (delta > 0) {
			delta -= 160 * Time.deltaTime;
			screenPos.y += 160 * Time.deltaTime;
			
			posTambah.anchoredPosition = screenPos;
			
			yield return null;

			time -= Time.deltaTime;
			if (time <= 0) {
				color.a = 1 * (0.6f + time) / 0.6f;
			} else {
				color.a = 1 * (0.15f - time) / 0.15f;
			}
			img.color = color;
		}
		textTambah.gameObject.SetActive (false);
	}

	/// <summary>
	/// Landing on a "Tanah" collider allows the next queued move and remembers the tile for
	/// doJump's damage. The first landing of a player-controlled run starts the background music
	/// and enables touch input.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		if (collision.collider.CompareTag ("Tanah")) {
			state = 0;

			if(neverTouch && !autopilot)
				SoundManager.instance.SetBGMAndPlay(1);
			neverTouch = false;

			tanahGempa = collision.gameObject.GetComponent<TileEngine> ();
		}
	}

	/// <summary>
	/// Hands control to the player: clears the counters and the queue, then queues single steps
	/// back toward the centre. Each queued jump will add 1 to totalJump, so that 1 is subtracted in
	/// advance. From targetY 4 and targetX -4, a down step and a right step leave totalJump at 0.
	/// </summary>
	public void MakePlayerToZero(){
		totalJump = 0;
		nKoin = 0;
		totalNearMiss = 0;
		scoreDalemGame.text = "" + 0;

		autopilot = false;
		listInput.Clear ();
		if (targetY > 0) {
			listInput.Enqueue(0);
			totalJump -= 1;
		}
		if (targetX < 0) {
			listInput.Enqueue (2);
			totalJump -= 1;
		}
	}
}
