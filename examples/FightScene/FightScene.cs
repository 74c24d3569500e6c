/*
 * Interprets a text script of commands against a built fight scene. Execute passes each input line
 * to Run, which splits it into a verb, the rest of the line and space-separated arguments. Command
 * then dispatches on the verb to Host input calls (keys, pointer events on named canvas children,
 * mouse, joystick), to spawning enemies or dropping items, or to stepping frames. On success only
 * `wait` and `gizmos` print. `wait` returns State, which also empties the recorded tones and
 * posted events, so each report shows only what happened since the previous one. Hero, Camera,
 * Canvas and Spineboy must be set before any command runs, as FightSceneBuilder.Build does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity.Examples;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// The built fight scene and its command interpreter: each command line turns into input for the
/// frame loop, `wait N` runs frames and reports the state.
/// </summary>
public class FightScene
{
	public Character Hero;
	public Camera Camera;
	public FightSceneView Canvas;
	public SpineboyBeginnerModel Spineboy;
	public readonly List<Character> Enemies = new List<Character>();
	/// <summary>
	/// True while a pointer is down on the joystick pad, so Stick sends one press, then drags, and
	/// sends a release only when something is held.
	/// </summary>
	bool stickHeld;

	/// <summary>
	/// Invariant culture makes "1.5" parse and format the same whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Runs every line of the input, writing what each prints.</summary>
	public void Execute(TextReader input, TextWriter output)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string printed = Run(line);
			if (printed != null)
				output.WriteLine(printed);
		}
	}

	/// <summary>Runs one command; returns what it prints, or null.</summary>
	public string Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are script comments and print nothing.
		if (line.Length == 0 || line.StartsWith("#"))
			return null;
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		// rest keeps inner spaces for UI names such as "Shoot Button", while args splits it
		// further: "down Shoot Button" gives verb "down", rest "Shoot Button" and args ["Shoot",
		// "Button"].
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			return Command(verb, rest, args);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			// A missing argument (args[i] out of range) or an unparsable number becomes a printed
			// line instead of ending the run; any other exception still propagates out of Execute.
			return "bad arguments: " + line;
		}
	}

	string Command(string verb, string rest, string[] args)
	{
		switch (verb)
		{
			case "key":
			case "nokey":
				// Keys are set one at a time, ignoring case, so an unknown name returns at once
				// and leaves the earlier keys of the same line already set.
				foreach (string k in args)
				{
					if (!Enum.TryParse(k, true, out KeyCode code))
						return "unknown key: " + k;
					Host.SetKey(code, verb == "key");
				}
				return null;
			case "down":
				return OnUi(rest, ui => Host.PointerDown(ui));
			case "up":
				return OnUi(rest, ui => Host.PointerUp(ui));
			case "enter":
				return OnUi(rest, ui => Host.PointerEnter(ui));
			case "exit":
				return OnUi(rest, ui => Host.PointerExit(ui));
			case "click":
				return OnUi(rest, Host.Click);
			case "stick":
				Stick(Num(args, 0), Num(args, 1));
				return null;
			case "mouse":
				Host.SetMouse(new Vector3(Num(args, 0), Num(args, 1), 0));
				return null;
			case "enemy":
				// Checking the kind first means an unknown kind lists the valid ones instead of
				// failing inside Resources.Load.
				if (!FightSceneBuilder.EnemyKinds.Contains(args[0]))
					return "enemy kinds: " + string.Join(", ", FightSceneBuilder.EnemyKinds);
				Spawn(args[0], Num(args, 1));
				return null;
			case "item":
				Drop(args[0], Num(args, 1));
				return null;
			case "wait":
				// With no count, `wait` steps a single frame.
				Host.Step(args.Length > 0 ? int.Parse(args[0], Inv) : 1);
				return State();
			case "gizmos":
				List<string> drawn = Host.DrawGizmos();
				// For example, two drawn gizmos print "gizmos 2" followed by each entry on its own
				// line, indented by two spaces.
				return "gizmos " + drawn.Count + (drawn.Count > 0 ? "\n  " + string.Join("\n  ", drawn) : "");
			default:
				return "unknown command: " + verb;
		}
	}

	static float Num(string[] args, int i) => float.Parse(args[i], Inv);

	string OnUi(string name, Action<GameObject> act)
	{
		// Transform.Find with a plain name only searches the canvas's direct children, so a weapon
		// button needs a path such as "weapon/Weapon Button2".
		Transform ui = Canvas.transform.Find(name);
		if (ui == null)
			return "no UI object named " + name;
		act(ui.gameObject);
		return null;
	}

	/// <summary>Drags the joystick pad to (x, y) of its half size; (0, 0) lets it go.</summary>
	public void Stick(float x, float y)
	{
		GameObject pad = Canvas.transform.Find("Single Joystick").gameObject;
		RectTransform rect = (RectTransform)pad.transform;
		Vector2 centre = rect.position;
		// x and y are fractions of the pad's half size from its centre: on the 300 by 300 pad,
		// stick 1 0 presses at centre + (150, 0), and stick 0.5 -1 at centre + (75, -150).
		Vector2 at = centre + new Vector2(x * rect.sizeDelta.x / 2, y * rect.sizeDelta.y / 2);
		if (x == 0 && y == 0)
		{
			if (stickHeld)
				Host.PointerUp(pad, centre);
			stickHeld = false;
		}
		else if (!stickHeld)
		{
			Host.PointerDown(pad, at);
			stickHeld = true;
		}
		else
		{
			Host.Drag(pad, at);
		}
	}

	/// <summary>Instantiates the enemy prefab of a kind, standing on the ground at x and facing the hero.</summary>
	public Character Spawn(string kind, float x)
	{
		GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(FightSceneBuilder.EnemyPath + kind));
		enemy.name = kind;
		enemy.transform.position = new Vector3(x, 0, 0);
		// Enemies to the right of the hero get x scale -1 to face left; at the same x as the hero
		// no flip is applied.
		if (x > Hero.transform.position.x)
			enemy.transform.localScale = new Vector3(-1, 1, 1);
		Character character = enemy.GetComponent<Character>();
		// Listed in Enemies so State reports its position, movement and blood.
		Enemies.Add(character);
		return character;
	}

	/// <summary>Drops an item from above x; it falls to the ground and waits there as a pickup.</summary>
	public ItemObject Drop(string id, float x)
	{
		GameObject go = ResourceManager.Instance.GetObjectFromPool("Prefab/ItemObject/ItemObject", true, 10, typeof(ItemObject), false);
		// Placed at y 3, above the ground top at y 0, so it has room to fall.
		go.transform.position = new Vector3(x, 3, 0);
		ItemObject item = go.GetComponent<ItemObject>();
		item.itemId = id;
		item.StartToFallDown();
		return item;
	}

	/// <summary>
	/// Up to two decimals with trailing zeros dropped: 1.5 gives "1.5", 2 gives "2", 0.333 gives
	/// "0.33".
	/// </summary>
	static string F(float v) => v.ToString("0.##", Inv);

	static string Pos(Transform t) => F(t.position.x) + "," + F(t.position.y);

	static string Name(Movement m) => m == null ? "-" : m.GetType().Name;

	/// <summary>One line: frame, hero, enemies, gold, Spineboy, tones and notifications since the last line.</summary>
	public string State()
	{
		var parts = new List<string> { "frame " + Host.Frame };
		GunAttacks gun = Hero.Attacks as GunAttacks;
		parts.Add("hero " + Pos(Hero.transform) + " " + Name(Hero.CurrentMovement) + " " + Hero.AnimationState
			+ " blood " + F(Hero.Blood) + " weapon " + Hero.GetWeaponIndex()
			+ " bullets " + (gun == null ? "-" : gun.CurrBulletNum + "/" + gun.MaxBulletNum)
			+ " timescale " + F(Time.timeScale));
		// Destroyed enemies compare equal to null under Unity's overloaded ==, so they drop out of
		// the list before the report.
		Enemies.RemoveAll(e => e == null);
		foreach (Character e in Enemies)
			parts.Add(e.name + " " + Pos(e.transform) + " " + Name(e.CurrentMovement) + " blood " + F(e.Blood));
		// Gold comes from the first player profile only.
		parts.Add("gold " + GameData.Instance.profileList[0].Gold);
		parts.Add("spineboy " + Pos(Spineboy.transform) + " " + Spineboy.state + " shots " + Spineboy.shotCount);
		List<string> tones = AudioManager.Instance.Played;
		List<string> posted = XJEventManager.Instance.Posted;
		parts.Add("tones " + (tones.Count == 0 ? "-" : string.Join(",", tones)));
		parts.Add("events " + (posted.Count == 0 ? "-" : string.Join(",", posted)));
		// Emptying the lists after reading them makes the next State show only new tones and
		// events.
		tones.Clear();
		posted.Clear();
		return string.Join(" | ", parts);
	}
}
