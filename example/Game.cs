// The host's part of Unity, and no more: it builds the scenes in code, runs frames, and turns
// typed lines into input, contacts, clicks and button presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Game
{
	/// <summary>
	/// Register must come before any load line, since loading looks the builder up by name. Reading
	/// stops at end of input or at a quit line, and then Engine.Quit sends OnApplicationQuit to
	/// each object left.
	/// </summary>
	public static void Main() {
		Register();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) { }
		Engine.Quit();
	}

	/// <summary>
	/// Engine.Load removes the current scene before it calls the builder stored here, so loading a
	/// name that is not stored leaves no scene and fails with KeyNotFoundException.
	/// </summary>
	public static void Register() {
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Level1"] = Level1;
	}

	/// <summary>
	/// The parent is set before the position, so x and y are world coordinates, not offsets: the
	/// object starts at the origin and the position setter moves it by the difference. An inactive
	/// object stays registered but gets no frames and is missed by GameObject.Find.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.parent = parent;
		o.transform.position = new Vector3(x, y, 0);
		o.SetActive(active);
		return o;
	}

	// A prefab stays out of the scene, as Unity keeps it among the project's assets.
	static GameObject Aside(GameObject prefab) {
		// Only the prefab and its direct children leave Engine.objects. Instantiate registers
		// copies of the whole hierarchy, and only the root is renamed, so after the Spear is
		// cloned, Find("ForceSpear") reaches the clone's child.
		Engine.objects.RemoveAll(o => o == prefab || o.transform.parent == prefab.transform);
		return prefab;
	}

	public static void Menu() {
		GameObject maps = Make("Maps", 0, 0);
		maps.AddComponent<Animator>();
		Make("Menu", 0, 0).AddComponent<OpenMenus>().Maps = maps;
	}

	public static void Level1() {
		GameObject camera = Make("Main Camera", 2, 1, null, "MainCamera");
		// The stub's ScreenToWorldPoint maps pixel (640, 360) to the camera's position and 360
		// pixels to 5.4 units, so a tap at (0, 720) lands at (-7.6, 6.4).
		camera.AddComponent<Camera>().orthographicSize = 5.4f;
		camera.AddComponent<Animator>();
		camera.AddComponent<CameraScript>();
		Make("StartPoint", 0, 0);

		GameObject splash = Make("Splash", 0, 0);
		splash.AddComponent<Animator>();
		GameObject axe = Make("Tomahawk", 0, 0, null, "tamahavk");
		Rigidbody2D axeBody = axe.AddComponent<Rigidbody2D>();
		axe.AddComponent<Collider2D>();
		tomahawk axeScript = axe.AddComponent<tomahawk>();
		axeScript.Camera = camera;
		axeScript.Splash = splash;
		Aside(axe);
		GameObject spikes = Aside(Make("Spikes", 0, 0));
		GameObject spear = Make("Spear", 0, 0);
		spear.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject forceSpear = Make("ForceSpear", 0, 1, spear.transform);
		forceSpear.AddComponent<Rigidbody2D>().isKinematic = true;
		forceSpear.AddComponent<Collider2D>();
		forceSpear.AddComponent<TriggerSpear>();
		Aside(spear);

		GameObject wrap = Make("CharacterWrapperNew", 0, 0, null, "player");
		wrap.AddComponent<Rigidbody2D>();
		wrap.AddComponent<CapsuleCollider2D>();
		GameObject player = Make("Character", 0, 0, wrap.transform);
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		Make("whiteblock", 0, 0, player.transform);
		GameObject spawn = Make("CharacterSpearSpown", 0.5f, 0.5f, wrap.transform);
		Transform lifes = Make("Lifes", 0, 0).transform;
		Character character = wrap.AddComponent<Character>();
		character.SceneName = "Level1";
		character.solid1 = Make("solid1", 0, 0);
		character.solid2 = Make("solid2", 0, 0);
		character.PlayerRegDoll = Make("PlayerRegDoll", 0, 0, null, "Untagged", false);
		character.DeadInfoemation = Make("DeadInfoemation", 0, 0, null, "Untagged", false);
		character.infinity = Make("infinity", 0, 0, null, "Untagged", false);
		character.tamahawk = axeBody;
		character.lifesImg = new[] { 1, 2, 3 }.Select(i => Make("Life" + i, 0, 0, lifes, "Untagged", false)).ToArray();

		Make("DeadWindowBG", 0, 0).AddComponent<Animator>();
		Transform panel = Make("ControlPanel", 0, 0).transform;
		Controller right = Make("Right", 0, 0, panel).AddComponent<Controller>();
		right.right = true;
		right.Spikes = spikes;
		Controller left = Make("Left", 0, 0, panel).AddComponent<Controller>();
		left.left = true;
		left.Spikes = spikes;
		Make("Pause", 0, 0, panel).AddComponent<PausePlay>().Window = Make("Window", 0, 0, null, "Untagged", false);

		GameObject enemy = Make("EnemyMonster", 5, 10, null, "enemyMonster");
		enemy.AddComponent<Collider2D>();
		enemy.AddComponent<EnemyMonster>();
		// Its ray runs 50 units left from x 59 at y 0, so it sees the player only from x 8.5 on.
		GameObject gulya = Make("MonsterGulya", 60, 0);
		gulya.AddComponent<Rigidbody2D>();
		gulya.AddComponent<AudioSource>().enabled = false;
		gulya.AddComponent<MonsterGulya>().hitpoint = Make("hitpoint", 59, 0, gulya.transform);
		GameObject gate = Make("Teleport", 4, 3);
		gate.AddComponent<AudioSource>();
		teleport gateScript = gate.AddComponent<teleport>();
		gateScript.PlayerWrap = wrap;
		gateScript.Player = player;
		gateScript.TeleportIn = new AudioClip { name = "TeleportIn" };
		gateScript.TeleportOut = new AudioClip { name = "TeleportOut" };
		Spear target = Make("SpearTarget", 6, 4).AddComponent<Spear>();
		target.CharacterSpearSpown = spawn;
		target.SpearPrefab = spear;

		TreesBreak tree1 = Tree("Tree1", -10);
		tree1.tree1 = true;
		tree1.parent.AddComponent<Animator>();
		tree1.ParticleSystem = Make("Particles", -10, 5, tree1.transform, "Untagged", false);
		TreesBreak tree2 = Tree("Tree2", -15);
		tree2.tree2 = true;
		tree2.parent.AddComponent<Rigidbody2D>().isKinematic = true;

		Make("Rope", -20, 5).AddComponent<CutRope>();
		GameObject grom = Make("Grom", 0, 20);
		grom.AddComponent<Animator>();
		GromRandom thunder = grom.AddComponent<GromRandom>();
		thunder.min = 2;
		thunder.max = 4;
		thunder.range = 3;
		GameObject trap = Make("Trap", -30, 0);
		trap.AddComponent<Animator>();
		trap.AddComponent<EnemyStaticObject1>();
		string[] tags = { "Ground", "DeadPoint", "dead-object", "water", "editObject" };
		// Colliders at y 5 and x 10 to 50, each named after its tag so that send lines can name
		// them as the other party; DeadPoint sits at (20, 5).
		for (int i = 0; i < tags.Length; i++) Make(tags[i], 10 * i + 10, 5, null, tags[i]).AddComponent<Collider2D>();
		GameObject.Find("Ground").layer = 8;
	}

	// A tree with a silent sound, under its parent.
	static TreesBreak Tree(string name, float x) {
		GameObject parent = Make(name + "Parent", x, 5);
		GameObject tree = Make(name, x, 5, parent.transform);
		tree.AddComponent<AudioSource>().enabled = false;
		TreesBreak script = tree.AddComponent<TreesBreak>();
		script.parent = parent;
		return script;
	}

	/// <summary>
	/// Unlike GameObject.Find, this takes no path and also matches inactive objects. It returns the
	/// first registered object with exactly that name, or null, so prefabs set aside are not found
	/// and clones answer to names ending in (Clone).
	/// </summary>
	public static GameObject Find(string name) {
		return Engine.objects.Find(o => o.name == name);
	}

	// One command a line; false at quit.
	public static bool Run(string line) {
		// Words are split on single spaces. rest joins everything after the command, so load and
		// show take names with spaces, such as Main Camera. An unknown command or an empty line
		// does nothing and returns true.
		string[] words = line.Trim().Split(' ');
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0]) {
		case "load":
			SceneManager.LoadScene(rest);
			break;
		case "wait":
			// One frame is 0.02 s at a timeScale of 1, so "wait 0.02" runs 1 frame and "wait 2.9"
			// runs 145. At timeScale 0 the frames still run but add no game time.
			for (int i = (int)Math.Round(float.Parse(words[1]) * 50); i > 0; i--) Engine.Frame();
			break;
		case "press":
			Input.Press(words[1]);
			Engine.Frame();
			break;
		case "release":
			Input.Release(words[1]);
			Engine.Frame();
			break;
		case "tap":
			Input.Tap(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
			Engine.Frame();
			break;
		case "send":
			Send(Find(words[1]), words[2], words.Length > 3 ? Find(string.Join(" ", words.Skip(3))) : null);
			break;
		case "show":
			Show(Find(rest));
			break;
		case "quit":
			return false;
		}
		return true;
	}

	static void Send(GameObject target, string method, GameObject other) {
		object arg = null;
		// The argument follows the prefix: OnPointer gets a new, empty PointerEventData, OnTrigger
		// gets the other object's Collider2D, OnCollision gets a Collision2D naming it, and
		// anything else gets null. A null does no harm, since the stub passes an argument only to
		// methods that take one.
		if (method.StartsWith("OnPointer")) arg = new PointerEventData();
		else if (other != null && method.StartsWith("OnTrigger")) arg = other.GetComponent<Collider2D>();
		else if (other != null && method.StartsWith("OnCollision")) arg = new Collision2D { gameObject = other };
		target.SendMessage(method, arg);
	}

	static void Show(GameObject o) {
		// Only public fields are listed, static ones included, so properties such as position show
		// only in this header.
		Console.WriteLine($"{o.name}: active {o.activeSelf}, position {o.transform.position}, timeScale {Time.timeScale}");
		foreach (Component c in o.GetComponents<Component>()) {
			IEnumerable<string> values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Select(f => $" {f.Name}={Text(f.GetValue(c))}");
			Console.WriteLine("  " + c.GetType().Name + string.Concat(values));
		}
	}

	static string Text(object value) {
		// A component prints as its object's name, and a destroyed or null object prints as none
		// through the implicit bool. Animator parameters print as the names set true, and arrays
		// print item by item, so lifesImg gives [Life1 Life2 Life3].
		if (value is Component c) value = c.gameObject;
		if (value is UnityEngine.Object o) return o ? o.name : "none";
		if (value is Dictionary<string, bool> d) return "[" + string.Join(" ", d.Where(p => p.Value).Select(p => p.Key)) + "]";
		if (value is Array a) return "[" + string.Join(" ", a.Cast<object>().Select(Text)) + "]";
		return value?.ToString() ?? "none";
	}
}
