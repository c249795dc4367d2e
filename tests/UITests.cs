/*
 * Builds small UI objects in GameScene, enables them and checks how they behave. Sound toggles and
 * translated labels read Profile when enabled, SoundManager reports a sound only while the
 * matching Profile switch is on, BlinkingButton swaps its sprite over time, UINotifAnimator slides
 * in and then deactivates, and AutoShut closes its panel. Because the handlers read settings when
 * they are enabled, tests change Profile first and then toggle SetActive.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : GameTest {
	[Fact]
	public void TheSoundToggleFollowsTheSoundState() {
		Sound();
		Profile.BGMOn = false;
		DisableHandler bgm = Toggle("BGM");
		Assert.True(bgm.transform.Find("Disabled").gameObject.activeSelf);
		Assert.Equal("Music off", bgm.transform.Find("Text").GetComponent<Text>().text);
		Profile.BGMOn = true;
		// Turning the handler off and on makes it read BGMOn again, so the Disabled child and the
		// text follow the new value.
		bgm.gameObject.SetActive(false);
		bgm.gameObject.SetActive(true);
		Assert.False(bgm.transform.Find("Disabled").gameObject.activeSelf);
		Assert.Equal("Music on", bgm.transform.Find("Text").GetComponent<Text>().text);
		Profile.SFXOn = false;
		Assert.Equal("Sound effects off", Toggle("SFX").transform.Find("Text").GetComponent<Text>().text);
	}

	/// <summary>
	/// Builds a DisableHandler of the given tipe with the Disabled and Text children it looks up by
	/// name, then enables it so it shows the current state at once.
	/// </summary>
	static DisableHandler Toggle(string tipe) {
		DisableHandler handler = GameScene.Add<DisableHandler>(tipe);
		handler.tipe = tipe;
		GameScene.Make("Disabled", handler.transform);
		GameScene.Add<Text>("Text", handler.transform);
		handler.gameObject.SetActive(true);
		return handler;
	}

	[Fact]
	public void ALabelShowsItsKeyInTheProfilesLanguageOrEnglish() {
		Translator label = GameScene.Add<Translator>("Label");
		label.gameObject.AddComponent<Text>();
		label.key = "settings01";
		// A language with no entry, fr, and a null Lang both fall back to the English text for
		// settings01.
		foreach ((string lang, string teks) in new[] { ("id", "Musik nyala"), ("fr", "Music on"), (null, "Music on") }) {
			Profile.Lang = lang;
			label.gameObject.SetActive(true);
			Assert.Equal(teks, label.GetComponent<Text>().text);
			label.gameObject.SetActive(false);
		}
	}

	[Fact]
	public void SoundPlaysOnlyWhileItIsOn() {
		SoundManager sound = Sound();
		sound.PlaySFX(3);
		Assert.Equal("sfx3", LastSound);
		Profile.SFXOn = false;
		sound.PlaySFX(4);
		// Still sfx3: with SFXOn false, PlaySFX(4) reports nothing.
		Assert.Equal("sfx3", LastSound);
		sound.SetBGMAndPlay(1);
		Assert.Equal("bgm1", LastSound);
		Profile.BGMOn = false;
		sound.SetBGMAndPlay(0);
		Assert.Equal("bgm1", LastSound);
	}

	[Fact]
	public void TheButtonBlinksEvery300MsUntilDisabled() {
		Sprite blink = new Sprite();
		BlinkingButton button = GameScene.Add<BlinkingButton>("Button");
		button.BlinkImage = blink;
		button.gameObject.AddComponent<Button>();
		Image image = button.gameObject.AddComponent<Image>();
		button.gameObject.SetActive(true);
		Assert.Same(blink, image.overrideSprite);
		// Each 20-frame step covers one blink switch, so overrideSprite alternates between the
		// blink sprite and null.
		Host.Frame(20);
		Assert.Null(image.overrideSprite);
		Host.Frame(20);
		Assert.Same(blink, image.overrideSprite);
		// Once the button is disabled it stops blinking and keeps the sprite it had.
		button.gameObject.SetActive(false);
		Host.Frame(20);
		Assert.Same(blink, image.overrideSprite);
	}

	[Fact]
	public void TheNotificationSlidesInPastItsRestAndOutAgain() {
		GameObject canvas = GameScene.Make("Canvas");
		canvas.AddComponent<Canvas>();
		UINotifAnimator notif = GameScene.Add<UINotifAnimator>("Notif", canvas.transform);
		RectTransform rect = notif.gameObject.AddComponent<RectTransform>();
		canvas.SetActive(true);
		// setY places the notification at x -500 with the given y, and the slide-in begins.
		notif.setY(100);
		Assert.Equal(-500, rect.anchoredPosition.x);
		Assert.Equal(100, rect.anchoredPosition.y);
		// The x goes from -500 to -240 after 18 frames, then to 20, past its resting x of 0, and
		// settles at 0 after 21 more frames.
		Host.Frame(18);
		Assert.Equal(-240, rect.anchoredPosition.x, 0);
		Host.Frame(18);
		Assert.Equal(20, rect.anchoredPosition.x, 0);
		Host.Frame(21);
		Assert.Equal(0, rect.anchoredPosition.x);
		notif.GoOut();
		// Sliding out takes more than 25 frames and no more than 35 before the object deactivates
		// itself.
		Host.Frame(25);
		Assert.True(notif.gameObject.activeSelf);
		Host.Frame(10);
		Assert.False(notif.gameObject.activeSelf);
	}

	[Fact]
	public void ShutClosesThePanel() {
		AutoShut panel = GameScene.Add<AutoShut>("Panel");
		panel.gameObject.SetActive(true);
		panel.Shut();
		Assert.False(panel.gameObject.activeSelf);
	}
}
