using UnityEngine;

/// <summary>
/// Holds the particle of the character in use; it follows the player and puffs on each hop.
/// </summary>
public class KarakterParticleManager : MonoBehaviour {
	private ParticleSystem partikel;
	private Vector3 offset;

	public void load(string path, Vector3 offset){
		if (partikel != null) {
			Destroy(partikel.gameObject);
		}
		partikel = Instantiate(Resources.Load<ParticleSystem>(path));
		partikel.transform.parent = transform;
		this.offset = offset;
	}

	public void UpdatePosition(Vector3 pos){
		partikel.transform.position = pos + offset;
	}

	public void PlayParticleLoncat(){
		partikel.Play();
	}
}
