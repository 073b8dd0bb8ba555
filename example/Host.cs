// The start: plays the part that Unity plays for the game's scripts. It builds scene "Ludo" in code,
// loads it, runs frames and turns typed commands into clicks and button presses. No game logic is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every command works on this one static game, and Build replaces it on each load of scene "Ludo",
/// so a reference kept across a reload points at the old PlayGame.
/// </summary>
public static class Host {
	/// <summary>
	/// Click, Press and Wait all step the engine by this amount, so Wait turns seconds into whole
	/// frames: 1.1 seconds is 55 frames.
	/// </summary>
	public const float FrameTime = 0.02f;

	// The PlayGame of the scene last built.
	public static PlayGame game;

	/// <summary>
	/// Each inner array is one set of mutually exclusive PlayGame toggle fields, and Press leaves
	/// exactly one of a set on.
	/// </summary>
	static readonly string[][] toggleGroups = {
		new[] { "menuPC_Human", "menuPC_Computer" },
		new[] { "menuPCDice", "menuPCGuess", "menuPCPattern" },
		new[] { "menu1Dice", "menu1Guess", "menu1Pattern" }
	};

	/// <summary>
	/// Maps a handler name to the toggle field it stands for; handlers not listed here are invoked
	/// without touching any toggle.
	/// </summary>
	static readonly Dictionary<string, string> toggleOf = new Dictionary<string, string> {
		{ "TogglePC_Human", "menuPC_Human" }, { "TogglePC_Computer", "menuPC_Computer" },
		{ "TogglePCDice", "menuPCDice" }, { "TogglePCGuess", "menuPCGuess" }, { "TogglePCPattern", "menuPCPattern" },
		{ "Toggle1Dice", "menu1Dice" }, { "Toggle1Guess", "menu1Guess" }, { "Toggle1Pattern", "menu1Pattern" }
	};

	public static void Main (string[] args)
	{
		Load (args.Contains ("--apple"), args.Contains ("--mobile"));
		string line;
		// ReadLine gives null only at the end of input, which ends the loop and quits; each line
		// is one command.
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
		Application.Quit ();
	}

	// Chooses the edition and the platform, then loads scene "Ludo".
	public static void Load (bool apple, bool mobile)
	{
		// Both settings are written before the load, so the scene built and started by it sees
		// them.
		UtilsForGame.IsOnlyLudo = !apple;
		Application.isMobilePlatform = mobile;
		SceneManager.Register ("Ludo", Build);
		SceneManager.LoadScene ("Ludo");
		// Two frames (2 × 0.02 / 0.02) run before the first command or test step.
		Wait (2 * FrameTime);
	}

	public static void Run (string line)
	{
		// Only the space character separates words, and runs of spaces give no empty words, so
		// "click  dice" still has two words.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// An empty or all-space line gives the command "", which matches no branch and prints
		// nothing.
		string command = words.Length > 0 ? words [0] : "";
		if (command == "show") {
			Show (Console.Out);
		} else if (words.Length == 2 && command == "click") {
			Click (words [1]);
		} else if (words.Length == 2 && command == "press") {
			Press (words [1]);
		} else if (words.Length == 2 && command == "wait") {
			// The invariant culture makes the decimal point a dot whatever the locale; text that
			// isn't a number throws FormatException out of Run.
			Wait (float.Parse (words [1], CultureInfo.InvariantCulture));
		} else if (command != "") {
			Console.WriteLine ("commands: click NAME, press HANDLER, wait SECONDS, show");
		}
	}

	// One frame with the mouse pressed at the named object's point.
	public static void Click (string name)
	{
		// Find returns only active objects, so a hidden button or marker gets the message below
		// instead of a click.
		GameObject target = GameObject.Find (name);
		if (target == null) {
			Console.WriteLine ("click: no active object " + name);
			return;
		}
		// The press lands on the object's transform position, which is the point Make gave it when
		// the scene was built.
		Input.Press (target.transform.position);
		Engine.Frame (FrameTime);
	}

