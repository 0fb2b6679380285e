// The host's part, in Unity's place: builds the three levels in code as their scenes would hold
// them, with blank placeholder art, and plays frames on a player's keys and clicks read from
// standard input, a command a line.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program {
	// Frames last 0.02 s on the wall clock too, since CanonScript times its power by DateTime.Now;
	// --unpaced turns that off.
	public static bool paced = true;

	// Prefabs: held by no level.
	static GameObject rocket = Rocket(), indicator = Prefab("Indicator", typeof(Renderer)), canon = Canon(), player = Player();

	/// <summary>
	/// C# runs the static field initialisers above in textual order before this body, so rocket
	/// exists when Canon() reads it and canon exists when Player() does; reordering them would
	/// leave null prefab references. Each prefab was taken out of GameObject.roots, so frames never
	/// run it and no level load kills it.
	/// </summary>
	static Program() {
		// The index is the level number that Application.Load and LoadLevel take: 0 builds Intro,
		// 1 Menu, 2 Game.
		Application.levels = new Action[] { Intro, Menu, Game };
		// Application.Frame calls this once a frame, right after moving every live Rigidbody by
		// its velocity.
		Application.physics = Collide;
	}

	public static void Main(string[] args) {
		paced = !args.Contains("--unpaced");
		// A fresh load destroys every root object, including any kept by DontDestroyOnLoad.
		Application.Load(0, true);
		Run(Console.In);
	}

	// frames N; key NAME [N] (held for N frames, then released for one); click X Y (pixels from
	// the top left, in the next frame); load N (a fresh start in level N); show.
	public static void Run(TextReader input) {
		// Application.Quit sets this flag and it stays set, so it is cleared here to let Run be
		// called again after a quit.
		Application.quitting = false;
		string line;
		while (!Application.quitting && (line = input.ReadLine()) != null) {
			// Removing empty entries lets runs of spaces separate words; a blank line gives an
			// empty array, which FirstOrDefault turns into null, the no-op case.
			var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (word.FirstOrDefault()) {
			case "frames":
				// A missing or non-numeric count throws out of Run, since nothing here catches it.
				Frames(int.Parse(word[1]));
				break;
			case "key":
				// Application.Frame copies held into Input.last at each frame's end, so for "key
				// space 3" GetKeyDown is true in the first of the three frames, GetKey in all
				// three, and GetKeyUp in the fourth frame, run after the removal.
				Input.held.Add(word[1]);
				Frames(word.Length > 2 ? int.Parse(word[2]) : 1);
				Input.held.Remove(word[1]);
				Frames(1);
				break;
			case "click":
				// Frame clears the click after OnGUI, so it lives one frame; GUITexture hit tests
				// flip y to their bottom-left origin, and the first GUI control that contains it
				// consumes it.
				Input.click = new Vector2(int.Parse(word[1]), int.Parse(word[2]));
				Frames(1);
				break;
			case "load":
				// Unlike a script's LoadLevel, which waits for the frame's end and keeps
				// DontDestroyOnLoad objects, this rebuilds at once from nothing; an index outside
				// 0 to 2 throws.
				Application.Load(int.Parse(word[1]), true);
				break;
			case "show":
				Show();
				break;
			case null:
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
			}
		}
	}

	static void Frames(int count) {
		// Stops early once a script quits, so later frames of a long count are skipped.
		for (int i = 0; i < count && !Application.quitting; i++) {
			var clock = Stopwatch.StartNew();
			Application.Frame();
			// Sleeps off the rest of 20 ms: a frame that took 7 ms sleeps 13; one that took 20 ms
			// or more does not sleep.
			if (paced && clock.ElapsedMilliseconds < 20)
				Thread.Sleep(20 - (int)clock.ElapsedMilliseconds);
		}
	}

	// What a player sees: the GUI drawn in the last frame, then every active object.
	static void Show() {
		// Frame clears this list just before OnGUI and Load clears it too, so it holds the last
		// frame's controls only.
		foreach (var control in GUI.drawn)
			Console.WriteLine(control);
		// Live walks roots depth first and leaves out inactive objects together with their whole
		// subtree.
		foreach (var g in GameObject.Live()) {
			var line = Path(g.transform) + " at " + g.transform.position;
			var item = (GUITexture)g.GetComponent(typeof(GUITexture));
			if (item)
				line += " texture " + Name(item.texture) + " inset " + item.pixelInset + " colour " + item.color;
			var r = g.renderer;
			if (r)
				line += (r.enabled ? " on" : " off") + " texture " + Name(r.material.mainTexture)
					+ string.Concat(r.material.values.Select(v => " " + v.Key + " " + v.Value));
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// Recurses up the parents, so the God object's Plane child prints as /Main Camera/God/Plane.
	/// </summary>
	static string Path(Transform t) { return (t.parent ? Path(t.parent) : "") + "/" + t.gameObject.name; }
	static string Name(Texture t) { return t ? t.name : "none"; }

	// The host's physics: a body inside the globe's sphere, while the globe exists, hits it.
	static void Collide() {
		// In the Menu level no Earth-tagged object is built, so nothing collides there.
		var globe = GameObject.FindWithTag("Earth");
		if (!globe)
			return;
		foreach (var body in GameObject.Live<Rigidbody>())
			if (body.transform.position.sqrMagnitude < Constants.kRadius * Constants.kRadius) {
				// Projects the body's position out onto the sphere's surface; a body exactly at
				// the origin normalises to zero and gets its contact at the origin.
				var contact = new ContactPoint { point = body.transform.position.normalized * Constants.kRadius };
				// Sent again in each frame the body stays inside, since nothing here remembers
				// earlier contacts.
				body.SendMessage("OnCollisionEnter", new Collision { gameObject = globe, contacts = new[] { contact } },
					SendMessageOptions.DontRequireReceiver);
			}
	}

	static void Intro() {
		var ui = MainCamera(new Vector3(0, 0, -10)).AddComponent<IntroUI>();
		string[] items = { "Start", "Credits", "Quit" };
		ui.items = new GUITexture[items.Length];
		for (int i = 0; i < items.Length; i++) {
			var item = Make(items[i], null);
			// Positions are screen fractions from the bottom left, stepping down 0.1: Start at
			// 0.5, Credits 0.4, Quit 0.3. The inset centres a 128 by 32 box there, so on the 1024
			// by 768 screen Start spans x 448 to 576 and y 368 to 400.
			item.transform.position = new Vector3(.5f, .5f - i * .1f, 0);
			ui.items[i] = Inset(item, -64, -16, 128, 32);
			item.AddComponent<IntroMenuItem>().functor = "Do" + items[i];
		}
		ui.rocketPrefab = rocket;
		ui.credits = new SmoothMover[2];
		for (int i = 0; i < ui.credits.Length; i++) {
			// Children of the camera, placed in its local frame at x -12, z 10 and at y 1 and -1.
			var credit = Make("Credits" + (i + 1), ui.transform, typeof(Renderer));
			credit.renderer.material.mainTexture = Blank(credit.name);
			credit.transform.localPosition = new Vector3(-12, 1 - 2 * i, 10);
			// Turned off before the SmoothMover is added, so Wake, which skips inactive objects,
			// gives it no Awake until the object is turned on.
			credit.active = false;
			ui.credits[i] = credit.AddComponent<SmoothMover>();
		}
		ui.creditsAudio = new AudioClip { name = "credits" };
		Make("Music", null, typeof(MusicPlayer), typeof(AudioSource));
		Globe().AddComponent<Rotate>();
	}

	static void Menu() {
		MainCamera(new Vector3(0, 0, -10)).AddComponent<MenuScript>().countryManager = CountryManager().gameObject;
		Make("ChosenPlayers", null, typeof(ChosenPlayers));
	}

	static void Game() {
		// Sits on the x axis four units beyond kRadius, turned to face the origin.
		var camera = MainCamera(new Vector3(Constants.kRadius + 4, 0, 0));
		camera.AddComponent<CameraMover>();
		var manager = camera.AddComponent<GameManagerScript>();
		manager.playerPrefab = player;
		manager.countries = CountryManager();
		Make("WikiInfo", camera.transform, typeof(ShowDeathInfo));
		var god = Make("God", camera.transform);
		god.transform.localPosition = new Vector3(0, 0, 2);
		Make("Plane", god.transform, typeof(Renderer)).active = false;
		Make("Flag", god.transform, typeof(Renderer)).active = false;
		// God and its two children stay off; Live and Frame skip them until God is turned on.
		god.active = false;

		var ui = Make("UI", null, typeof(GameUI));
		// These objects keep a zero position, so each inset is in plain pixels from the bottom
		// left: Flag1 sits 700 pixels up, near the top of the 768-pixel screen.
		Inset(Make("PowerBar", ui.transform), 10, 10, 22, 16);
		Inset(Make("Flag1", ui.transform), 10, 700, 64, 40);
		Inset(Make("Flag2", ui.transform), 950, 700, 64, 40);
		Inset(Make("Health1", ui.transform), 10, 680, 128, 8);
		Inset(Make("Health2", ui.transform), 886, 680, 128, 8);
		Make("UICountry1", null, typeof(Renderer));
		Make("UICountry2", null, typeof(Renderer));

		var globe = Globe();
		globe.AddComponent<MeshFilter>().mesh = Sphere(32, 16);
		var earth = globe.AddComponent<Earth>();
		earth.politicalMap = new Texture2D(16, 1) { name = "political map" };
		for (int i = 0; i < 16; i++)
			earth.politicalMap.SetPixel(i, 0, new Color(1, 1, 1, (i + 1) * 8 / 255f));
		earth.indicator = indicator;
		earth.audioEnds = new[] { new AudioClip { name = "hit" } };
		earth.audioEndsMiss = new[] { new AudioClip { name = "miss" } };

		var sites = Make("LaunchSites", null).AddComponent<LaunchSites>();
		// Shares the same array as CountryManagerScript.countries; it is not a copy.
		sites.sitenames = CountryManagerScript.countries;
		for (int i = 0; i < sites.sitenames.Length; i++) {
			var site = Make("LaunchSite" + sites.sitenames[i], sites.transform).transform;
			// Longitude (i + 0.5) * 22.5 puts site i on the equator in the middle of political-map
			// column i, since the sphere maps u to u * 360 degrees: site 0 sits at 11.25.
			site.position = OnGlobe((i + .5) * 360 / 16, 0) * Constants.kRadius;
			// Forward is world up and the outward position is the up hint, so on the equator the
			// site's local up points straight out of the globe.
			site.rotation = Quaternion.LookRotation(Vector3.up, site.position);
		}
	}

	// Flags, big flags and histories: blanks named after their country, a history's text its name.
	static CountryManagerScript CountryManager() {
		var manager = Make("CountryManager", null).AddComponent<CountryManagerScript>();
		var names = CountryManagerScript.countries;
		// All three arrays are indexed like CountryManagerScript.countries.
		manager.flags = names.Select(n => Blank(n + " flag")).ToArray();
		manager.flagsBig = names.Select(n => Blank(n + " big flag")).ToArray();
		manager.histories = names.Select(n => new TextAsset { name = n, text = n }).ToArray();
		return manager;
	}

	static GameObject Make(string name, Transform parent, params Type[] types) {
		var g = new GameObject(name, types);
		// The new object starts as a root; a non-null parent moves it from roots into that
		// parent's children, and a null one keeps it a root.
		g.transform.parent = parent;
		return g;
	}

	static GameObject Prefab(string name, params Type[] types) {
		var g = new GameObject(name, types);
		// Out of roots, the object is reachable only through this field: no frame, tag search or
		// level load sees it, and Instantiate clones it.
		GameObject.roots.Remove(g);
		return g;
	}

	static GameObject MainCamera(Vector3 position) {
		var camera = Make("Main Camera", null, typeof(Camera));
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.transform.position = position;
		camera.transform.LookAt(Vector3.zero, Vector3.up);
		return camera;
	}

	static GUITexture Inset(GameObject g, float x, float y, float width, float height) {
		var item = g.AddComponent<GUITexture>();
		item.texture = Blank(g.name);
		item.pixelInset = new Rect(x, y, width, height);
		return item;
	}

	static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

	// The globe: a UV sphere of radius 0.5 scaled by 6, with clouds and a core.
	static GameObject Globe() {
		var globe = Make("Earth", null, typeof(Renderer));
		globe.tag = "Earth";
		// The mesh has radius 0.5, so the globe's radius becomes 3.
		globe.transform.localScale = new Vector3(6, 6, 6);
		Make("Clouds", globe.transform, typeof(Renderer), typeof(Clouds));
		Make("EarthInside", globe.transform, typeof(Renderer), typeof(EarthInside)).renderer.material.color = new Color(.8f, .3f, .1f, 1);
		return globe;
	}

	// The unit vector at a longitude and latitude in degrees; longitude turns from x towards z,
	// as the sphere's u does.
	public static Vector3 OnGlobe(double longitude, double latitude) {
		double lon = longitude * Math.PI / 180, lat = latitude * Math.PI / 180;
		// Worked: OnGlobe(90, 0) gives (0, 0, 1), and latitude 90 gives (0, 1, 0) at any
		// longitude.
		return new Vector3((float)(Math.Cos(lat) * Math.Cos(lon)), (float)Math.Sin(lat), (float)(Math.Cos(lat) * Math.Sin(lon)));
	}

	static Mesh Sphere(int columns, int rows) {
		// Each row has columns + 1 vertices, because the seam's vertex appears twice, with u 0 and
		// u 1. For 32 by 16 that is 33 * 17 = 561 vertices and 3072 triangle indices.
		int n = (columns + 1) * (rows + 1);
		var mesh = new Mesh { vertices = new Vector3[n], normals = new Vector3[n], uv = new Vector2[n], triangles = new int[columns * rows * 6] };
		for (int j = 0, k = 0; j <= rows; j++)
			for (int i = 0; i <= columns; i++, k++) {
				mesh.uv[k] = new Vector2((float)i / columns, (float)j / rows);
				// v runs from the south pole at latitude -90 (v = 0) to the north pole (v = 1);
				// normals are unit length, and positions are half of them.
				mesh.normals[k] = OnGlobe(mesh.uv[k].x * 360, mesh.uv[k].y * 180 - 90);
				mesh.vertices[k] = mesh.normals[k] * .5f;
			}
		for (int j = 0, t = 0; j < rows; j++)
			for (int i = 0; i < columns; i++) {
				int k = j * (columns + 1) + i;
				// Two triangles per quad, where k + columns + 1 is the vertex one row up: with 32
				// columns, quad 0 gives 0, 33, 1 and 1, 33, 34.
				foreach (int v in new[] { k, k + columns + 1, k + 1, k + 1, k + columns + 1, k + columns + 2 })
					mesh.triangles[t++] = v;
			}
		return mesh;
	}

	static GameObject Rocket() {
		var r = Prefab("Rocket", typeof(Rigidbody), typeof(Renderer));
		r.AddComponent<RocketScript>().friction = .01f;
		return r;
	}

	static GameObject Canon() {
		var c = Prefab("Canon");
		var script = c.AddComponent<CanonScript>();
		script.angleStep = 45;
		script.rocket = rocket;
		// Builds Canon/Padas/Vidurys/Interm, each child 0.1 above its parent in the parent's local
		// frame, so Interm sits 0.2 above Padas.
		var vidurys = Make("Vidurys", Make("Padas", c.transform).transform);
		vidurys.transform.localPosition = new Vector3(0, .1f, 0);
		var interm = Make("Interm", vidurys.transform, typeof(LineRenderer), typeof(FireIndicator));
		interm.transform.localPosition = new Vector3(0, .1f, 0);
		return c;
	}

	static GameObject Player() {
		var p = Prefab("Player");
		p.AddComponent<PlayerScript>().canonPrefab = canon;
		return p;
	}
}
