// The start: does the host's part that Unity's editor and player do. It builds the scenes and
// prefabs in code, wires them as the scene files would, loads "Loader", then runs frames and feeds
// the typed commands of the README as input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A UI button: a click calls OnClick.</summary>
public class Button : MonoBehaviour {
	/// <summary>
	/// Set by Buttons. The "click" command calls it on the first showing button whose object name
	/// equals the rest of the command.
	/// </summary>
	public Action OnClick;
}

public static class Example {
	/// <summary>
	/// Setup has to run first, because Host.Start loads "Loader" at once by calling its registered
	/// builder. The loop stops when the game asks to quit or the input runs out.
	/// </summary>
	public static void Main() {
		Setup ();
		Host.Start ("Loader");
		string line;
		while (!Host.Quitting && (line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	/// <summary>Registers the scenes, prefabs and placeholder assets.</summary>
	public static void Setup() {
		// Both ships come back inactive, so copies made from them start inactive too. Only the
		// galleon changes Speed from the ShipAI default.
		var boat = Ship ("Boat", 30, new Vector3 (3, 4, 8));
		var galleon = Ship ("Galleon", 45, new Vector3 (5, 6, 14));
		galleon.GetComponent<ShipAI> ().Speed = 5;

		var explosion = Host.Prefab ("Explosion");
		var particles = Child ("Particles", explosion);
		particles.AddComponent<ParticleSystem> ().main.duration = 1.5f;
		particles.AddComponent<ParticleDestroy> ();

		var rock = Host.Prefab ("Rock");
		rock.layer = LayerMask.NameToLayer ("Ship");
		rock.AddComponent<Collider> ().size = new Vector3 (6, 6, 6);
		rock.AddComponent<Renderer> ();
		rock.AddComponent<ShipRepulsor> ();

		var billboard = Host.Prefab ("WaveBillboard");
		var plane = Child ("Billboard", billboard);
		plane.layer = LayerMask.NameToLayer ("WaveBillboard");
		plane.AddComponent<Renderer> ();
		// The same billboard object serves as a prefab and as a resource, which Resources.Load
		// finds under "WaveBillboard".
		Host.AddResource ("WaveBillboard", billboard);
		// "00" pads to two digits, giving BoatCollision01 through BoatCollision12. The loop below
		// gives WaveGenerator01 to WaveGenerator03.
		for (int i = 1; i <= 12; i++) {
			Host.AddResource ("BoatCollision" + i.ToString ("00"), new AudioClip { name = "BoatCollision" + i.ToString ("00") });
		}
		for (int i = 1; i <= 3; i++) {
			Host.AddResource ("WaveGenerator" + i.ToString ("00"), new AudioClip { name = "WaveGenerator" + i.ToString ("00") });
		}
		Host.AddResource ("Textures/WaveHeight", new Texture2D { name = "WaveHeight" });

		// Each builder runs every time its scene loads, so every load makes fresh objects.
		Host.AddScene ("Loader", () => {
			new GameObject ("Loader").AddComponent<AutoSceneLoader> ().SceneName = "Main Menu";
			var sound = new GameObject ("SoundManager");
			var source = sound.AddComponent<AudioSource> ();
			sound.AddComponent<SoundEffectManager> ().Source = source;
			sound.AddComponent<DoNotDestroyOnLoadScript> ();
		});
		Host.AddScene ("Main Menu", MainMenu);
		// The lambda hands the same four prefabs, built once here, to every build of the Game
		// scene.
		Host.AddScene ("Game", () => Game (boat, galleon, explosion, rock));
	}

	static GameObject Ship(string name, float radius, Vector3 size) {
		var ship = Host.Prefab (name);
		ship.SetActive (false);
		ship.layer = LayerMask.NameToLayer ("Ship");
		ship.AddComponent<ShipAI> ().AvoidanceRadius = radius;
		ship.AddComponent<Collider> ().size = size;
		ship.AddComponent<Renderer> ();
		return ship;
	}

	/// <summary>
	/// The RectTransform must be added before parenting. It replaces the object's Transform, and
	/// the parent link and child list live on that Transform, so adding it afterwards would drop
	/// them.
	/// </summary>
	static GameObject Child(string name, GameObject parent, bool ui = false) {
		var g = new GameObject (name);
		if (ui) {
			g.AddComponent<RectTransform> ();
		}
		g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>
	/// A panel with no parent is a root object placed only by x. Showing compares the absolute x
	/// with half the 1280-wide screen, 640, so a panel at -600 is on screen and one at -1400 is off
	/// it.
	/// </summary>
	static GameObject Panel(string name, float x, GameObject parent = null) {
		var panel = new GameObject (name);
		panel.AddComponent<RectTransform> ().rect = new Rect (0, 0, 400, 300);
		panel.transform.parent = parent?.transform;
		panel.transform.localPosition = new Vector3 (x, 0, 0);
		return panel;
	}

	/// <summary>
	/// Buttons stack downward from y 100 in steps of 100, so three buttons sit at 100, 0 and -100
	/// inside the panel.
	/// </summary>
	static void Buttons(GameObject panel, params (string name, Action click)[] buttons) {
		float y = 100;
		foreach (var (name, click) in buttons) {
			var b = Child (name, panel, true);
			b.transform.localPosition = new Vector3 (0, y, 0);
			b.AddComponent<Button> ().OnClick = click;
			y -= 100;
		}
	}

	static Text Label(string name, GameObject parent, string text) {
		var label = Child (name, parent, true).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The name matters, because Camera.main looks the camera up by the name "Main Camera".
	/// </summary>
	static GameObject Camera(Vector3 position, Quaternion rotation) {
		var cam = new GameObject ("Main Camera");
		cam.transform.position = position;
		cam.transform.rotation = rotation;
		cam.AddComponent<Camera> ();
		cam.AddComponent<Fading> ();
		return cam;
	}

	/// <summary>
	/// Only the Buttons panel starts on screen. The Instructions panel waits off to the left at x
	/// -1400.
	/// </summary>
	static void MainMenu() {
		Camera (new Vector3 (0, 2, -10), Quaternion.identity);
		var buttons = Panel ("Buttons", -600);
		var help = Panel ("Instructions", -1400);
		buttons.AddComponent<CanvasGroup> ();
		var slider = buttons.AddComponent<ButtonSlider> ();
		slider.Instructions = help;
		help.AddComponent<Instructions> ().ButtonManager = buttons;
		Label ("Text", help, "Drag the mouse across the sea to raise waves. Sink as many ships as you can in five minutes.");
		// This fetches the Instructions component added above, so that its SlideOut can back the
		// Back button.
		var instructions = help.GetComponent<Instructions> ();
		var boat = new GameObject ("Boat").AddComponent<BoatWobble> ();
		// Start Game runs the slider's handler first, then the boat's GameStarting.
		Buttons (buttons,
			("Start Game", () => { slider.OnClickStartGame (); boat.GameStarting (); }),
			("How To Play", slider.OnClickHowToPlay),
			("Quit", slider.OnClickQuitGame));
		Buttons (help, ("Back", instructions.SlideOut));
	}

	static void Game(GameObject boat, GameObject galleon, GameObject explosion, GameObject rock) {
		var cam = Camera (new Vector3 (0, 25, 0), Quaternion.AngleAxis (60, Vector3.right));
		cam.AddComponent<CameraBehaviour> ();
		// A box of 200 by 40 by 200 around (0, 10, 0) spans x and z from -100 to 100 and y from
		// -10 to 30.
		new GameObject ("PlayerBounds").AddComponent<PlayerBounds> ().Bounds = new Bounds (new Vector3 (0, 10, 0), new Vector3 (200, 40, 200));
		var sea = new GameObject ("Sea");
		sea.transform.localScale = new Vector3 (400, 1, 400);
		sea.AddComponent<Renderer> ();
		sea.AddComponent<WaveRenderer> ();
		sea.AddComponent<FollowCamera> ();
		var terrain = new GameObject ("Terrain");
		terrain.AddComponent<Terrain> ().terrainData = new TerrainData { heightmapWidth = 33, heightmapHeight = 33 };
		terrain.AddComponent<ProceduralTerrain> ();
		var rocks = new GameObject ("Rocks").AddComponent<RockGen> ();
		rocks.rocks = new[] { rock };
		new GameObject ("WaveManager").AddComponent<WaveManager> ();
		var gen = new GameObject ("ShipGen").AddComponent<ShipGen> ();
		gen.boats = new[] { boat, galleon };
		gen.weights = new[] { 3f, 1f };
		gen.explosion = explosion;
		gen.spawnDelay = 1;
		gen.destinationVariation = 20;

		var hud = new GameObject ("HUD");
		var ui = hud.AddComponent<InGameUI> ();
		ui.deathCountText = Label ("Deaths", hud, "0  Deaths");
		ui.timeLeftText = Label ("Time Left", hud, "");
		var meter = Child ("Wave Meter", hud, true);
		meter.AddComponent<RawImage> ();
		meter.AddComponent<UIWaterAnim> ();

		var pause = new GameObject ("PauseScreen").AddComponent<PauseTrigger> ();
		// The canvas is made inactive at once, so its buttons stay hidden from "click" and "show"
		// until something activates it.
		pause.Canvas = Child ("Canvas", pause.gameObject, true);
		pause.Canvas.SetActive (false);
		var pauseMenu = Panel ("PauseMenu", 0, pause.Canvas);
		pauseMenu.AddComponent<CanvasGroup> ();
		var paused = pauseMenu.AddComponent<PauseMenu> ();
		Buttons (pauseMenu, ("Resume", paused.OnClickStartGame), ("Main Menu", paused.OnClickHowToPlay), ("Quit", paused.OnClickQuitGame));

		var over = new GameObject ("GameOverScreen").AddComponent<GameOverTrigger> ();
		ui.GameOverScreen = over.gameObject;
		over.IGUI = hud;
		over.Canvas = Child ("Canvas", over.gameObject, true);
		over.Canvas.SetActive (false);
		over.Stats = Child ("Stats", over.Canvas, true);
		over.Stats.AddComponent<Text> ();
		var overMenu = Panel ("GameOverMenu", 0, over.Canvas);
		overMenu.AddComponent<CanvasGroup> ();
		var gameOver = overMenu.AddComponent<GameOver> ();
		Buttons (overMenu, ("Play Again", gameOver.OnClickStartGame), ("Main Menu", gameOver.OnClickHowToPlay), ("Quit", gameOver.OnClickQuitGame));
	}

	/// <summary>
	/// A button shows while it is active, on screen, and no CanvasGroup above it blocks raycasts.
	/// </summary>
	static bool Showing(Button b) {
		// The loop walks from the button up to its root. Any CanvasGroup on the way with
		// blocksRaycasts off hides the button.
		for (var t = b.transform; t != null; t = t.parent) {
			var group = t.GetComponent<CanvasGroup> ();
			if (group != null && !group.blocksRaycasts) {
				return false;
			}
		}
		// Only world x is checked: a button at x -600 shows (600 < 640), and one at -1400 does
		// not.
		return Mathf.Abs (b.transform.position.x) < Screen.width / 2;
	}

	/// <summary>Runs one typed command.</summary>
	public static void Command(string line) {
		// Empty entries are dropped, so extra spaces do nothing. The rest rejoins the later words
		// with single spaces, so "click Start  Game" looks for "Start Game".
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		var rest = string.Join (" ", words.Skip (1));
		switch (words[0]) {
		case "frames":
			// Each step is one frame of 1/60 second, so "frames 60" runs one second. The loop
			// stops early once the game quits.
			for (int i = int.Parse (words[1]); i > 0 && !Host.Quitting; i--) {
				Host.Frame (1 / 60f);
			}
			break;
		case "hold":
		case "release":
			// The key name must match a KeyCode member exactly, such as Escape or Mouse0.
			Host.SetKey (Enum.Parse<KeyCode> (rest), words[0] == "hold");
			break;
		case "press":
			// Holding, running one frame and releasing makes GetKeyDown true for exactly that
			// frame.
			Command ("hold " + rest);
			Command ("frames 1");
			Command ("release " + rest);
			break;
		case "mouse":
			Input.mousePosition = new Vector3 (float.Parse (words[1]), float.Parse (words[2]), 0);
			break;
		case "scroll":
			// The scroll lasts one frame only, because Host.Frame resets it at the frame's end.
			Input.mouseScrollDelta = new Vector2 (0, float.Parse (rest));
			break;
		case "click":
			// The search goes through active objects in scene order and takes the first match, so
			// of two showing buttons with one name, the one created earlier wins.
			var button = Host.Objects.Select (g => g.GetComponent<Button> ()).FirstOrDefault (b => b != null && b.gameObject.name == rest && Showing (b));
			if (button != null) {
				button.OnClick ();
			} else {
				Console.WriteLine ("No button showing: " + rest);
			}
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	static void Show() {
		var live = Host.Objects;
		Console.WriteLine ("Scene: " + Host.Scene);
		foreach (var text in live.Select (g => g.GetComponent<Text> ()).Where (t => t != null)) {
			Console.WriteLine ("Text: " + text.text.Replace ("\n", " / "));
		}
		var buttons = live.Select (g => g.GetComponent<Button> ()).Where (b => b != null && Showing (b));
		Console.WriteLine ("Buttons: " + string.Join (", ", buttons.Select (b => b.gameObject.name)));
		// This prints an empty value when no active object named "Main Camera" holds a camera.
		Console.WriteLine ("Camera: " + UnityEngine.Camera.main?.transform.position);
		// Only root objects are listed. Ships get their position appended, so each ship usually
		// stays its own entry.
		var roots = live.Where (g => g.transform.parent == null)
			.Select (g => g.GetComponent<ShipAI> () != null ? g.name + " at " + g.transform.position : g.name);
		// Equal names collapse into one entry with a count, so three roots named Rock print as
		// "Rock x3".
		Console.WriteLine ("Objects: " + string.Join (", ", roots.GroupBy (n => n).Select (n => n.Count () > 1 ? n.Key + " x" + n.Count () : n.Key)));
	}
}