	// What the button or toggle wired to that PlayGame method does, then one frame.
	public static void Press (string handler)
	{
		// Only a public method with no parameters is found; any other name prints the message
		// below and nothing runs.
		MethodInfo method = typeof (PlayGame).GetMethod (handler, Type.EmptyTypes);
		if (method == null) {
			Console.WriteLine ("press: no handler " + handler);
			return;
		}
		// A click can't reach a non-interactable button or an inactive object, so these four
		// handlers are refused in those states instead of being invoked.
		if ((handler == "ButtonMenuCancel" && !game.buttonCancel.interactable)
		    || (handler == "Gift_Control" && !game.goGift.GetComponent<Button> ().interactable)
		    || (handler == "Joker1_Click" && !game.goJoker1.activeSelf)
		    || (handler == "Joker2_Click" && !game.goJoker2.activeSelf)) {
			Console.WriteLine ("press: " + handler + " can't be pressed now");
			return;
		}
		string toggle;
		// A toggle handler's group changes before the call, so the handler reads the new choice:
		// Toggle1Guess turns menu1Guess on and menu1Dice and menu1Pattern off.
		if (toggleOf.TryGetValue (handler, out toggle)) {
			foreach (string other in toggleGroups.First (g => g.Contains (toggle)))
				Field<Toggle> (other).isOn = other == toggle;
		}
		try {
			// Reflection wraps a handler's exception in TargetInvocationException; the inner one
			// goes to standard error and the frame below still runs, so a failing handler doesn't
			// end the command loop.
			method.Invoke (game, null);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine (e.InnerException);
		}
		Engine.Frame (FrameTime);
	}

	// Frames for that much game time.
	public static void Wait (float seconds)
	{
		// The count is rounded to whole frames: 0.3 seconds is 15 frames, while zero, negative or
		// very short times run none.
		for (int i = (int)Math.Round (seconds / FrameTime); i > 0; i--)
			Engine.Frame (FrameTime);
	}

	static T Field<T> (string name)
	{
		// An unknown name makes GetField return null and the call throw; a field of another type
		// fails the cast.
		return (T)typeof (PlayGame).GetField (name).GetValue (game);
	}

	// The face that a die shows, from its rotation (as CubeRolling sets it), or "rolling".
	public static string Face (Transform die)
	{
		// The Euler angles become "x y z" text and are matched exactly against six orientations,
		// and the index plus one is the face: (90, 0, 0) is index 1, so "2".
		Vector3 e = die.rotation.eulerAngles;
		int face = Array.IndexOf (new[] { "0 180 0", "90 0 0", "0 270 0", "0 90 0", "270 0 0", "0 0 0" }, e.x + " " + e.y + " " + e.z);
		// Any angle off these exact values, as mid-roll, gives "rolling".
		return face < 0 ? "rolling" : (face + 1).ToString ();
	}

