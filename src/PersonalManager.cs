/*
 * Holds one shared copy of the player's saved progress and the fixed character tables, and answers
 * game queries from them. The static instance is built when the type is initialized. It fills the
 * normal and special CharData tables, loads the save file or creates and saves defaults when the
 * file is missing or unreadable, then derives getMinusToDo from the hours since the last play.
 * Properties change only the in-memory PersonalData, and changes reach disk when SaveData is
 * called. Character lookups take an array index plus a flag that picks the normal or special
 * table.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Mengelola data personal user
/// </summary>
internal sealed class PersonalManager {
    /// <summary>
    /// It is created during type initialization, so the constructor's file read is done before
    /// Instance first returns.
    /// </summary>
    private static PersonalManager instance = new PersonalManager();

    /// <summary>
    /// This is the live save state. The properties below read or write it directly, and SaveData
    /// writes it out whole.
    /// </summary>
    private PersonalData data;
    private readonly string filePath;

    public CharData [] charDataNormal;
    public CharData [] charDataSpecial;
    public int getMinusToDo;
    
    private PersonalManager() {
		// The file sits under Unity's persistent data folder, so it outlasts the session.
		this.filePath = System.IO.Path.Combine(Application.persistentDataPath, "agentdodge.own");

		// Table position is the index used by IsUnlocked, CharUsed and the path methods. After
		// position 27 the position runs two behind the first constructor argument, so position 28
		// holds the entry built with 30. The saved flag arrays have 35 slots, while this table has
		// 33 entries.
		charDataNormal = new CharData [] {
            /* 0*/  new CharData(00, "agent dodge" , 0, "LoncatDefault", 0f, 1f, 0f),
            /* 1*/  new CharData(01, "agent miss"  , 0, "LoncatCewe"   , 0f, 1f, 0f),
            /* 2*/  new CharData(02, "agent pug"   , 0, "LoncatPug"    , 0f, 1f, 0f),
            /* 3*/  new CharData(03, "agent fly"   , 0, "EkorLalat"    , 0f, 0f, 0f),
            /* 4*/  new CharData(04, "agent martians" , 0, "EkorMars"    , 0f, 0f, 0f),
            /* 5*/  new CharData(05, "astronaut"   , 0, "LoncatAstronot"    , 0f, 2f, 0f),
            /* 6*/  new CharData(06, "profesor"    , 0, "LoncatDefault", 0f, 1f, 0f),
            /* 7*/  new CharData(07, "prisoner"    , 0, "LoncatPrisoner", 0f, 1f, 0f),
            /* 8*/  new CharData(08, "janitor"     , 0, "LoncatJanitor" , 0f, 0f, 0f),
            /* 9*/  new CharData(09, "engineer"    , 0, "LoncatDefault", 0f, 1f, 0f),
            /*10*/  new CharData(10, "salaryman"   , 0, "LoncatSalary" , 0f, 1f, 0f),
            /*11*/  new CharData(11, "gentleman"   , 0, "LoncatGentlemen" , 0f, 1f, 0f),
            /*12*/  new CharData(12, "lady"        , 0, "LoncatLady"    , 0f, 0f, 0f),
            /*13*/  new CharData(13, "agent pox"   , 1, "LoncatAyam"  , 0f, 2.44f, 0f),
            /*14*/  new CharData(14, "agent moo"   , 1, "LoncatSapi"  , 0f, 1, 0f),
            /*15*/  new CharData(15, "agent horse" , 1, "LoncatKuda"  , 0f, 1, 0f),
            /*16*/  new CharData(16, "agent baa"   , 1, "LoncatBaa"   , 0f, 2.44f, 0f),
            /*17*/  new CharData(17, "agent panda" , 1, "LoncatPanda" , 0f, 3f, 0f),
            /*18*/  new CharData(18, "donald"      , 1, "LoncatFarmer", 0f, 0f, 0f),
            /*19*/  new CharData(19, "zombie"      , 2, "LoncatZombie", 0f, 1f, 0f),
            /*20*/  new CharData(20, "pumpkin"     , 2, "LoncatPumpkin", 0f, 1f, 0f),
            /*21*/  new CharData(21, "vampire"     , 2, "LoncatVampire", 0f, 1f, 0f),
            /*22*/  new CharData(22, "frankeinstein", 2, "EkorFrankeinstein", 0f, 0f, 0f),
            /*23*/  new CharData(23, "pocong"      , 2, "EkorPocong", 0f, 0f, 0f),
            /*24*/  new CharData(24, "agent rex"   , 3, "LoncatRex", 0f , 1f, 0f),
            /*25*/  new CharData(25, "agent tri"   , 3, "LoncatTri", 0f , 1f, 0f),
            /*26*/  new CharData(26, "agent stego" , 3, "LoncatStego", 0f , 1f, 0f),
            /*27*/  new CharData(27, "cowboy dino" , 3, "LoncatRex" , 0f , 1f, 0f),
            /*30*/  new CharData(30, "tako"    , 6, "LoncatTako" , 0f , 1f, 0f),
            /*31*/  new CharData(31, "pinat"   , 7, "LoncatPinat", 0f , 1f, 0f),
            /*32*/  new CharData(32, "tarra"   , 8, "LoncatTarra", 0f , 1f, 0f),
            /*33*/  new CharData(33, "towa"    , 9, "LoncatTowa"  , 0f , 1f, 0f),
            /*34*/  new CharData(34, "jasteen" , 10, "LoncatJasteen", 0f , 1f, 0f)
        };

        // It has ten entries, which matches the ten special flag slots, so every index here has a
        // flag.
        charDataSpecial = new CharData [10] {
            /* 0*/  new CharData(0, "robot" , 0, "LoncatRobot", 0f , 1, 0f),
            /* 1*/  new CharData(1, "agent pogo" , 0, "EkorPogo", 0f, 1f, 0f),
            /* 2*/  new CharData(2, "rocket man" , 0, "EkorRoket", 0f , -1f, 0f),
            /* 3*/  new CharData(3, "agent bunny", 1, "EkorKelinci", 0f, 0f, 0f),
            /* 4*/  new CharData(4, "agent roo" , 1, "EkorKangguru", 0f , 1f, 0f),
            /* 5*/  new CharData(5, "mummy" , 2, "EkorMummy", 0f , 0f, 0f),
            /* 6*/  new CharData(6, "princess dino", 3, "LoncatPrincessDino", 0f , 0f, 0f),
            /* 7*/  new CharData(7, "agent uga" , 3, "LoncatUga", 0f , 1f, 0f),
            /* 8*/  new CharData(8, "agent corn" , 4, "EkorUnicorn", 0f , 0f, 0f),      
            /* 9*/  new CharData(9, "lucky cat" , 5, "LoncatKucing", 0f , 1f, 0f)
        };

        // This must run before the hours check, which reads LastTimePlay from the loaded data.
        LoadData();
        // Both values are DateTime ticks, so their difference builds a TimeSpan directly. For
        // example, 30 hours since the last play falls in the 24-hour band and gives -4.
        double hours = new TimeSpan(DateTime.Now.Ticks - this.LastTimePlay).TotalHours;
        // The bands are checked from the largest down, so each gap matches only its highest
        // threshold. Under 12 hours gives 0.
        if (hours >= 48) {
            getMinusToDo = -11;
        } else if (hours >= 24) {
            getMinusToDo = -4;
        } else if (hours >= 12) {
            getMinusToDo = -2;
        } else {
            getMinusToDo = 0;
        }
	}
    
    public bool RemoveAds { 
        get { return data.removeAds; }
        set { data.removeAds = value; }
    }
    
    public long AllTimeScore { 
        get { return data.allTimeScore; } 
        set { data.allTimeScore = value; }
    }

    /// <summary>
    /// Checks the unlock flags of the five characters tagged 30 to 34, at indices 28 to 32.
    /// </summary>
    public bool AllTakoUnlocked {
        get {
            // The flags are and-ed together, so one locked index among 28 to 32 makes the result
            // false.
            bool res = true;
            for (int i = 28; i <= 32; ++i) {
                res = res && IsUnlocked(i, false);
            }
            return res;
        }
    }

    public int LastDraw {
        get { return data.lastDraw; }
        set { data.lastDraw = value; }
    }

    public int CountSame {
        get { return data.countSame; }
        set { data.countSame = value; }
    }

    public int NPlay {
        get { return data.nPlay; }
        set { data.nPlay = value; }
    }

    public bool HasPassed {
        get { return data.hasPassed; }
        set { data.hasPassed = value; }
    }

    public bool IsSpesialChar {
        get { return data.isSpesialChar; }
        set { data.isSpesialChar = value; }
    }

    public int NKenaRoket {
        get { return data.nKenaRoket; }
        set { data.nKenaRoket = value; }
    }

    public bool doUnlockPrincessDino
    {
		get { return data.doUnlockPrincessDino; }
		set { data.doUnlockPrincessDino = value; }
    }
    public bool doUnlockUga
    {
		get { return data.doUnlockUga; }
		set { data.doUnlockUga = value; }
    }
	public bool doUnlockCorn
	{
		get { return data.doUnlockCorn; }
		set { data.doUnlockCorn = value; }
	}

    public bool HasLoggedInGPS { 
        get { return data.HasLogedInGPS; }
        set { data.HasLogedInGPS = value; }
    }
    
    public int NNearMiss { 
        get { return data.nNearMiss; } 
        set { data.nNearMiss = value; }
    }
    
    /// <summary>
    /// Checks the conditions in a fixed order and returns the first special index that qualifies
    /// and is still locked, or -1 if none does. It only reports and changes no flag, so a repeat
    /// call returns the same index until SetToUnlock marks it. Index 9 has no condition here and is
    /// never returned. For example, with 6000 jumps and index 1 still locked, it returns 1 even
    /// though 3 also qualifies.
    /// </summary>
    public int TryUnlockSpecial() {
        int res = -1;
        /**
        * 0 robot = 5000 koin
        * 1 pogo = 1000 jump
        * 2 roket = 250 jatoh
        * 3 Bunny = 5000 jump
        * 4 Roo = 7500 jump
        * 5 Mummy = 100 roket
        * 6 princess, 7 uga, 8 corn = flag unlock
        */
        if (NKoin >= 5000 && !data.charSpesialUnlocked[0])
        {
            res = 0;
        }
        else if (NJump >= 1000 && !data.charSpesialUnlocked[1])
        {
            res = 1;
        }
        else if (NJatohinTanah >= 250 && !data.charSpesialUnlocked[2])
        {
            res = 2;
        }
        else if (NJump >= 5000 && !data.charSpesialUnlocked[3]) 
        {
            res = 3;
        }
        else if (NJump >= 7500 && !data.charSpesialUnlocked[4])
        {
            res = 4;
        }
        else if (NKenaRoket >= 100 && !data.charSpesialUnlocked[5])
        {
            res = 5;
        }
        else if (doUnlockPrincessDino == true && !data.charSpesialUnlocked[6])
        {
            res = 6;
        }
        else if (doUnlockUga == true && !data.charSpesialUnlocked[7])
        {
            res = 7;
        }
        else if (doUnlockCorn == true && !data.charSpesialUnlocked[8])
        {
            res = 8;
        }
        return res;
    }
    
    public string CharUsedName { 
        get {
            // CharUsed is read as an index into the table that IsSpesialChar picks, so the two
            // must describe the same selection.
            if (IsSpesialChar)
            {
                return charDataSpecial[CharUsed].name;
            }
            else
            {
                return charDataNormal[CharUsed].name;
            }
        } 
    }

    public bool AdaYangBelumDipake {
        get {
            // Returns true on the first unlocked slot whose used flag is still false, scanning the
            // normal slots first and then the special ones. It returns false only when every
            // unlocked character has been used.
            for (int i = 0; i < data.CharUsedNormal.Length; ++i) {
                if (IsUnlocked(i, false) && !data.CharUsedNormal[i]) {
                    return true;
                }
            }
            for (int i = 0; i < data.CharUsedSpecial.Length; ++i) {
                if (IsUnlocked(i, true) && !data.CharUsedSpecial[i]) {
                    return true;
                }
            }
            return false;
        }
    }
	
	public static PersonalManager Instance {
		get { 
			return instance; 
		}
	}

    /// <summary>
    /// waktu untuk melakuan trust unlock karakter
    /// </summary>
    public int TimeToDo {
        get { return data.timeToDo; }
        set { data.timeToDo = value; }
    }
    
    /// <summary>
    /// * tanggal terakhir user melakukan gameplay
    /// </summary>
    public long LastTimePlay { 
        get { return data.lastTimePlay; }
        set { data.lastTimePlay = value; }
    }

    /// <summary>
    /// * waktu close app terakhir
    /// </summary>
    public long LastTime { 
        get { return data.lastTime; }
        set { data.lastTime = value; }
    }
    
    /// <summary>
    /// * jumlah koin yang sudah dikumpulkan
    /// </summary>
    public int TotalKoin { 
        get { return data.totalKoin; } 
        set { data.totalKoin = value; }
    }

    /// <summary>
    /// * setter high score
    /// </summary>
    public int HighScore {
        get { return data.highScore; }
        set { 
            // The value only ever rises. After 120, setting 90 leaves 120, so any final score can
            // be assigned without comparing first.
            if (value > data.highScore) {
                data.highScore = value;
            }
        }
    }
    
    /// <summary>
    /// * determine whether character is already unlocked or not
    /// * @param id  : character id
    /// * @param spesial : if special character, true
    /// </summary>
    public bool IsUnlocked(int id, bool spesial) {
        // id is an array position, not the CharData number. A position outside 0 to 34 or 0 to 9
        // throws IndexOutOfRangeException.
        if (spesial) {
            return data.charSpesialUnlocked[id];
        } else {
            return data.charUnlocked[id];
        }
    }

    public int GetThemeId {
        get {
            if (IsSpesialChar)
            {
                return charDataSpecial[CharUsed].theme;
            }
            else
            {
                return charDataNormal[CharUsed].theme;
            }

        }
    }

    /// <summary>
    /// * Unlock the specified character
    /// * @param id : character id
    /// * @param spesial : spesial character = true
    /// * @return true karakter belum di unlock
    /// *         false jika karakter sudah di unlock
    /// </summary>
    public bool SetToUnlock(int id, bool spesial = false)
    {
        if (spesial)
        {
            
            // Setting an already unlocked flag again leaves it true, so a repeat call only changes
            // the return value.
            bool oldValue = data.charSpesialUnlocked[id];
            Debug.Log("NAON SIH! " + oldValue);
            data.charSpesialUnlocked[id] = true;
            return oldValue == false;
        }
        else
        {
            bool oldValue = data.charUnlocked[id];
            data.charUnlocked[id] = true;
            return oldValue == false;
        }
    }

    /// <summary>
    /// * Getter & setter untuk character yang diplih / dipake
    /// </summary>
    public int CharUsed {
        get { return data.lastCharUsed; } 
        // IsSpesialChar must be set before this setter, because it decides which used-flag array
        // gets marked. That marking is what AdaYangBelumDipake checks.
        set {
            if (IsSpesialChar) {
                data.CharUsedSpecial[value] = true;
            } else {
                data.CharUsedNormal[value] = true;
            }
            data.lastCharUsed = value;
        }
    }

    /// <summary>
    /// * jumlah character yang sudah diunlock
    /// </summary>
    public int GetTotalChar { 
        get {
            
            // Counts every set flag in both saved arrays, 35 normal and 10 special slots.
            int total = 0;
            for(int i =0; i < data.charUnlocked.Length; ++i)
            {
                if (data.charUnlocked[i] == true)
                    ++total;
            }
            for(int i =0; i < data.charSpesialUnlocked.Length; ++i)
            {
                if (data.charSpesialUnlocked[i] == true)
                    ++total;
            }
            return total;
        }
    }

    /// <summary>
    /// * total character available (unlock atau per-unlock)
    /// </summary>
    public int TotalChar {
        get {
            // Counts table entries, 33 normal plus 10 special, for 43.
            return charDataNormal.Length + charDataSpecial.Length;
        }
    }

	/// <summary>
	/// * jumlah coin yang user dapat dari kondisi unlock
	/// </summary>
	public int NKoin {
		get { return data.nKoin; }
		set { data.nKoin = value; }
	}

    /// <summary>
    /// * number of jump
    /// </summary>
    public int NJump {
        get { return data.nJump; }
        set { data.nJump = value; }
    }

    /// <summary>
    /// * number of falling to ground tile
    /// </summary>
    public int NJatohinTanah {
        get { return data.nJatohinTanah; }
        set { data.nJatohinTanah = value; }
    }
    
    /// <summary>
    /// * SFX On/off
    /// </summary>
    public bool SFXOn {
        get { return data.sfxon; } 
        set { data.sfxon = value; } 
    }
    
    /// <summary>
    /// * BGM On/off
    /// </summary>
    public bool BGMOn {
        get { return data.bgmon; } 
        set { data.bgmon = value; } 
    }

    /// <summary>
    /// lang code getter & setter
    /// </summary>
    public string Lang {
        get { return this.data.lang; } 
        set { this.data.lang = value; } 
    }

	public string GetTheme (int id, bool spesial) {
		int themeId = 0;
		if (!spesial) {
			themeId = charDataNormal [id].theme;
		} else {
			themeId = charDataSpecial [id].theme;
		}
		// Maps theme numbers 0 to 10 to resource folder names. Any other number falls back to
		// normal.
		if (themeId == 0) {
			return "normal";
		} else if (themeId == 1) {
			return "forest";
		} else if (themeId == 2) {
			return "ghost";
		} else if (themeId == 3) {
			return "ancient";
		} else if (themeId == 4) {
            return "unicorn";
        } else if (themeId == 5) {
            return "kucing";
        } else if (themeId == 6) {
            return "tako";
        } else if (themeId == 7) {
            return "pinat";
        } else if (themeId == 8) {
            return "tarra";
        } else if (themeId == 9) {
            return "towa";
        } else if (themeId == 10) {
            return "jasteen";
        }
        return "normal";
	}

	public string ConstructPath(int id, bool spesial) {
		// The result is Character/, then the theme folder, then the entry's name. For example, an
		// entry with theme 1 named agent pox gives Character/forest/agent pox.
		string path = "Character/" + GetTheme (id, spesial) + "/" ;
		
		if (spesial) {
            return path + charDataSpecial [id].name;
		} else {
            return path + charDataNormal [id].name;
		}
	}

    /// <summary>
    /// Uses the current selection, so IsSpesialChar and CharUsed must already describe it.
    /// </summary>
    public string ConstructParticlePathCurUser() {
        string path = "Character/Particle/";
		
		if (IsSpesialChar) {
			return path + charDataSpecial [CharUsed].particleName;
		} else {
			return path + charDataNormal [CharUsed].particleName;
		}
    }

    public Vector3 ParticleOffsetCurUser { get { 
        if (IsSpesialChar) {
			return charDataSpecial [CharUsed].offset;
		} else {
			return charDataNormal [CharUsed].offset;
		}
    } }

    private void LoadData() {
        PersonalData d;
        // A read, Base64 or XML failure counts the same as no save. A damaged file is then
        // replaced by fresh defaults and startup still completes.
        try{
            d = Load();
        }catch(Exception){
            d = null;
        }
        if (d == null) {
            this.data = new PersonalData();
            // New defaults are written at once, so the next launch finds a file.
            SaveData();
        } else {
            // Copying through PersonalData(d) rebuilds the flag arrays at 35 and 10 slots. A save
            // with shorter arrays gets false in the added slots.
            this.data = new PersonalData(d);
        }
    }

    private static byte[] GetBytes(string str) {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public void SaveData()
    {
        // Serializes the whole PersonalData to XML in memory, Base64-encodes it and writes the
        // text out. File.Create truncates any existing file, so each save fully replaces the last
        // one.
        using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
        {
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(PersonalData));
            s.Serialize(memStream, this.data);
            string serializedInput = System.Convert.ToBase64String(memStream.ToArray());
            
            using (StreamWriter sw = new StreamWriter(File.Create(filePath)))
            {
                sw.Write(serializedInput);
            }
        }
	}

    private PersonalData Load() { 
        // A missing file returns null, which LoadData treats as a first run.
        if (!File.Exists(filePath)) {
            return null;
        }
        using (StreamReader sr = new StreamReader(File.OpenRead(filePath)))
        {
            // This reverses SaveData's steps: Base64 text back to bytes, then the bytes back into
            // PersonalData through XML.
            string s = sr.ReadToEnd();
            byte[] serializedInput = System.Convert.FromBase64String(s);
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream(serializedInput))
            {
                System.Xml.Serialization.XmlSerializer s2 = new System.Xml.Serialization.XmlSerializer(typeof(PersonalData));
                return (PersonalData)s2.Deserialize(memStream);
            }
            
        }
    }
}
