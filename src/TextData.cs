using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI texts from Resources/TextData: a header line of language codes, then one key a line with a
/// text for each language, separated by tabs.
/// </summary>
public class TextData {
	private static TextData instance;

	private Dictionary<string, Dictionary<string, string>> teks = new Dictionary<string, Dictionary<string, string>>();

	public static TextData getInstance(){
		if (instance == null) {
			instance = new TextData();
		}
		return instance;
	}

	private TextData(){
		string[] baris = Resources.Load<TextAsset>("TextData").text.Replace("\r", "").Split('\n');
		string[] bahasa = baris[0].Split('\t');
		for (int i = 1; i < bahasa.Length; i++) {
			teks[bahasa[i]] = new Dictionary<string, string>();
		}
		for (int i = 1; i < baris.Length; i++) {
			string[] kolom = baris[i].Split('\t');
			for (int j = 1; j < kolom.Length && j < bahasa.Length; j++) {
				if (kolom[j] != "") {
					teks[bahasa[j]][kolom[0]] = kolom[j];
				}
			}
		}
	}

	/// <summary>
	/// The text of key in the profile's language, English where that language has none.
	/// </summary>
	public string getUIName(string key){
		string lang = PersonalManager.Instance.Lang;
		if (lang != null && teks.ContainsKey(lang) && teks[lang].ContainsKey(key)) {
			return teks[lang][key];
		}
		return teks["en"][key];
	}
}
