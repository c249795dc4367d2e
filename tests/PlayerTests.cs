/*
 * Plays the player through touches, swipes, point awards, near misses and deaths, then checks
 * position, squash, score and gold text, time scale, sounds, profile counts and the reports sent
 * to analytics and Play Games. Most tests start from Landed, after control has been handed over.
 * Gepeng reads the Animator flag that the tests treat as the squash. As the asserts show, a Swipe
 * of (200, -200) hops +4 on x, (-200, 200) hops -4 on x, (200, 200) hops +4 on z and (-200, -200)
 * hops -4 on z.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest {
	/// <summary>
	/// The screen point that the hand-made touches start from.
	/// </summary>
	static readonly Vector2 tengah = new Vector2(540, 960);

	static bool Gepeng(GameScene scene) {
		return scene.player.GetComponent<Animator>().GetBool("IsGepeng");
	}

	[Fact]
	public void SwipeSquashesTurnsAndHopsOneTileWithTheScore() {
		GameScene scene = Landed();
		scene.karakter.AddPoint(0, false);
		scene.karakter.TryAddNearMiss();
		GameScene.Touch(tengah, TouchPhase.Began);
		Assert.True(Gepeng(scene));
		GameScene.Touch(tengah + new Vector2(100, -100), TouchPhase.Moved);
		// Halfway through the swipe the body already faces positive x, before the hop itself
		// happens on release.
		Assert.Equal(1, scene.body.transform.forward.x, 3);
		GameScene.Touch(tengah + new Vector2(200, -200), TouchPhase.Ended);
		Input.touches = new Touch[0];
		Host.Frame(30);
		Assert.False(Gepeng(scene));
		Assert.Equal(4, Pos(scene).x, 3);
		Assert.Equal(0, Pos(scene).z, 3);
		// One unit is the player's standing height on the board; only whole units are compared.
		Assert.Equal(1, Pos(scene).y, 1);
		Assert.Equal("9", scene.score.text);   // 1 coin x 3 + 1 hop + 1 near miss x 5
		Assert.Equal("6g", scene.gold.text);
		Assert.Equal("sfx8", LastSound);
	}

	[Fact]
	public void TheBoardEdgeHoldsThePlayerInAndItsHopDoesNotCount() {
		GameScene scene = Landed();
		for (int i = 0; i < 3; i++) {
			GameScene.Swipe(-200, -200);
			Host.Frame(30);
		}
		// Of the three swipes toward negative z, the edge allows two, ending at -8, and the score
		// counts only those two hops.
		Assert.Equal(-8, Pos(scene).z, 3);
		Assert.Equal("2", scene.score.text);
	}

	[Fact]
	public void ATapGivesNoDirectionAndAHoldSquashesWithoutMoving() {
		GameScene scene = Landed();
		GameScene.Touch(tengah, TouchPhase.Began);
		GameScene.Touch(tengah, TouchPhase.Ended);
		Input.touches = new Touch[0];
		Host.Frame(30);
		GameScene.Touch(tengah, TouchPhase.Began);
		for (int i = 0; i < 20; i++) {
			// A drift of 5 pixels on each axis is too small to become a swipe, so the player stays
			// squashed and does not move.
			GameScene.Touch(tengah + new Vector2(5, 5), TouchPhase.Stationary);
		}
		Assert.True(Gepeng(scene));
		Assert.Equal(0, Pos(scene).x, 3);
		Assert.Equal(0, Pos(scene).z, 3);
		Assert.Equal("0", scene.score.text);
	}

	[Fact]
	public void AutopilotMovesUntilTheHandOverThenTouchDoes() {
		GameScene scene = new GameScene();
		Host.Frame(60);
		// Before the hand-over, the forced move carries the player to z 4 and the swipe is
		// ignored, so x stays 0.
		scene.karakter.ForceMovePlayer(1);
		GameScene.Swipe(200, -200);
		Host.Frame(30);
		Assert.Equal(4, Pos(scene).z, 3);
		Assert.Equal(0, Pos(scene).x, 3);
		// The hand-over brings the player back to 0 with a score of 0; after it, forced moves have
		// no effect and swipes move and score.
		scene.karakter.MakePlayerToZero();
		Host.Frame(30);
		Assert.Equal(0, Pos(scene).z, 3);
		Assert.Equal("0", scene.score.text);
		scene.karakter.ForceMovePlayer(1);
		Host.Frame(30);
		Assert.Equal(0, Pos(scene).z, 3);
		GameScene.Swipe(-200, 200);
		Host.Frame(30);
		Assert.Equal(-4, Pos(scene).x, 3);
		Assert.Equal("1", scene.score.text);
	}

	[Fact]
	public void CoinsCountAndShowTheirLabelsAndOtherTypesAreRibbons() {
		GameScene scene = Landed();
		scene.karakter.AddPoint(0);
		Assert.True(scene.karakter.textTambah.activeSelf);
		Assert.True(scene.karakter.partikelEfekKoin.isPlaying);
		scene.karakter.AddPoint(2);
		// Type 0 adds one coin and type 2 adds two, so there are 3 coins, shown as a score of 3 ×
		// 3 = 9 and as 3g.
		Assert.Equal(3, scene.karakter.nKoin);
		Assert.Equal("9", scene.score.text);
		Assert.Equal("3g", scene.gold.text);
		Host.Frame(20);
		Assert.True(scene.karakter.textTambah2.activeSelf);
		// Type 1 counts a ribbon and leaves the coin count alone.
		scene.karakter.AddPoint(1);
		Assert.Equal(3, scene.karakter.nKoin);
		Assert.Equal(1, scene.karakter.nPita);
	}

	[Fact]
	public void ANearMissSlowsTimeForHalfASecondAndCounts() {
		GameScene scene = Landed();
		scene.karakter.TryNearMiss();
		Assert.Equal(0.5f, Time.timeScale);
		// The scale must return to 1 between the 58th and the 62nd frame after the near miss.
		Host.Frame(58);
		Assert.Equal(0.5f, Time.timeScale);
		Host.Frame(4);
		Assert.Equal(1f, Time.timeScale);
		// TryAddNearMiss is the part that shows the label and counts; TryNearMiss only slows time.
		scene.karakter.TryAddNearMiss();
		Assert.True(scene.karakter.textNearMiss.activeSelf);
		Assert.Equal(1, scene.karakter.totalNearMiss);
	}

	[Fact]
	public void ANearMissWhileSlowedRestoresTheScaleFromBefore() {
		GameScene scene = Landed();
		scene.karakter.TryNearMiss();
		Host.Frame(10);
		// The second slow-down starts while the scale is already 0.5, and 130 frames later the
		// scale must be back to 1, not the 0.5 that was current when it began.
		scene.karakter.TryNearMiss();
		Host.Frame(130);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ARocketDeathStopsTimeLaunchesTheBodyAndTheFallSavesTheRun() {
		GameScene scene = Landed();
		GameScene.Swipe(200, 200);
		Host.Frame(30);
		scene.karakter.AddPoint(0, false);
		scene.karakter.AddPoint(1, false);
		scene.karakter.TryAddNearMiss();
		scene.karakter.DoDie(1);
		// The rocket count rises at the moment of death, before the fall ends the run.
		Assert.Equal(1, Profile.NKenaRoket);
		Assert.False(scene.body.GetComponent<BoxCollider>().enabled);
		Assert.True(scene.body.transform.Find("EfekApi").gameObject.activeSelf);
		Assert.Equal(50, scene.body.GetComponent<Rigidbody>().velocity.y, 3);
		// Time stops within 2 frames of death and resumes on the third.
		Host.Frame(2);
		Assert.Equal(0f, Time.timeScale);
		Host.Frame(1);
		Assert.Equal(1f, Time.timeScale);
		Host.Frame(120);
		// Once the body has fallen below y -10, the run's totals reach the profile: one hop, one
		// coin (a ribbon is not a coin) and one near miss.
		Assert.True(Pos(scene).y < -10);
		Assert.Equal(1, Profile.NJump);
		Assert.Equal(1, Profile.NKoin);
		Assert.Equal(1, Profile.NNearMiss);
		Assert.True(Profile.doUnlockPrincessDino);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_01 100", PlayGamesPlatform.Instance.sent);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_04 +1", PlayGamesPlatform.Instance.sent);
		Assert.Contains("Character GameOver Roket 1", scene.karakter.ga.sent);
	}

	[Fact]
	public void TheLaserHidesThePlayer() {
		GameScene scene = Landed();
		scene.karakter.DoDie(2);
		Assert.False(scene.body.activeSelf);
		Assert.True(scene.karakter.partikelLaserKarakter.isPlaying);
		Assert.Equal(0, Profile.NKenaRoket);
	}

	[Fact]
	public void Causes3And4FlagTheCornUnlock() {
		foreach (int sebab in new[] { 3, 4 }) {
			// Each cause gets a new scene and has the flag cleared first, so each one must set the
			// flag on its own.
			Host.Clear();
			Profile.doUnlockCorn = false;
			GameScene scene = Landed();
			scene.karakter.DoDie(sebab);
			Assert.True(Profile.doUnlockCorn);
			// 3 is the fixed launch, 4 the random fling.
			Assert.Equal(sebab == 3 ? 200 : 50, scene.body.GetComponent<Rigidbody>().velocity.y, 3);
		}
	}

	[Fact]
	public void Character27WithThreeNearMissesFlagsTheUgaUnlock() {
		Profile.SetToUnlock(27);
		Profile.CharUsed = 27;
		GameScene scene = Landed();
		for (int i = 0; i < 3; i++) {
			scene.karakter.TryAddNearMiss();
		}
		// The Uga flag is expected only after the fall has ended the run, hence the 120 frames.
		scene.karakter.DoDie(1);
		Host.Frame(120);
		Assert.True(Profile.doUnlockUga);
	}

	[Fact]
	public void ANewRunStartsAtTheSpawnPointClearedAndPlaysMusicOnLanding() {
		GameScene scene = Landed();
		GameScene.Swipe(200, 200);
		Host.Frame(30);
		scene.karakter.AddPoint(0, false);
		scene.karakter.DoDie(1);
		Host.Frame(120);
		scene.karakter.Reset();
		// Reset puts the body back at the spawn height of 26 with score, gold, coins and hops
		// cleared; it lands within 60 frames, and the game over clears and the music starts.
		Assert.Equal(26, Pos(scene).y, 3);
		Assert.Equal(0, Pos(scene).x, 3);
		Assert.Equal("0", scene.score.text);
		Assert.Equal("0g", scene.gold.text);
		Assert.Equal(0, scene.karakter.nKoin + scene.karakter.totalJump);
		Host.Frame(60);
		Assert.False(scene.karakter.gameOver);
		Assert.Equal("bgm1", LastSound);
	}

	[Fact]
	public void TheChosenCharactersModelAndParticleReplaceTheDefault() {
		Profile.SetToUnlock(14);
		Profile.CharUsed = 14;
		GameScene scene = Landed();
		Host.Frame(30);
		// The chosen model takes the body's second child, after the fire effect.
		Assert.Equal(new[] { "EfekApi", "default" }, new[] { 0, 1 }.Select(i => scene.body.transform.GetChild(i).name));
		Assert.Contains("Character ChangeChar agent moo 1", scene.karakter.ga.sent);
		Transform partikel = scene.particleManager.transform.GetChild(0);
		Assert.Equal("LoncatSapi", partikel.name);
		// The character's particle follows the player, 1 unit above it and along its hop to z 4.
		Assert.Equal(Pos(scene).y + 1, partikel.position.y, 3);
		GameScene.Swipe(200, 200);
		Host.Frame(30);
		Assert.Equal(4, partikel.position.z, 3);
		Assert.True(partikel.GetComponent<ParticleSystem>().isPlaying);
	}
}
