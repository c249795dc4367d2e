using System;
using UnityEngine;

/// <summary>
/// Saved as XML under a root named "Personal", so renaming public fields breaks reading existing
/// save files.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("Personal")]
public class PersonalData {
	/// <summary>
	/// * all time high score
	/// </summary>
	public long allTimeScore;

    public int lastDraw;
    public int countSame;

	/// <summary>
	/// * whether the game is already paid or not
	/// </summary>
	public bool removeAds;

	/// <summary>
	/// * jumlah koin yang sudah dikumpulkan
	/// </summary>
	public int totalKoin;

	/// <summary>
	/// * status unlock karakter base
	/// </summary>
	public bool [] charUnlocked;
	
	/// <summary>
	/// * status unlock karakter spesial
	/// </summary>
	public bool [] charSpesialUnlocked;

    /// <summary>
    /// * Menandai charater mana uang sudah pernah dipake, buat keperluan yang belum dipake
    /// </summary>
    public bool[] CharUsedNormal, CharUsedSpecial;
	
	// id dari character yang sedang dipakai
	public int lastCharUsed;

	// is current selected char is special?
	public bool isSpesialChar;

	/// <summary>
	/// * waktu terakhir close aplikasi
	/// </summary>
	public long lastTime;

	/// <summary>
	/// sisa waktu trust unlock yang harus dilakukan
	/// </summary>
	public int highScore, timeToDo;
	
	/// <summary>
	/// * waktu terakhir close aplikasi
	/// </summary>
	public long lastTimePlay;

	public int nNearMiss;
	public int nJump;
	public int nJatohinTanah;
	public int nKoin;
	public int nKenaRoket;
    
    public bool doUnlockPrincessDino;
    public bool doUnlockUga;
    public bool doUnlockCorn;
    
	public int nPlay;

	// does user has played before?
	public bool hasPassed;

	public bool sfxon, bgmon;

	public string lang;

	public bool HasLogedInGPS;

	public PersonalData() {
		this.removeAds = false;
		this.allTimeScore = 0;
		this.HasLogedInGPS = false;
		this.totalKoin = 0;
		// Thirty-five normal slots, matching the ids 0 to 34 in the character table; only slot 0
		// starts unlocked and marked as used.
		this.charUnlocked = new bool[35];
        CharUsedNormal = new bool[35];
        this.CharUsedNormal[0] = true;
		this.charUnlocked[0] = true;
		// Ten special slots, matching the special character table.
		this.charSpesialUnlocked = new bool[10];
        CharUsedSpecial = new bool[10];
        // Ticks are 100 ns units from DateTime.Now, which is local time.
        this.lastTime = DateTime.Now.Ticks;
		this.timeToDo = 0;
		this.highScore = 0;
		this.lastTimePlay = DateTime.Now.Ticks;
		this.lastCharUsed = 0;
		this.isSpesialChar = false;
		this.nJatohinTanah = 0;
		this.nKoin = 0;
		this.nKenaRoket = 0;
		this.nJump = 0;
		this.doUnlockUga = false;
		this.doUnlockPrincessDino = false;
		this.doUnlockCorn = false;
		this.nPlay = 0;
		this.hasPassed = false;
		this.sfxon = true;
		this.bgmon = true;
		this.lastDraw = 0;
		this.countSame = 0;
		this.nNearMiss = 0;

		// lang
        try{
			AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			var currentCountry = obj_Locale.Call<string>("getLanguage");
			lang = currentCountry;
        }catch(Exception){
          	lang = "en";
        }
	}
	
    /// <summary>
    /// Starts from the defaults and then copies the loaded values, so fields that are missing from
    /// an older save keep their default values.
    /// </summary>
    public PersonalData(PersonalData d) : this() {
        this.allTimeScore = d.allTimeScore;
        this.removeAds = d.removeAds;
        this.totalKoin = d.totalKoin;
        // Arrays are always resized to 35 and 10. A loaded array longer than that throws
        // IndexOutOfRange, and LoadData does not catch this.
        this.charUnlocked = new bool[35];
        for (int i = 0; i < d.charUnlocked.Length; ++i) {
            this.charUnlocked[i] = d.charUnlocked[i];
        }
        this.charSpesialUnlocked = new bool[10];
        for (int i = 0; i < d.charSpesialUnlocked.Length; ++i) {
            this.charSpesialUnlocked[i] = d.charSpesialUnlocked[i];
        }

        this.CharUsedNormal = new bool[35];
        for (int i = 0; i < d.CharUsedNormal.Length; ++i) {
            this.CharUsedNormal[i] = d.CharUsedNormal[i];
        }
        this.CharUsedSpecial = new bool[10];
        for (int i = 0; i < d.CharUsedSpecial.Length; ++i) {
            this.CharUsedSpecial[i] = d.CharUsedSpecial[i];
        }
        
        this.nJatohinTanah = d.nJatohinTanah;
        this.nJump = d.nJump;
        this.nKenaRoket = d.nKenaRoket;
        this.nKoin = d.nKoin;
        this.doUnlockUga = d.doUnlockUga;
        this.doUnlockPrincessDino = d.doUnlockPrincessDino;
        this.doUnlockCorn = d.doUnlockCorn;
        
        this.lastTime = d.lastTime;
        this.timeToDo = d.timeToDo;
        this.highScore = d.highScore;
        this.lastTimePlay = d.lastTimePlay;
        this.lastCharUsed = d.lastCharUsed;
        this.isSpesialChar = d.isSpesialChar;
        this.nPlay = d.nPlay;
        this.hasPassed = d.hasPassed;
        this.sfxon = d.sfxon;
        this.bgmon = d.bgmon;
        // lang is copied as loaded, so a null here replaces the device language picked by the
        // default constructor.
        this.lang = d.lang;
        this.lastDraw = d.lastDraw;
        this.countSame = d.countSame;
        this.nNearMiss = d.nNearMiss;
        this.HasLogedInGPS = d.HasLogedInGPS;
    }
}
