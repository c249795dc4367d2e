using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;

	public AudioClip[] sfx;
	public AudioClip[] bgm;

	private AudioSource sfxSource;
	private AudioSource bgmSource;

	void Awake () {
		instance = this;
		sfxSource = gameObject.AddComponent<AudioSource>();
		bgmSource = gameObject.AddComponent<AudioSource>();
	}

	public bool IsBGMOn {
		get { return PersonalManager.Instance.BGMOn; }
	}

	public bool IsSFXOn {
		get { return PersonalManager.Instance.SFXOn; }
	}

	public void PlaySFX(int i){
		if (IsSFXOn) {
			sfxSource.PlayOneShot(sfx[i]);
		}
	}

	/// <summary>
	/// The music is set even while it is off, so that turning it on can play it.
	/// </summary>
	public void SetBGMAndPlay(int i){
		bgmSource.clip = bgm[i];
		bgmSource.loop = true;
		if (IsBGMOn) {
			bgmSource.Play();
		}
	}
}
