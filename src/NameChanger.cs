using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the "Selector" trigger of the disguise page: shows the name of the character in it and, when
/// that one is unlocked, makes it the character in use.
/// </summary>
public class NameChanger : MonoBehaviour {
	public Text textNama;
	public EngineKarakter karakter;

	public void ChangeName(string name, int id, bool spesial){
		textNama.text = name;
		if (PersonalManager.Instance.IsUnlocked(id, spesial)) {
			// IsSpesialChar first: CharUsed marks the used flag of that table.
			PersonalManager.Instance.IsSpesialChar = spesial;
			PersonalManager.Instance.CharUsed = id;
			PersonalManager.Instance.SaveData();
			karakter.loadNewChar(id, spesial);
		}
	}
}
