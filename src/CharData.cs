using UnityEngine;

/// <summary>
/// Satu baris tabel karakter PersonalManager.
/// </summary>
public class CharData {
	public int id;
	public string name;
	public int theme;
	public string particleName;
	// Where the character's particle sits relative to the player.
	public Vector3 offset;

	public CharData(int id, string name, int theme, string particleName, float x, float y, float z) {
		this.id = id;
		this.name = name;
		this.theme = theme;
		this.particleName = particleName;
		this.offset = new Vector3(x, y, z);
	}
}
