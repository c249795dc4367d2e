/*
 * Tests the disguise page by driving it with touch drags, frames and setPosition calls, then
 * checking its row position, the greying of locked entries, the count texts, the unlock banner,
 * sounds and reports. Page() wires a camera, a canvas with count texts, a banner and a pop-up onto
 * a fresh game scene. Drag feeds one Began, Moved and Ended touch at a single height, and X reads
 * the row's local x as the scroll position. Going by the asserts, each slot is 2 units wide, so
 * slot 5 sits at x -10 and the last of 43 slots, 42, at -84. The last test builds its own row and
 * a trigger selector to check naming and wearing.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisguiseTests : GameTest {
	Text collected, total, banner;
	/// <summary>
	/// A fresh instance, so Assert.Same can prove the page put this very shader on the character
	/// materials rather than an equal one.
	/// </summary>
	Shader grayscale = new Shader();

	/// <summary>The page 20 units in front of its own camera, after its first frame.</summary>
	DisguisePage Page() {
		GameScene scene = new GameScene();
		Host.Frame(60);
		GameObject cam = GameScene.Make("SecondCam");
		cam.transform.localPosition = new Vector3(0, 50, -20);
		GameObject ui = GameScene.Make("UI");
		DisguisePage page = GameScene.Add<DisguisePage>("DisguisePage");
		page.transform.localPosition = new Vector3(0, 50, 0);
		page.secondCam = cam.AddComponent<Camera>();
		page.canvas = ui.AddComponent<Canvas>();
		page.amountCollected = collected = GameScene.Add<Text>("Collected", ui.transform);
		page.totalChar = total = GameScene.Add<Text>("Total", ui.transform);
		page.displayNew = GameScene.Make("New", ui.transform);
		banner = GameScene.Add<Text>("Text", GameScene.Make("Box", page.displayNew.transform).transform);
		page.popUpBoxChar = GameScene.Make("PopUp", ui.transform);
		page.popUpBoxChar.SetActive(false);
		page.grayscale = grayscale;
		page.playService = scene.karakter.playService;
		// These objects are activated only after every field is wired, so whatever runs on
		// activation finds all its references set.
		cam.SetActive(true);
		ui.SetActive(true);
		page.gameObject.SetActive(true);
		Host.Frame();
		return page;
	}

	static void Drag(float y, float dari, float ke, float lepas) {
		GameScene.Touch(new Vector2(dari, y), TouchPhase.Began);
		GameScene.Touch(new Vector2(ke, y), TouchPhase.Moved);
		GameScene.Touch(new Vector2(lepas, y), TouchPhase.Ended);
		// Empties the touch list so later frames do not read the Ended touch again.
		Input.touches = new Touch[0];
	}

	static float X(DisguisePage page) {
		return page.transform.localPosition.x;
	}

	[Fact]
	public void ThePageRowsEveryCharacterGreysTheLockedAndScrollsToOne() {
		DisguisePage page = Page();
		Assert.Equal("lucky cat", page.transform.GetChild(42).name);
		Material dodge = page.transform.GetChild(0).GetComponent<Renderer>().material;
		Assert.Same(grayscale, dodge.shader);
		// The first character is unlocked in a fresh profile, so its effect amount is 0, while the
		// locked second one gets 1; the counts read 1 of 43.
		Assert.Equal(0, dodge.GetFloat("_EffectAmount"));
		Assert.Equal(1, page.transform.GetChild(1).GetComponent<Renderer>().material.GetFloat("_EffectAmount"));
		Assert.Equal("1", collected.text);
		Assert.Equal("43", total.text);
		// A 200-pixel drag to the left moves the row about 2.4 units, and releasing without
		// further motion lets it settle on the nearest slot, -2, which is slot 1.
		Drag(400, 540, 340, 340);
		Assert.Equal(-2.4f, X(page), 1);
		Host.Frame(60);
		Assert.Equal(-2, X(page), 2);
	}

	[Fact]
	public void DraggingStopsOneUnitPastEitherEndAndTheRowEasesBack() {
		DisguisePage page = Page();
		// A 500-pixel drag right stops at x 1, one unit before slot 0; a drag of 8540 pixels left
		// stops at -85, one unit past the last slot at -84.
		Drag(400, 540, 1040, 1040);
		Assert.Equal(1, X(page));
		Host.Frame(60);
		Assert.Equal(0, X(page), 2);
		Drag(400, 540, -8000, -8000);
		Assert.Equal(-85, X(page));
		Host.Frame(60);
		Assert.Equal(-84, X(page), 2);
	}

	[Fact]
	public void AFlingEndsAtTheEndOfTheRow() {
		DisguisePage page = Page();
		// The Ended touch lands 340 pixels beyond the last Moved one, a fast final step that
		// throws the row far enough to rest on the last slot after 90 frames.
		Drag(400, 540, 440, 100);
		Host.Frame(90);
		Assert.Equal(-84, X(page), 2);
	}

	[Fact]
	public void AFlingSlowsTheSameEitherWay() {
		DisguisePage page = Page();
		// Slot 21 is the middle of the 43, so a fling either way has 21 slots of room before it
		// reaches an end.
		page.setPosition(21, false, false);
		// The two drags mirror each other, 40 pixels and then a 120-pixel release step, first left
		// and then right, so the distances covered over 3 frames must match.
		Drag(400, 540, 500, 380);
		float lepas = X(page);
		Host.Frame(3);
		float kiri = lepas - X(page);
		page.setPosition(21, false, false);
		Drag(400, 540, 580, 700);
		lepas = X(page);
		Host.Frame(3);
		Assert.Equal(kiri, X(page) - lepas, 3);
	}

	[Fact]
	public void ATouchOutsideTheBandDoesNotScroll() {
		DisguisePage page = Page();
		// This is the same kind of drag used elsewhere, but at height 100 instead of 400, so the
		// row must stay at 0.
		Drag(100, 540, 140, 140);
		Assert.Equal(0, X(page));
	}

	[Fact]
	public void SetPositionUnlocksShowsTheBannerAndCountsRepeats() {
		DisguisePage page = Page();
		page.setPosition(5);
		// Slot 5 times -2 units gives x -10.
		Assert.Equal(-10, X(page));
		Assert.True(Profile.IsUnlocked(5, false));
		Assert.True(page.displayNew.activeSelf);
		Assert.Equal("New disguise!", banner.text);
		Assert.Equal("sfx20", LastSound);
		// A second call on the already unlocked character hides the banner and counts one repeat;
		// the call with both flags false neither shows the banner nor counts.
		page.setPosition(5);
		Assert.False(page.displayNew.activeSelf);
		Assert.Equal(1, Profile.CountSame);
		page.setPosition(5, false, false);
		Assert.Equal(1, Profile.CountSame);
		// As the assert shows, position 35 with the special flag unlocks special index 2 in the
		// profile.
		page.setPosition(35, true);
		Assert.True(Profile.IsUnlocked(2, true));
		Assert.Equal("New special disguise!", banner.text);
	}

	[Fact]
	public void UnlockingTheLastTakoReportsTheAchievement() {
		DisguisePage page = Page();
		for (int i = 28; i <= 31; i++) {
			page.setPosition(i);
		}
		Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID 100", PlayGamesPlatform.Instance.sent);
		// Characters 28 to 32 are the five takos that ProfileTests checks, so only the fifth
		// unlock sends the report.
		page.setPosition(32);
		Assert.Contains("YOUR_ACHIEVEMENT_ID 100", PlayGamesPlatform.Instance.sent);
	}

	static CharSelector Karakter(Transform row, int id, string name, float x) {
		CharSelector c = GameScene.Add<CharSelector>(name, row);
		c.gameObject.AddComponent<MeshRenderer>();
		c.gameObject.AddComponent<BoxCollider>();
		c.id = id;
		c.name = name;
		c.transform.localPosition = new Vector3(x, 0, 0);
		c.refresh();
		return c;
	}

	[Fact]
	public void TheSelectorNamesTheCharacterInItAndTheUnlockedOneIsWorn() {
		Profile.SetToUnlock(2);
		GameScene scene = new GameScene();
		Host.Frame(60);
		GameObject row = GameScene.Make("Row");
		row.transform.localPosition = new Vector3(0, 60, 0);
		CharSelector locked = Karakter(row.transform, 3, "agent fly", 0);
		CharSelector open = Karakter(row.transform, 2, "agent pug", 10);
		NameChanger selector = GameScene.Add<NameChanger>("Selector");
		selector.gameObject.tag = "Selector";
		selector.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		selector.transform.localPosition = new Vector3(0, 63, -4);
		selector.transform.localScale = new Vector3(1, 10, 20);
		selector.textNama = GameScene.Add<Text>("Nama");
		selector.karakter = scene.karakter;
		row.SetActive(true);
		selector.gameObject.SetActive(true);
		// The selector trigger starts at x 0 over the locked character: it names that character,
		// but the wear choice stays 0 and the character is not tilted.
		Host.Frame(30);
		Assert.Equal("agent fly", selector.textNama.text);
		Assert.Equal(0, Profile.CharUsed);
		Assert.Equal(0, locked.transform.localRotation.z);
		selector.transform.localPosition = new Vector3(10, 63, -4);
		Host.Frame(60);
		Assert.Equal("agent pug", selector.textNama.text);
		Assert.Equal(0, locked.transform.localPosition.y, 1);
		Assert.Equal(6, open.transform.localPosition.y, 1);
		Assert.NotEqual(0, open.transform.localRotation.z);
		// Reloading reads the save file, so this proves the choice of character 2 was written to
		// disk and not just held in memory.
		Assert.Equal(2, Reload().CharUsed);
		Assert.Contains("Character ChangeChar agent pug 1", scene.karakter.ga.sent);
		Assert.Equal("LoncatPug", scene.particleManager.transform.GetChild(0).name);
	}
}
