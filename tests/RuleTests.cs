/*
 * Checks single game rules, mostly by calling game methods after one frame of the Game scene. It
 * covers the game-over rank for a death count, when a drag makes a wave and how the meter refills,
 * the direction of wave force, galleon health after a hit, ShipGen's private SnapToBounds reached
 * by reflection, and the menu ignoring clicks while a panel slides.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on: ranks, the meter, the drag, wave forces, collisions, bounds.</summary>
public class RuleTests {
	/// <summary>
	/// Each row pairs a death count with its stats text. 9 and 10 bracket the first rank change,
	/// and a count of 1 uses the singular Person.
	/// </summary>
	[Theory]
	[InlineData (0, "0 People", "Benign")]
	[InlineData (1, "1 Person", "Benign")]
	[InlineData (9, "9 People", "Benign")]
	[InlineData (10, "10 People", "Vengeful")]
	[InlineData (50, "50 People", "Malevolent")]
	[InlineData (100, "100 People", "Bloodthirsty")]
	[InlineData (150, "150 People", "Demonic")]
	[InlineData (200, "200 People", "Apocalyptic")]
	public void StatsNameTheDeathsAndTheRank(int deaths, string killed, string rank) {
		Begin ("Game");
		Run ("frames 1");
		InGameUI.Instance.SetDeathCount (deaths);
		Find<GameOverTrigger> ().SetGameOver ();
		Run ("frames 1");
		Assert.Equal ("Killed: " + killed + "\nRank: " + rank, Find<GameOverTrigger> ().Stats.GetComponent<Text> ().text);
	}

	[Fact]
	public void ShortDragsAndAnEmptyMeterMakeNoWave() {
		Begin ("Game");
		Run ("frames 1");
		var cam = Find<CameraBehaviour> ();
		// A 10-pixel drag makes no wave and leaves the meter at 1. With the meter at 0.05, a full
		// drag plays no sound and makes no wave, and 60 frames later the meter reads about 0.3.
		Drag (600, 610);
		Assert.Empty (WaveManager.Instance.WaveList);
		Assert.Equal (1, cam.WaveMeter);
		cam.WaveMeter = 0.05f;
		Assert.DoesNotContain ("Sound", Drag (400, 800));
		Assert.Empty (WaveManager.Instance.WaveList);
		Run ("frames 60");
		Assert.Equal (0.3, cam.WaveMeter, 1);
	}

	[Fact]
	public void WaveForcePushesOutwardOnlyInsideTheWave() {
		Begin ("Game");
		Run ("frames 1");
		// A wave of 10 at the origin pushes a point at x=2 outward along +x with no z part, and
		// gives a point at x=20 no force.
		WaveManager.AddWave (Vector3.zero, 10);
		var inside = WaveManager.GetForce (new Vector3 (2, 0, 0));
		Assert.True (inside.x > 0);
		Assert.Equal (0, inside.z);
		Assert.Equal (0, ((Vector3)WaveManager.GetForce (new Vector3 (20, 0, 0))).magnitude);
	}

	[Fact]
	public void AGalleonOutlastsTheBoatThatHitsIt() {
		Begin ("Game");
		Run ("frames 600");
		var galleon = Ships ("Galleon(Clone)").First (s => !s.Sinking);
		var boat = Ships ("Boat(Clone)").First (s => !s.Sinking);
		int deaths = InGameUI.Instance.GetDeathCount ();
		// The boat placed on the galleon sinks while the galleon stays afloat with health equal to
		// their avoidance radii's difference. The death count is unchanged.
		boat.transform.position = galleon.transform.position;
		Run ("frames 1");
		Assert.True (boat.Sinking);
		Assert.False (galleon.Sinking);
		Assert.Equal (galleon.AvoidanceRadius - boat.AvoidanceRadius, galleon.Health);
		Assert.Equal (deaths, InGameUI.Instance.GetDeathCount ());
	}

	[Fact]
	public void SnapToBoundsMovesOnlyTheNearestFace() {
		Begin ("Game");
		Run ("frames 1");
		// The bounds reach ±100 in x and z, and in each case only the nearest x or z face is
		// applied while y stays as given. (90,5,30) is 10 from +x and 70 from +z, so x becomes
		// 100. (10,0,80) goes to z 100, (-70,0,0) to x -100, and (0,0,-95) to z -100.
		var snap = typeof (ShipGen).GetMethod ("SnapToBounds", BindingFlags.Instance | BindingFlags.NonPublic);
		var bounds = new Bounds (Vector3.zero, new Vector3 (200, 40, 200));
		Vector3 Snap(float x, float y, float z) {
			return (Vector3)snap.Invoke (ShipGen.Instance, new object[] { new Vector3 (x, y, z), bounds });
		}
		Assert.Equal (new Vector3 (100, 5, 30), Snap (90, 5, 30));
		Assert.Equal (new Vector3 (10, 0, 100), Snap (10, 0, 80));
		Assert.Equal (new Vector3 (-100, 0, 0), Snap (-70, 0, 0));
		Assert.Equal (new Vector3 (0, 0, -100), Snap (0, 0, -95));
	}

	[Fact]
	public void ClicksAreIgnoredWhileHelpSlidesIn() {
		Begin ("Main Menu");
		// Start Game and Quit, clicked right after How To Play, must be ignored: 200 frames later
		// the scene is still Main Menu and the run is not quitting.
		Run ("frames 60", "click How To Play", "click Start Game", "click Quit", "frames 200");
		Assert.Equal ("Main Menu", Host.Scene);
		Assert.False (Host.Quitting);
	}
}
