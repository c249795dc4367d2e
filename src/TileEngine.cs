using UnityEngine;
using System.Collections;

/// <summary>
/// Ground tile ("Tanah"). A special rocket's hit damages it; the player hopping off a damaged tile
/// makes it drop away.
/// </summary>
public class TileEngine : MonoBehaviour {
	private bool rusak;

	public void DoDamage(bool rusak){
		this.rusak = rusak;
	}

	public bool TryDoDamage(){
		if (!rusak) {
			return false;
		}
		rusak = false;
		StartCoroutine(Jatuh());
		return true;
	}

	IEnumerator Jatuh(){
		while (transform.position.y > -10) {
			Vector3 pos = transform.position;
			pos.y -= 20 * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
