/*
 * Drives the game through Play's Begin and Run, which feed typed commands such as frames, clicks,
 * key holds and mouse moves, then checks scene names, object positions, HUD text and the console
 * lines the commands print. Each test opens its scene with Begin, and some call Begin again
 * partway through to open another. ButtonXs reads the menu button offsets. TerrainLog returns the
 * first number pair printed during the Game scene's first frame, which lets seeds be compared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test for each of the game's jobs, played through the start's scenes.</summary>
public class JobTests {
	/// <summary>
	/// The second SoundEffectManager is added while the Game scene is loading. The test expects the
	/// first SoundManager to survive the change and the extra object to be destroyed, which Unity's
	/// bool conversion on an Object reports as false.
	/// </summary>
	[Fact]
	public void LoaderOpensTheMenuAndKeepsOneSoundManager() {
		Begin ("Loader");
		Run ("frames 1");
		Assert.Equal ("Main Menu", Host.Scene);
		var manager = GameObject.Find ("SoundManager");
		SceneManager.LoadScene ("Game");
		var extra = new GameObject ("Second SoundManager");
		extra.AddComponent<SoundEffectManager> ();
		Run ("frames 2");
		Assert.Equal ("Game", Host.Scene);
		Assert.Same (manager, GameObject.Find ("SoundManager"));
		Assert.False (extra);
	}

	/// <summary>
	/// Iterating a Transform yields its direct children in hierarchy order, so each entry is one
	/// button's local x.
	/// </summary>
	static float[] ButtonXs() {
		return GameObject.Find ("Buttons").transform.Cast<Transform> ().Select (t => t.localPosition.x).ToArray ();
	}

	[Fact]
	public void MenuButtonsSlideInStaggeredAndTheBoatWobbles() {
		Begin ("Main Menu");
		Run ("frames 1");
		var x = ButtonXs ();
		// After one frame every button is still left of -300, and each later button trails further
		// left than the one before it. The show command lists no buttons yet.
		Assert.True (x[0] > x[1] && x[1] > x[2] && x[0] < -300);
		Assert.Contains ("Buttons: \n", Run ("show"));
		var boat = GameObject.Find ("Boat").transform;
		float y = boat.position.y;
		Run ("frames 60");
		// Within 60 frames every button ends between -10 and 0, and the boat's height has changed,
		// but by less than 0.07 either way.
		Assert.All (ButtonXs (), b => Assert.InRange (b, -10, 0));
		Assert.Contains ("Buttons: Start Game, How To Play, Quit", Run ("show"));
		Assert.NotEqual (y, boat.position.y);
		Assert.InRange (boat.position.y - y, -0.07f, 0.07f);
	}

	[Fact]
	public void HowToPlaySwapsThePanelsAndBackSwapsThemAgain() {
		Begin ("Main Menu");
		// After the click and 150 frames, the button panel is out at -1400 and the instructions
		// panel is in at -600. Back swaps the two offsets again.
		Run ("frames 60", "click How To Play", "frames 150");
		Assert.Equal (-1400, GameObject.Find ("Buttons").transform.localPosition.x);
		Assert.Equal (-600, GameObject.Find ("Instructions").transform.localPosition.x);
		Assert.Contains ("Buttons: Back\n", Run ("show"));
		Run ("click Back", "frames 150");
		Assert.Equal (-1400, GameObject.Find ("Instructions").transform.localPosition.x);
		Assert.Equal (-600, GameObject.Find ("Buttons").transform.localPosition.x);
	}

	[Fact]
	public void StartGameSinksTheBoatThenFadesIntoTheGame() {
		Begin ("Main Menu");
		Run ("frames 60");
		var boat = GameObject.Find ("Boat").transform;
		float y = boat.position.y;
		// The click plays a sound named BoatCollision09 and lowers the boat by more than 0.05
		// within 60 frames. The scene stays Main Menu until the next 30 frames load Game.
		Assert.Contains ("Sound: BoatCollision09", Run ("click Start Game", "frames 60"));
		Assert.True (boat.position.y < y - 0.05f);
		Assert.Equal ("Main Menu", Host.Scene);
		Run ("frames 30");
		Assert.Equal ("Game", Host.Scene);
	}

	[Fact]
	public void QuitFadesThenEndsTheRunFromEveryMenu() {
		Begin ("Main Menu");
		// Thirty frames after Quit the run is not yet quitting, and by sixty it is. The same Quit
		// button is then reached from the pause menu opened by Escape and from the screen that
		// SetGameOver brings up.
		Run ("frames 60", "click Quit", "frames 30");
		Assert.False (Host.Quitting);
		Run ("frames 30");
		Assert.True (Host.Quitting);

		Begin ("Game");
		Run ("frames 1", "press Escape", "click Quit", "frames 60");
		Assert.True (Host.Quitting);

		Begin ("Game");
		Run ("frames 1");
		Find<GameOverTrigger> ().SetGameOver ();
		Run ("frames 1", "click Quit", "frames 60");
		Assert.True (Host.Quitting);
	}

	/// <summary>
	/// Seed is set after Begin but before the first frame runs. The regex takes the first
	/// comma-separated pair of numbers printed, allowing signs, decimals and exponents.
	/// </summary>
	static string TerrainLog(int seed) {
		Begin ("Game");
		Find<ProceduralTerrain> ().Seed = seed;
		return System.Text.RegularExpressions.Regex.Match (Run ("frames 1"), @"-?[\d.E-]+, -?[\d.E-]+").Value;
	}

	[Fact]
	public void TerrainFollowsItsSeedAndRocksRegisterAsRepulsors() {
		// The same seed must print the same pair and a different seed a different one. The rock
		// count comes from the last TerrainLog(6) run and must equal the repulsors registered with
		// ShipGen.
		Assert.Equal (TerrainLog (5), TerrainLog (5));
		Assert.NotEqual (TerrainLog (5), TerrainLog (6));
		int rocks = Count ("Rock(Clone)");
		Assert.True (rocks > 0);
		Assert.Equal (rocks, ShipGen.Instance.Repulsors.Count);
	}

	[Fact]
	public void CameraMovesTurnsAndStaysInsideTheBounds() {
		Begin ("Game");
		Run ("frames 1");
		var cam = Find<CameraBehaviour> ();
		Run ("hold W", "frames 30", "release W");
		float walked = cam.Origin.z;
		Run ("hold W", "hold LeftShift", "frames 30", "release W", "release LeftShift");
		// Holding W for 30 frames moves Origin.z by walked. Adding LeftShift for the next 30
		// frames must move it twice that, to two decimals.
		Assert.Equal (2 * walked, cam.Origin.z - walked, 2);
		Run ("scroll 5", "frames 1");
		Assert.Equal (20, cam.Height);
		// Six hundred frames of S must leave Origin.z at exactly -100, so the test expects the
		// walk to stop at that limit.
		Run ("hold S", "frames 600", "release S");
		Assert.Equal (-100, cam.Origin.z);

		var forward = cam.transform.forward;
		// A right-button drag of 100 pixels must change the camera's facing in x.
		Run ("mouse 640 360", "hold Mouse1", "frames 1", "mouse 740 360", "frames 1", "release Mouse1");
		Assert.NotEqual (forward.x, cam.transform.forward.x, 2);

		// The sea follows the camera in x and z. The wave camera draws into m_RenderTexture at
		// orthographic size 200 and sits over the sea after a frame.
		var sea = GameObject.Find ("Sea").transform.position;
		Assert.Equal (cam.transform.position.x, sea.x, 1);
		Assert.Equal (cam.transform.position.z, sea.z, 1);
		var waves = Find<WaveRenderer> ();
		Assert.Same (waves.m_RenderTexture, waves.m_WaveCam.targetTexture);
		Assert.Equal (200, waves.m_WaveCam.orthographicSize);
		Run ("frames 1");
		Assert.Equal (sea.x, waves.m_WaveCam.transform.position.x, 1);
		Assert.Equal (sea.z, waves.m_WaveCam.transform.position.z, 1);
		var texture = waves.m_RenderTexture;
		// Toggling the object off and on must destroy the old texture, so it tests false, and bind
		// a new one to the wave camera.
		waves.gameObject.SetActive (false);
		waves.gameObject.SetActive (true);
		Run ("frames 1");
		Assert.False (texture);
		Assert.Same (waves.m_RenderTexture, waves.m_WaveCam.targetTexture);
	}

	[Fact]
	public void DragRaisesAWaveThatGrowsFadesAndVanishes() {
		Begin ("Game");
		Run ("frames 1");
		var cam = Find<CameraBehaviour> ();
		// A drag from 400 to 800 plays WaveGenerator0 and takes the meter from 1 to 0.9. waves is
		// the manager's collection itself, so the later Single and Empty checks see its current
		// contents.
		Assert.Contains ("Sound: WaveGenerator0", Drag (400, 800));
		Assert.Equal (0.9, cam.WaveMeter, 2);
		var waves = WaveManager.Instance.WaveList;
		float radius = waves.Single ().Radius;
		Run ("frames 60");
		// After 60 frames the radius has grown, the billboard alpha is between 0.1 and 0.9, and
		// the meter is back at 1. After 300 more, no wave or billboard clone remains.
		Assert.True (waves.Single ().Radius > radius);
		var alpha = GameObject.Find ("Billboard").GetComponent<Renderer> ().material.GetFloat ("_Alpha");
		Assert.InRange (alpha, 0.1f, 0.9f);
		Assert.Equal (1, cam.WaveMeter);
		Run ("frames 300");
		Assert.Empty (waves);
		Assert.Equal (0, Count ("WaveBillboard(Clone)"));
	}

	[Fact]
	public void ShipsOfBothKindsSailToTheirTargetsAndWavesPushThem() {
		Begin ("Game");
		Run ("frames 600");
		Assert.NotEmpty (Ships ("Galleon(Clone)"));
		var ship = Ships ("Boat(Clone)").First (s => !s.Sinking);
		float distance = Vector3.Distance (ship.transform.position, ship.Target);
		// The wave is placed one unit to the boat's right with 20. The boat must still close on
		// its Target and carry a non-zero waveForce.
		WaveManager.AddWave (ship.transform.position + Vector3.right, 20);
		Run ("frames 30");
		Assert.True (Vector3.Distance (ship.transform.position, ship.Target) < distance);
		Assert.NotEqual (0, ((Vector3)ship.waveForce).magnitude);

		// With its Target at its own position, the ship must be destroyed within two frames and
		// leave SpawnedBoats.
		ship.Target = ship.transform.position;
		Run ("frames 2");
		Assert.False (ship);
		Assert.DoesNotContain (ship.gameObject, ShipGen.Instance.SpawnedBoats);
	}

	[Fact]
	public void CollisionsExplodeAndSinkShipsAndCountWaveMovedDeaths() {
		Begin ("Game");
		Run ("frames 1");
		var boats = Ships ("Boat(Clone)");
		var rock = GameObject.Find ("Rock(Clone)");
		// Only boats[0] and boats[2] get a wave force; boats[1] overlaps boats[0], and boats[2]
		// sits on a rock. All three sink, but Deaths reads 2, so the test expects only the
		// wave-moved sinkings to count.
		boats[0].waveForce = new Vector4 (1, 0, 0, 0);
		boats[1].transform.position = boats[0].transform.position;
		boats[2].waveForce = new Vector4 (1, 0, 0, 0);
		boats[2].transform.position = rock.transform.position;
		var output = Run ("frames 1");
		Assert.Contains ("Sound: BoatCollision", output);
		Assert.True (boats[0].Sinking && boats[1].Sinking && boats[2].Sinking);
		Assert.Equal ("2  Deaths", Text ("Deaths"));
		var explosions = Host.Objects.Where (g => g.name == "Explosion(Clone)").ToList ();
		Assert.True (explosions.Count >= 3);
		// Each explosion is gone after 100 frames, the sinking boat is below -1 by then, and after
		// 700 more it is destroyed while the rock remains.
		Run ("frames 100");
		Assert.All (explosions, e => Assert.False (e));
		Assert.True (boats[0].transform.position.y < -1);
		Run ("frames 700");
		Assert.False (boats[0]);
		Assert.True (rock);
	}

	[Fact]
	public void HudCountsDownAndShowsTheWaveMeter() {
		Begin ("Game");
		Run ("frames 1");
		Assert.Equal ("Time Left   5:00", Text ("Time Left"));
		// With the meter emptied, 62 frames take the clock from 5:00 to 4:59, and the meter
		// image's uv y offset rises above 0.1.
		Find<CameraBehaviour> ().WaveMeter = 0;
		Run ("frames 62");
		Assert.Equal ("Time Left   4:59", Text ("Time Left"));
		Assert.True (GameObject.Find ("Wave Meter").GetComponent<RawImage> ().uvRect.y > 0.1f);
	}

	[Fact]
	public void EscapePausesTimeUntilResumeAndMainMenuLeaves() {
		Begin ("Game");
		// While paused, time scale is 0 and the clock text holds for 120 frames. Resume sets it
		// back to 1 and clears the button list, and Main Menu from a second pause loads the menu.
		Run ("frames 1", "press Escape");
		var time = Text ("Time Left");
		Run ("frames 120");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (time, Text ("Time Left"));
		Assert.Contains ("Buttons: Resume, Main Menu, Quit", Run ("show"));
		Run ("click Resume", "frames 1");
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("Buttons: \n", Run ("show"));
		Run ("press Escape", "click Main Menu", "frames 60");
		Assert.Equal ("Main Menu", Host.Scene);
	}

	[Fact]
	public void GameOverStopsTimeAndShowsTheStats() {
		Begin ("Game");
		// With no input, 18500 frames end the game. Time stops and the stats read zero people and
		// Benign. Play Again reloads Game at time scale 1, and Main Menu on a later game-over
		// returns to the menu.
		Run ("frames 18500");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("Killed: 0 People\nRank: Benign", Find<GameOverTrigger> ().Stats.GetComponent<Text> ().text);
		Assert.Contains ("Loaded scene: Game", Run ("click Play Again", "frames 60"));
		Assert.Equal (1, Time.timeScale);
		Find<GameOverTrigger> ().SetGameOver ();
		Run ("frames 1", "click Main Menu", "frames 60");
		Assert.Equal ("Main Menu", Host.Scene);
	}
}