	public static void Show (TextWriter o)
	{
		// A canvas is listed only while Find sees it, that is, while it is active.
		o.WriteLine ("canvas: " + Join (new[] { "canvasMain", "canvasMenu", "canvasMenuApple", "canvasComplete" }.Where (n => GameObject.Find (n) != null)));
		// Player 1's marker is checked first; "-" means neither marker is active.
		o.WriteLine ("turn: " + (game.InTurn1.activeSelf ? "1" : game.InTurn2.activeSelf ? "2" : "-"));
		o.WriteLine ("status1: " + Join (game.status1));
		o.WriteLine ("status2: " + Join (game.status2));
		o.WriteLine ("dice: " + (game.dice.activeSelf ? "face " + Face (game.dice.transform) : "hidden") + ", spot " + Join (game.dicePos.Where (p => p.activeSelf).Select (p => p.name)));
		foreach (GameObject[] row in new[] { game.dicePattern1, game.dicePattern2 })
			o.WriteLine ("pattern dice: " + Join (row.Where (d => d.activeSelf).Select (d => d.name + " face " + Face (d.transform) + " " + d.GetComponent<MeshRenderer> ().material.name)));
		// A marker's last character is a digit that indexes goPossible, so PossibleMov2 prints
		// goPossible[2] as its destination.
		o.WriteLine ("markers: " + Join (GameObject.FindGameObjectsWithTag ("PossibleField").Select (m => m.name + " to " + game.goPossible [m.name [m.name.Length - 1] - '0'])));
		o.WriteLine ("texts: " + Join (Fields<Text> ().Where (t => t.Value.text != null).Select (t => t.Key + "=" + t.Value.text)));
		o.WriteLine ("toggles on: " + Join (Fields<Toggle> ().Where (t => t.Value.isOn).Select (t => t.Key)));
		// Each image prints "-" when disabled, otherwise its sprite's name ("none" if unset), with
		// "(dim)" when its alpha is below 1.
		foreach (string row in new[] { "iTokens1", "iTokensPC", "iMenu1Dice", "iMenuPCDice" })
			o.WriteLine (row + ": " + Join (Field<Image[]> (row).Select (i => i.enabled ? Name (i.sprite) + (i.color.a < 1 ? " (dim)" : "") : "-")));
		SpriteRenderer[] fields = GameObject.FindGameObjectsWithTag ("FieldPlaying").Select (f => f.GetComponent<SpriteRenderer> ()).Where (r => r.enabled).ToArray ();
		// Field names are "Field" plus a number that starts at 1, so Substring(5) gives that
		// number and minus one the P index: Field14 prints P13.
		foreach (Sprite item in new[] { game.sApple, game.sBanana })
			o.WriteLine ((item == game.sApple ? "apples" : "bananas") + " on: " + Join (fields.Where (r => r.sprite == item).Select (r => "P" + (int.Parse (r.name.Substring (5)) - 1))));
		// Build names gift sprites "sprGiftNo" plus an index, and Substring(9) keeps the index:
		// sprGiftNo3 prints 3, and an inactive counter prints "-".
		foreach (SpriteRenderer[] held in new[] { game.srGiftNo1, game.srGiftNo2 })
			o.WriteLine ("apples held: " + Join (held.Select (r => r.gameObject.activeSelf ? r.sprite.name.Substring (9) : "-")));
		o.WriteLine ("complete: " + Name (game.iComplete_W1.sprite) + " " + game.txtWinner1.text + ", " + Name (game.iComplete_W2.sprite) + " " + game.txtWinner2.text + (game.completeGift.activeSelf ? ", apples shown" : ""));
		o.WriteLine ("speaker: " + Name (game.imgSpeaker.sprite));
	}

	static string Join (IEnumerable<string> items)
	{
		return string.Join (" ", items);
	}

	static string Name (UnityEngine.Object item)
	{
		return item == null ? "none" : item.name;
	}

	// PlayGame's fields of that type, by name.
	static IEnumerable<KeyValuePair<string, T>> Fields<T> ()
	{
		// Types must match exactly, so a field of a derived type is left out; GetFields without
		// flags returns only public fields.
		return typeof (PlayGame).GetFields ().Where (f => f.FieldType == typeof (T)).Select (f => new KeyValuePair<string, T> (f.Name, (T)f.GetValue (game)));
	}

	static GameObject Make (string name, float x, float y)
	{
		GameObject made = new GameObject (name);
		made.transform.position = new Vector3 (x, y, 0);
		return made;
	}

	static GameObject[] Row (string name, int count, Func<int, Vector3> at)
	{
		// Names run from index 0, so Row("dicePos", 2, …) gives dicePos0 and dicePos1.
		return Enumerable.Range (0, count).Select (i => Make (name + i, at (i).x, at (i).y)).ToArray ();
	}

