using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example with saved values ("key=value"), as the phone would, and plays it.</summary>
static class Play {
	public static void Start(params string[] prefs) {
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, prefs);
		Game.Start(!prefs.Contains("--desktop"), file);
	}

	public static string Do(params string[] commands) => string.Concat(commands.Select(Game.Do));

	/// <summary>Gas for the given seconds, then the brake until the truck stands.</summary>
	public static string Drive(float seconds) => Do("press gas", "wait " + seconds, "release gas", "press break", "wait 1.5", "release break");

	/// <summary>A component on the object at PATH, inactive ones too, as inspect finds them.</summary>
	public static T Get<T>(string path) => Game.At(path).GetComponent<T>();

	public static Vector3 Truck => GameObject.FindWithTag("Truck").transform.position;

	public static bool Shown(string path) => GameObject.Find(path) != null;
}
