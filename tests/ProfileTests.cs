/*
 * Checks the profile: a round trip through the save file, recovery from a broken or older file,
 * the order of special unlocks, the high score, the used flags, the absence penalty and the
 * character tables. Each test starts from GameTest's fresh profile and uses Reload to read back
 * what SaveData or a hand-written file left on disk.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

public class ProfileTests : GameTest {
	[Fact]
	public void ASavedProfileLoadsWithTheSameValues() {
		Profile.TotalKoin = 7;
		Profile.NJump = 12;
		Profile.Lang = "id";
		Profile.doUnlockCorn = true;
		Profile.SetToUnlock(5);
		Profile.SetToUnlock(3, true);
		Profile.TimeToDo = 4;
		Profile.SaveData();
		PersonalManager loaded = Reload();
		Assert.Equal(7, loaded.TotalKoin);
		Assert.Equal(12, loaded.NJump);
		Assert.Equal("id", loaded.Lang);
		Assert.True(loaded.doUnlockCorn);
		Assert.True(loaded.IsUnlocked(5, false));
		Assert.True(loaded.IsUnlocked(3, true));
		Assert.False(loaded.IsUnlocked(6, false));
		Assert.Equal(4, loaded.TimeToDo);
	}

	[Fact]
	public void AMissingOrBrokenFileGivesAFreshProfileAndWritesIt() {
		// The base constructor's Reload had no file to read and wrote a fresh one.
		Assert.True(File.Exists(SaveFile));
		Profile.TotalKoin = 7;
		File.WriteAllText(SaveFile, "not a save");
		PersonalManager loaded = Reload();
		Assert.Equal(0, loaded.TotalKoin);
		Assert.True(loaded.IsUnlocked(0, false));
		// This throws, failing the test, unless the rewritten file is Base64 text.
		Convert.FromBase64String(File.ReadAllText(SaveFile));
	}

	[Fact]
	public void AnOlderSaveWithShorterArraysKeepsTheDefaultsForTheRest() {
		PersonalData old = new PersonalData();
		old.charUnlocked = new bool[] { true, false, true };
		old.CharUsedNormal = new bool[] { true };
		old.charSpesialUnlocked = new bool[] { false, true };
		old.CharUsedSpecial = new bool[0];
		using (MemoryStream xml = new MemoryStream()) {
			// This writes the save format as the test builds it: PersonalData as XML, then Base64.
			new XmlSerializer(typeof(PersonalData)).Serialize(xml, old);
			File.WriteAllText(SaveFile, Convert.ToBase64String(xml.ToArray()));
		}
		PersonalManager loaded = Reload();
		Assert.True(loaded.IsUnlocked(2, false));
		Assert.True(loaded.IsUnlocked(1, true));
		Assert.False(loaded.IsUnlocked(34, false));
		Assert.False(loaded.IsUnlocked(9, true));
		// Normal 0 and 2 and special 1 are unlocked, which makes 3.
		Assert.Equal(3, loaded.GetTotalChar);
	}

	[Fact]
	public void TryUnlockSpecialGivesTheFirstMetConditionStillLocked() {
		// The result is the first special, in the profile's order, whose condition holds and which
		// is still locked; the asserts put 0 before 1, 1 before 3, 3 before 5, and 5 before 8.
		Assert.Equal(-1, Profile.TryUnlockSpecial());
		Profile.doUnlockCorn = true;
		Assert.Equal(8, Profile.TryUnlockSpecial());
		Profile.NKenaRoket = 100;
		Assert.Equal(5, Profile.TryUnlockSpecial());
		Profile.NJump = 7500;
		Profile.NKoin = 5000;
		Assert.Equal(0, Profile.TryUnlockSpecial());
		Profile.SetToUnlock(0, true);
		Assert.Equal(1, Profile.TryUnlockSpecial());
		Profile.SetToUnlock(1, true);
		Assert.Equal(3, Profile.TryUnlockSpecial());
	}

	[Fact]
	public void HighScoreOnlyRises() {
		Profile.HighScore = 10;
		Profile.HighScore = 5;
		Assert.Equal(10, Profile.HighScore);
	}

	[Fact]
	public void CharUsedMarksTheUsedFlagOfTheTableInUse() {
		Profile.SetToUnlock(3, true);
		Assert.True(Profile.AdaYangBelumDipake);
		Profile.IsSpesialChar = true;
		Profile.CharUsed = 3;
		Assert.False(Profile.AdaYangBelumDipake);
		Assert.Equal("agent bunny", Profile.CharUsedName);
		Assert.Equal("Character/forest/agent bunny", Profile.ConstructPath(3, true));
		// Unlocking normal 3 makes the check true again, because the used flag set above belongs
		// only to the special table.
		Profile.SetToUnlock(3);
		Assert.True(Profile.AdaYangBelumDipake);
	}

	[Fact]
	public void AnAbsenceSetsHowManyWaitLevelsTheRewardDrops() {
		foreach ((int jam, int minus) in new[] { (50, -11), (30, -4), (13, -2), (11, 0) }) {
			Profile.LastTimePlay = DateTime.Now.AddHours(-jam).Ticks;
			// The profile is saved so that Reload works out the penalty from the stored time;
			// absences of 50, 30, 13 and 11 hours give -11, -4, -2 and 0.
			Profile.SaveData();
			Assert.Equal(minus, Reload().getMinusToDo);
		}
	}

	[Fact]
	public void TheTablesCount43CharactersAndTheFiveTakosUnlockTogether() {
		Assert.Equal(43, Profile.TotalChar);
		for (int i = 28; i <= 31; i++) {
			Profile.SetToUnlock(i);
		}
		Assert.False(Profile.AllTakoUnlocked);
		// Characters 28 to 32 are the five takos; four of them are not enough.
		Profile.SetToUnlock(32);
		Assert.True(Profile.AllTakoUnlocked);
	}
}