	// Scene "Ludo": the objects that PlayGame's fields name, as the editor would have laid them out. The
	// ring's fields 0 to 12 run along y 0 and 13 to 25 back along y 10; sprites, materials and clips are
	// blank placeholders named after their field.
	public static void Build ()
	{
		// Objects that need their own setup are made first, because the reflection pass further
		// down fills only fields that are still null.
		GameObject main = new GameObject ("PlayGame");
		game = main.AddComponent<PlayGame> ();
		main.AddComponent<AudioSource> ();
		game.googleAD = new GameObject ("googleAD").AddComponent<GoogleMobileAdsScript> ();
		for (int k = 0; k < 26; k++) {
			// Field1 to Field13 (k 0 to 12) run x 0 to 24 on y 0, then Field14 to Field26 come
			// back x 24 to 0 on y 10, so Field14 sits at (24, 10) above Field13.
			GameObject field = Make ("Field" + (k + 1), k < 13 ? 2 * k : 2 * (25 - k), k < 13 ? 0 : 10);
			field.tag = "FieldPlaying";
			field.AddComponent<SpriteRenderer> ().enabled = false;
		}
		// Home rows lie outside the ring at y -4 and 14, target rows on y 5 inside it; player 2's
		// rows run from the right.
		game.fieldsHome1 = Row ("fieldsHome1_", 4, i => new Vector3 (2 * i, -4, 0));
		game.fieldsHome2 = Row ("fieldsHome2_", 4, i => new Vector3 (24 - 2 * i, 14, 0));
		game.fieldsTarget1 = Row ("fieldsTarget1_", 4, i => new Vector3 (2 + 2 * i, 5, 0));
		game.fieldsTarget2 = Row ("fieldsTarget2_", 4, i => new Vector3 (22 - 2 * i, 5, 0));
		// Pieces copy their home field's position, so these rows must follow the home rows.
		game.pieces1 = Row ("pieces1_", 4, i => game.fieldsHome1 [i].transform.position);
		game.pieces2 = Row ("pieces2_", 4, i => game.fieldsHome2 [i].transform.position);
		game.srPiece1 = game.pieces1.Select (p => p.AddComponent<SpriteRenderer> ()).ToArray ();
		game.srPiece2 = game.pieces2.Select (p => p.AddComponent<SpriteRenderer> ()).ToArray ();
		game.srGiftNo1 = Row ("giftNo1_", 4, i => Vector3.zero).Select (g => g.AddComponent<SpriteRenderer> ()).ToArray ();
		game.srGiftNo2 = Row ("giftNo2_", 4, i => Vector3.zero).Select (g => g.AddComponent<SpriteRenderer> ()).ToArray ();
		// dicePos0 is at (12, -4) on player 1's side and dicePos1 at (12, 14); the die starts on
		// dicePos0.
		game.dicePos = Row ("dicePos", 2, i => new Vector3 (12, i == 0 ? -4 : 14, 0));
		game.dice = Make ("dice", 12, -4);
		game.cubeRolling = game.dice.AddComponent<CubeRolling> ();
		// DicePattern11 to 16 sit at x 0 to 10, y -8, and DicePattern21 to 26 at x 14 to 24, y 18.
		game.dicePattern1 = Enumerable.Range (1, 6).Select (n => Make ("DicePattern1" + n, 2 * n - 2, -8)).ToArray ();
		game.dicePattern2 = Enumerable.Range (1, 6).Select (n => Make ("DicePattern2" + n, 12 + 2 * n, 18)).ToArray ();
		game.cubeRolling1 = game.dicePattern1.Select (d => d.AddComponent<CubeRolling> ()).ToArray ();
		game.cubeRollingPC = game.dicePattern2.Select (d => d.AddComponent<CubeRolling> ()).ToArray ();
		foreach (GameObject d in game.dicePattern1.Concat (game.dicePattern2)) {
			// The first 12 characters, DicePattern1 or DicePattern2, become the die's tag.
			d.tag = d.name.Substring (0, 12);
			d.AddComponent<BoxCollider> ();
			d.AddComponent<MeshRenderer> ();
		}
		foreach (GameObject p in game.dicePos) {
			p.tag = "DicePos";
			p.AddComponent<BoxCollider2D> ();
		}
		// The marker template carries the PossibleField tag that Show and the tests search for;
		// the joker effects get the Joker tag and GhostEffect stays untagged.
		game.possibleMove = Engine.Prefab ("possibleMove");
		game.possibleMove.tag = "PossibleField";
		game.possibleMove.AddComponent<BoxCollider2D> ();
		game.GhostEffect = Engine.Prefab ("GhostEffect");
		game.Joker_Dice_G = Engine.Prefab ("Joker_Dice_G");
		game.Joker_Dice_B = Engine.Prefab ("Joker_Dice_B");
		foreach (GameObject effect in new[] { game.GhostEffect, game.Joker_Dice_G, game.Joker_Dice_B }) {
			effect.AddComponent<Shake> ();
			if (effect != game.GhostEffect)
				effect.tag = "Joker";
		}
		// Every other object, component and placeholder that a field names.
		foreach (FieldInfo f in typeof (PlayGame).GetFields ().Where (f => f.GetValue (game) == null)) {
			// A GameObject field gets a new object named after it; a Component field gets a new
			// object carrying that component; Image[] gets six images for names starting "iMenu"
			// and four otherwise; Sprite[] gets 25 for sprGiftNo and six otherwise; anything else
			// gets a Placeholder. Value-type fields are never null, so the timings and colour are
			// set afterwards.
			Type t = f.FieldType;
			if (t == typeof (GameObject))
				f.SetValue (game, new GameObject (f.Name));
			else if (t.IsSubclassOf (typeof (Component)))
				f.SetValue (game, new GameObject (f.Name).AddComponent (t));
			else if (t == typeof (Image[]))
				f.SetValue (game, Enumerable.Range (0, f.Name.StartsWith ("iMenu") ? 6 : 4).Select (i => new GameObject (f.Name + i).AddComponent<Image> ()).ToArray ());
			else if (t == typeof (Sprite[]))
				f.SetValue (game, Enumerable.Range (0, f.Name == "sprGiftNo" ? 25 : 6).Select (i => new Sprite { name = f.Name + i }).ToArray ());
			else
				f.SetValue (game, Placeholder (t, f.Name));
		}
		// The fill made goGift bare, and Press reads this Button's interactable before it calls
		// Gift_Control.
		game.goGift.AddComponent<Button> ();
		game.imgSpeaker.sprite = game.imgSpeaker_a.sprite = game.spSpeakerOn;
		foreach (SpriteRenderer r in GameObject.FindGameObjectsWithTag ("FieldPlaying").Select (f => f.GetComponent<SpriteRenderer> ()))
			r.sprite = game.sApple;
		foreach (SpriteRenderer r in game.srGiftNo1.Concat (game.srGiftNo2))
			r.sprite = game.sprGiftNo [0];
		// An alpha of 0.5 is what Show's "(dim)" check catches.
		game.cDice_NotActive = new Color (1, 1, 1, 0.5f);
		game.timeDelayRolling = 1f;
		game.timeDelayFind = 0.5f;
		game.timeDelayButton = 0.2f;
		// Everything is switched off only after it exists: canvasMain is left as the one active
		// canvas, dicePos1 is hidden so player 1's spot is active, and the pattern dice,
		// backgrounds, gift counters and turn markers start inactive.
		foreach (GameObject off in new[] { game.canvasStart, game.canvasMenu, game.canvasMenuApple, game.canvasComplete, game.dicePos [1], game.InTurn1, game.InTurn2,
		         game.dicePattern1_BG, game.dicePattern2_BG, game.completeGift }.Concat (game.dicePattern1).Concat (game.dicePattern2)
		         .Concat (game.srGiftNo1.Concat (game.srGiftNo2).Select (r => r.gameObject)))
			off.SetActive (false);
	}

	static UnityEngine.Object Placeholder (Type type, string name)
	{
		// Activator needs a public parameterless constructor; the field's name is set so that
		// Show's Name prints it.
		UnityEngine.Object made = (UnityEngine.Object)Activator.CreateInstance (type);
		made.name = name;
		return made;
	}
}
