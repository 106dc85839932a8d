// Does Unity's part for the scripts and no more: builds each level's objects in code (there are no scene files), runs
// frames, and plays the player's actions from the command line: click NAME, drag DX DY, wait SECONDS. After each one
// it prints what the player sees: the level, its texts and the objects that show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Starts on the menu, then reads the arguments left to right. Drag and wait take their numbers
	/// from the arguments after them through ++i, so drag 30 10 wait 1 is two actions, and each is
	/// followed by a printed Show.
	/// </summary>
	public static void Main(string[] args)
	{
		Load("Menue");
		Console.WriteLine(Show());
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "click") Click(args[++i]);
			else if (args[i] == "drag") Drag(number(args[++i]), number(args[++i]));
			else if (args[i] == "wait") Wait(number(args[++i]));
			else { Console.WriteLine("actions: click NAME, drag DX DY, wait SECONDS"); return; }
			Console.WriteLine(Show());
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so 0.5 reads the same whatever the machine's locale.
	/// </summary>
	static float number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// LoadLevel only records the name. The Frame after it builds the level through
	/// Application.build, starts its scripts and then runs one full frame, so on return the new
	/// level has already had one frame.
	/// </summary>
	public static void Load(string level)
	{
		Application.build = build;
		Application.LoadLevel(level);
		Application.Frame();
	}

	// Presses the mouse over the object's point on the screen, then releases it.
	public static void Click(string name)
	{
		// Only active objects are found, and an unknown or inactive name throws before any frame
		// runs.
		var g = GameObject.Find(name) ?? throw new ArgumentException("nothing here is called " + name);
		// Aiming at the object's projected point makes the camera's ScreenPointToRay pass through
		// its centre, where its collider sphere sits.
		Input.mousePosition = Camera.main.WorldToScreenPoint(g.transform.position);
		// The first frame has buttonDown and button set, so GetMouseButtonDown is true for exactly
		// that frame. A level asked for in it is loaded at that frame's end, so the second,
		// released frame already runs in the new level.
		Input.buttonDown = Input.button = true;
		Application.Frame();
		Input.buttonDown = Input.button = false;
		Application.Frame();
	}

	public static void Drag(float dx, float dy)
	{
		// The button is held and the axes carry the offset for this one frame only, so
		// MouseOrbitTalsalio turns by dx degrees of yaw and dy of pitch. Afterwards the axes go
		// back to zero, while mousePosition keeps the moved point.
		Input.button = true;
		(Input.mouseX, Input.mouseY) = (dx, dy);
		Input.mousePosition += new Vector3(dx, dy, 0);
		Application.Frame();
		Input.button = false;
		(Input.mouseX, Input.mouseY) = (0, 0);
	}

	public static void Wait(float seconds)
	{
		// Runs whole frames of Time.deltaTime: Wait(0.22) runs 11 frames, Wait(Time.deltaTime)
		// runs one, and less than half a frame runs none.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Application.Frame();
	}

	/// <summary>
	/// Lists every TextMesh text, then the names of objects whose Renderer is not disabled; an
	/// object with no Renderer at all counts as shown, and prefabs are absent because they left
	/// GameObject.all.
	/// </summary>
	public static string Show() => Application.loadedLevelName + ": " +
		string.Join(", ", GameObject.all.Select(g => g.GetComponent<TextMesh>()?.text).Where(t => t is not null)) + " | " +
		string.Join(", ", GameObject.all.Where(g => g.renderer?.enabled != false).Select(g => g.name));

	/// <summary>
	/// The parent is set before the position so that the setter stores the world point relative to
	/// the parent; in the other order the world coordinates would become the local offset. Only a
	/// positive radius adds a collider, so radius 0 objects are never clicked or hit.
	/// </summary>
	static GameObject add(string name, float x, float y, float z, float radius = 0, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		if (radius > 0) g.AddComponent<Collider>().radius = radius;
		return g;
	}

	static GameObject prefab(string name, float radius = 0)
	{
		var g = add(name, 0, 0, 0, radius);
		GameObject.all.Remove(g); // a prefab does not run, move or collide
		return g;
	}

	static void text<T>(GameObject g) where T : Component, new()
	{
		g.AddComponent<TextMesh>();
		g.AddComponent<T>();
	}

	static GameObject option(string name, int iOption, float x, float y, float z)
	{
		var g = add(name, x, y, z, 5);
		g.AddComponent<Click>().iOption = iOption;
		return g;
	}

	static void build(string level)
	{
		if (level == "Menue")
		{
			var camera = add("Camera", 0, 0, 0);
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>().isPlaying = true; // the music plays on awake
			var board = add("MenueBoard", 0, 0, 100);
			board.tag = "MenueBoard";
			add("HowToBoard", 100, 0, 0).tag = "HowToBoard";
			camera.AddComponent<SmoothLookAt>().target = board.transform;
			option("Start", 1, 0, 20, 90);
			text<SoundStartScene>(option("Sound", 2, 0, 5, 90));
			option("HowTo", 4, 0, -10, 90);
			text<DayNight>(option("DayNight", 6, 0, -25, 90));
			text<Score>(add("Score", 0, 35, 90));
			option("Back", 5, 90, -20, 0);
			var detector = add("Detector", 90, 10, 0);
			detector.AddComponent<SmoothLookAt>();
			add("DemoEnemy", 95, 20, 10).AddComponent<HowTo>().howToEnemyDetector = detector;
		}
		else if (level == "GameOver")
		{
			add("Camera", 0, 0, 0).AddComponent<Camera>();
			text<ScoreGameOver>(add("Score", 0, 10, 50));
			option("Menue", 3, 0, -10, 50);
		}
		else // Game and GameNight
		{
			// The camera stands 50 above Goal. Score, Shoot, BombStart, LookAt, Follow and
			// Detector are its children, so they keep their offsets and turn with it, and LookAt
			// stays straight ahead of it.
			var camera = add("Camera", 0, 50, 0);
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>().isPlaying = true;
			camera.AddComponent<SoundGameStart>();
			var orbit = camera.AddComponent<MouseOrbitTalsalio>();
			var c = camera.transform;
			add("StartScene", 0, 0, 0).AddComponent<StartScene>();
			var goal = add("Goal", 0, 0, 0, 10);
			goal.AddComponent<Dead>();
			text<ScoreUpdate>(add("Score", 0, 53, 10, 0, c));

			var explosion = prefab("Explosion");
			var bomb = prefab("Bomb", 1);
			bomb.AddComponent<Rigidbody>();
			bomb.AddComponent<Renderer>();
			bomb.AddComponent<CollisionBomb>().goExplosion = explosion;
			var enemy = prefab("Enemy", 5);
			enemy.AddComponent<Rigidbody>();
			enemy.AddComponent<AudioSource>().clip = new AudioClip { length = 2 }; // a blank clip
			enemy.AddComponent<CollisionEnemy>().goExplosion = explosion;

			var shoot = add("Shoot", -2, 48.5f, 5, 0.5f, c).AddComponent<ShootBomb>();
			shoot.transBombe = bomb;
			shoot.startBombPos = add("BombStart", 0, 49, 3, 0, c);
			shoot.lookAtPos = add("LookAt", 0, 50, 100, 0, c);
			shoot.emission = prefab("Emission");
			var follow = add("Follow", 2, 48.5f, 5, 0.5f, c);
			follow.AddComponent<AudioSource>();
			var followBomb = follow.AddComponent<FollowBomb>();
			followBomb.shootBomb = shoot;
			followBomb.mouseOrbit = orbit;

			var spawner = add("EnemySpawner", 0, 0, 0).AddComponent<ShootEnemy>();
			spawner.goEnemy = enemy;
			spawner.goGoal = goal;
			spawner.goDetector = add("Detector", 0, 47, 8, 0, c);
		}
	}
}
