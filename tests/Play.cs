using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start joins it: the example's scenes, typed commands and frames.</summary>
public static class Play {
	public static void Begin(string scene, int seed = 1) {
		Example.Setup ();
		UnityEngine.Random.InitState (seed);
		Host.Start (scene);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run(params string[] commands) {
		var output = new StringWriter ();
		var old = Console.Out;
		Console.SetOut (output);
		try {
			foreach (var command in commands) {
				Example.Command (command);
			}
		} finally {
			Console.SetOut (old);
		}
		return output.ToString ();
	}

	public static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	public static string Text(string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	public static int Count(string name) {
		return Host.Objects.Count (g => g.name == name);
	}

	public static ShipAI[] Ships(string name) {
		return ShipGen.Instance.SpawnedBoats.Where (g => g.name == name).Select (g => g.GetComponent<ShipAI> ()).ToArray ();
	}

	/// <summary>A left-drag from one screen point to another.</summary>
	public static string Drag(int fromX, int toX) {
		return Run ("mouse " + fromX + " 300", "hold Mouse0", "frames 1", "mouse " + toX + " 300", "frames 1", "release Mouse0", "frames 1");
	}
}
