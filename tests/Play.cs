using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	static StringWriter output = new StringWriter();

	// Plays the commands, separated by ';', through the example, unpaced unless asked, and
	// returns what it printed; Printed also holds what the test's own calls printed since.
	public static string Commands(string commands, bool paced = false) {
		output.GetStringBuilder().Clear();
		System.Console.SetOut(output);
		Program.paced = paced;
		Program.Run(new StringReader(commands.Replace(';', '\n')));
		return Printed;
	}

	public static string Printed { get { return output.ToString(); } }

	public static GameObject Find(string path) {
		var found = GameObject.FindWithTag("MainCamera").transform.Find(path);
		return found ? found.gameObject : null;
	}

	public static T Get<T>(string path) where T : Component { return (T)Find(path).GetComponent(typeof(T)); }
	public static List<GameObject> Named(string name) { return GameObject.roots.Where(g => g.name == name).ToList(); }
}
