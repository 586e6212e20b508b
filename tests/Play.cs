using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example with the given saved values, as a player's phone would.</summary>
static class Play {
	public static void Start(Dictionary<string, string> prefs = null, bool android = true) {
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, prefs == null ? new string[0] : System.Linq.Enumerable.Select(prefs, p => p.Key + "=" + p.Value));
		Game.Start(android, file);
	}

	public static string Do(params string[] commands) => string.Concat(System.Linq.Enumerable.Select(commands, Game.Do));

	public static Transform Find(string path) => GameObject.Find(path)?.transform;
}
