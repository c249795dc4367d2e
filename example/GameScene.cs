using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game scene: creates its objects and sets their inspector fields, each
/// object inactive until its fields are set.
/// </summary>
public class GameScene {
	public GameObject kamera, player, body;
	public EngineKarakter karakter;
	public KarakterParticleManager particleManager;
	public Text score, gold;
	public TileEngine[,] tanah = new TileEngine[5, 5];

	/// <summary>An object that stays inactive until SetActive(true), or a child of parent.</summary>
	public static GameObject Make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
		} else {
			go.transform.parent = parent;
		}
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	public static AudioClip[] Clips(string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			clips[i] = new AudioClip { name = name + i };
		}
		return clips;
	}

	public GameScene() {
		kamera = Make("Main Camera");
		kamera.tag = "MainCamera";
		kamera.AddComponent<Camera>();
		kamera.AddComponent<WorldGenerator>();
		kamera.transform.localPosition = new Vector3(45, 62, -45);
		kamera.transform.LookAt(Vector3.zero);
		kamera.SetActive(true);

		GameObject manager = Make("GameManager");
		manager.AddComponent<GameManager>();
		SoundManager sound = manager.AddComponent<SoundManager>();
		sound.sfx = Clips("sfx", 21);
		sound.bgm = Clips("bgm", 2);
		manager.SetActive(true);

		for (int x = 0; x < 5; x++) {
			for (int z = 0; z < 5; z++) {
				tanah[x, z] = Add<TileEngine>("Tanah");
				tanah[x, z].gameObject.tag = "Tanah";
				tanah[x, z].gameObject.AddComponent<BoxCollider>();
				tanah[x, z].transform.localPosition = new Vector3(x * 4 - 8, 0, z * 4 - 8);
				tanah[x, z].transform.localScale = new Vector3(3.8f, 1, 3.8f);
				tanah[x, z].gameObject.SetActive(true);
			}
		}

		player = Make("Player");
		player.AddComponent<Animator>();
		body = Make("Body", player.transform);
		body.tag = "Player";
		body.AddComponent<Rigidbody>();
		body.AddComponent<BoxCollider>();
		body.transform.localPosition = new Vector3(0, 26, 0);
		body.transform.localEulerAngles = new Vector3(0, 180, 0);
		Add<MeshRenderer>("default", body.transform);
		Make("EfekApi", body.transform).SetActive(false);
		particleManager = Add<KarakterParticleManager>("ParticleManager", player.transform);

		karakter = body.AddComponent<EngineKarakter>();
		karakter.playService = manager.AddComponent<PlayServiceData>();
		karakter.ga = manager.AddComponent<GoogleAnalyticsV3>();
		karakter.particleManager = particleManager;
		GameObject partikel = Make("Particles");
		karakter.partikelRoketKarakter = Add<ParticleSystem>("PartikelRoket", partikel.transform);
		karakter.partikelLaserKarakter = Add<ParticleSystem>("PartikelLaser", partikel.transform);
		karakter.partikelLaserKarakterGosong = Add<ParticleSystem>("PartikelGosong", partikel.transform);
		karakter.partikelEfekKoin = Add<ParticleSystem>("EfekKoin", partikel.transform);
		karakter.partikelEfekKoin2 = Add<ParticleSystem>("EfekKoin2", partikel.transform);
		karakter.partikelKarakterMati = new ParticleSystem[] { Add<ParticleSystem>("Mati1", partikel.transform), Add<ParticleSystem>("Mati2", partikel.transform) };
		partikel.SetActive(true);

		Canvas canvas = Add<Canvas>("Canvas");
		score = Add<Text>("Score", canvas.transform);
		gold = Add<Text>("Gold", canvas.transform);
		karakter.scoreDalemGame = score;
		karakter.uangDalemGame = gold;
		karakter.textTambah = Label("TextTambah", canvas);
		karakter.textTambah2 = Label("TextTambah2", canvas);
		karakter.textNearMiss = Label("TextNearMiss", canvas);
		karakter.textTambahNearMiss = Label("TextTambahNearMiss", canvas);
		canvas.gameObject.SetActive(true);

		player.SetActive(true);
	}

	static GameObject Label(string name, Canvas canvas) {
		GameObject label = Make(name, canvas.transform);
		label.AddComponent<RectTransform>();
		label.AddComponent<Image>();
		label.SetActive(false);
		return label;
	}

	/// <summary>
	/// A touch that begins at the middle of the screen, drags by (dx, dy) pixels and ends, a frame
	/// each.
	/// </summary>
	public static void Swipe(float dx, float dy) {
		Vector2 awal = new Vector2(Screen.width / 2, Screen.height / 2);
		Vector2 geser = new Vector2(dx, dy);
		Touch(awal, TouchPhase.Began);
		Touch(awal + geser * 0.5f, TouchPhase.Moved);
		Touch(awal + geser, TouchPhase.Ended);
		Input.touches = new Touch[0];
	}

	public static void Touch(Vector2 position, TouchPhase phase) {
		Input.touches = new Touch[] { new Touch { position = position, phase = phase } };
		Host.Frame();
	}
}
