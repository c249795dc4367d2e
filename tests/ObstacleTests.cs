/*
 * Launches rockets, special rockets and a laser on a landed game scene and frames each through its
 * drop, warning, firing and exit. The tests check height, trails, colliders, sounds, the player's
 * death or survival, tile drops and profile counts. Roket builds an obstacle with a trigger
 * collider, a model and four inactive trails, then calls DoStart with a position and Euler angles,
 * as the spawner would. Every obstacle's OnEnd bumps berakhir, so the tests count how many
 * obstacles have ended.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests : GameTest {
	/// <summary>
	/// xUnit makes a new instance for each test, so this count starts at 0 every time.
	/// </summary>
	int berakhir;

	/// <summary>A rocket with its trails and model, launched by DoStart as the spawner would.</summary>
	T Roket<T>(Vector3 pos, Vector3 rotation) where T : ObstacleEngine, new() {
		T roket = GameScene.Add<T>("Roket");
		roket.tipe = 1;
		roket.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		GameScene.Add<MeshRenderer>("default", roket.transform);
		for (int i = 1; i < 5; i++) {
			// The trails start inactive so that Trail can tell when the rocket lights them.
			GameScene.Add<ParticleSystem>("trailRoket" + i, roket.transform).gameObject.SetActive(false);
		}
		roket.OnEnd = o => berakhir++;
		roket.DoStart(pos, rotation);
		return roket;
	}

	static bool Trail(ObstacleEngine roket) {
		return roket.transform.Find("trailRoket1").gameObject.activeSelf;
	}

	[Fact]
	public void ARocketDropsBobsLightsItsTrailsThenFliesAndKillsThePlayer() {
		GameScene scene = Landed();
		RoketEngine roket = Roket<RoketEngine>(new Vector3(12, 20, 0), new Vector3(0, 270, 0));
		Assert.Equal("sfx9", LastSound);
		// By frame 19 the drop from y 20 has ended at the hover height of 1.8, and up to frame 40
		// the rocket only bobs between 1.8 and 2.3.
		Host.Frame(19);
		Assert.Equal(1.8f, roket.transform.position.y, 3);
		Host.Frame(21);
		Assert.InRange(roket.transform.position.y, 1.8f, 2.3f);
		Assert.False(Trail(roket));
		Host.Frame(20);
		Assert.True(Trail(roket));
		// The trails are burning, but the collider stays off until the flight begins, so the
		// rocket cannot hit anything yet.
		Assert.False(roket.GetComponent<BoxCollider>().enabled);
		Host.Frame(55);
		Assert.True(roket.GetComponent<BoxCollider>().enabled);
		// A rotation of 270 about y faces the rocket toward negative x, so after flying from x 12
		// it lies between the player at x 0 and its start.
		Assert.InRange(roket.transform.position.x, 2, 11.9f);
		Assert.NotEqual(0, roket.transform.localRotation.z);
		Host.Frame(60);
		Assert.True(scene.karakter.gameOver);
		Assert.Equal(1, Profile.NKenaRoket);
		Assert.False(roket.gameObject.activeSelf);
		Assert.Equal(1, berakhir);
	}

	[Fact]
	public void ALaserDestroysARocketAndOneOffScreenHandsItselfBack() {
		GameScene scene = Landed();
		// The rockets fly on lanes z 8 and z -8, both off the player's lane at z 0; the laser sits
		// on the z 8 lane, 6 units ahead of that rocket along its path.
		RoketEngine kena = Roket<RoketEngine>(new Vector3(20, 1.8f, 8), new Vector3(0, 270, 0));
		RoketEngine lepas = Roket<RoketEngine>(new Vector3(-4, 1.8f, -8), new Vector3(0, 270, 0));
		kena.MakeFinish();
		lepas.MakeFinish();
		GameObject laser = GameScene.Make("Laser");
		laser.tag = "Laser";
		laser.AddComponent<BoxCollider>().isTrigger = true;
		laser.transform.localPosition = new Vector3(14, 1.8f, 8);
		laser.SetActive(true);
		Host.Frame(20);
		Assert.False(kena.gameObject.activeSelf);
		Assert.True(lepas.gameObject.activeSelf);
		Assert.Equal(1, berakhir);
		// The rocket that missed flies off on its own and ends itself, which brings the count to 2
		// without ending the game.
		Host.Frame(120);
		Assert.False(lepas.gameObject.activeSelf);
		Assert.Equal(2, berakhir);
		Assert.False(scene.karakter.gameOver);
	}

	[Fact]
	public void ASpecialRocketWaitsThenDamagesATileThatDropsWhenThePlayerHopsOff() {
		GameScene scene = Landed();
		SpecialRoketEngine roket = Roket<SpecialRoketEngine>(new Vector3(4, 10, 0), new Vector3(90, 0, 0));
		Host.Frame(80);
		Assert.Equal(10, roket.transform.position.y, 3);
		Assert.False(Trail(roket));
		Host.Frame(30);
		Assert.False(roket.gameObject.activeSelf);
		Assert.Equal(1, berakhir);
		// Going by the asserts below, the first index steps 4 units along x with 2 at x 0, so the
		// rocket's x 4 is tile [3,2] and the player's start is [2,2].
		TileEngine tanah = scene.tanah[3, 2];
		// This hops one tile toward positive x, onto the damaged tile, which stays while the
		// player stands on it; the hop back drops it.
		GameScene.Swipe(200, -200);
		Host.Frame(30);
		Assert.True(tanah.gameObject.activeSelf);
		GameScene.Swipe(-200, 200);
		Host.Frame();
		Assert.Equal(1, Profile.NJatohinTanah);
		Assert.Equal("sfx6", LastSound);
		Host.Frame(60);
		Assert.False(tanah.gameObject.activeSelf);
		Assert.True(scene.tanah[2, 2].gameObject.activeSelf);
		Assert.Equal(0, Pos(scene).x, 3);
		Assert.False(scene.karakter.gameOver);
		// This second special rocket lands on the player's own tile and kills the player, and that
		// tile stays up.
		Roket<SpecialRoketEngine>(new Vector3(0, 10, 0), new Vector3(90, 0, 0));
		Host.Frame(120);
		Assert.True(scene.karakter.gameOver);
		Assert.True(scene.tanah[2, 2].gameObject.activeSelf);
	}

	[Fact]
	public void ALaserDropsSpinsWarnsFiresHalfASecondAndRisesAway() {
		Landed();
		LaserEngine laser = GameScene.Add<LaserEngine>("Laser");
		foreach (string sisi in new[] { "laserKiri", "laserKanan" }) {
			GameScene.Add<MeshRenderer>("default", GameScene.Make(sisi, laser.transform).transform);
		}
		GameObject beam = GameScene.Make("EfekLaser1", laser.transform);
		beam.SetActive(false);
		GameScene.Make("EfekLaser2", laser.transform).SetActive(false);
		GameScene.Add<ParticleSystem>("EfekBlast", laser.transform);
		GameObject collider = GameScene.Make("Collider", laser.transform);
		collider.SetActive(false);
		laser.OnEnd = o => berakhir++;
		laser.DoStart(new Vector3(8, 20, -8), Vector3.zero);
		Host.Frame(20);
		Assert.Equal(1.8f, laser.transform.position.y, 3);
		// While the laser is still dropping into place, StartDamage reports false.
		Assert.False(laser.StartDamage());
		int peringatan = 0, tembak = 0;
		// The 600-frame bound ends the loop even if the laser never deactivates.
		for (int i = 0; i < 600 && laser.gameObject.activeSelf; i++) {
			Host.Frame();
			// Frames with the beam on are counted as warning only before the first firing frame.
			peringatan += beam.activeSelf && tembak == 0 ? 1 : 0;
			if (collider.activeSelf) {
				tembak++;
				Assert.True(laser.transform.Find("EfekBlast").GetComponent<ParticleSystem>().isPlaying);
			}
		}
		Assert.InRange(peringatan, 12, 40);
		// Firing lasts 29 to 31 frames, the half second in the test's name.
		Assert.InRange(tembak, 29, 31);
		Assert.NotEqual(0, laser.transform.Find("laserKiri").localRotation.z);
		Assert.True(laser.transform.position.y > 2);
		Assert.True(laser.StartDamage());
		Assert.Equal(1, berakhir);

		// The same component is launched again to check that it can be reused after it has ended,
		// this time cut short by MakeFinish.
		laser.DoStart(new Vector3(8, 20, -8), Vector3.zero);
		Host.Frame(20);
		laser.MakeFinish();
		Assert.True(laser.StartDamage());
		Host.Frame(120);
		Assert.False(collider.activeSelf);
		Assert.Equal(2, berakhir);
	}
}
