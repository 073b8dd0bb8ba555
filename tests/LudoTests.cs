/*
 * Each test resets UtilsForGame, loads scene "Ludo" through Host and drives it the way a player
 * would: Host.Press calls PlayGame handlers (Throw1 to Throw6 give a chosen face), Host.Click
 * presses on named objects, and Host.Wait runs 0.02-second frames, so 1.1 seconds is 55 frames.
 * Results are read back through Host.game, as board codes such as P13 or T0 and as printed console
 * text. UtilsForGame, Host.game, Time.timeScale and Console.Out are shared statics, which is why
 * parallel runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test loads scene "Ludo" as the start does and plays it through frames, clicks and presses.
public class LudoTests {

	/// <summary>
	/// Read afresh each time, because a reload such as ButtonMenuOK builds a new PlayGame and a
	/// stored reference would point at the old one.
	/// </summary>
	static PlayGame game {
		get { return Host.game; }
	}

	// The stored settings of a new install, changed by set, then the scene; waits until player 1 may throw.
	static void Play (Action set = null, bool apple = false, bool firstRun = false, bool mobile = false)
	{
		// A first run starts on the menu, so no wait follows the load; otherwise 1.26 seconds (63
		// frames) run.
		UtilsForGame.IsFirstRun = firstRun;
		UtilsForGame.WinnerIs = 0;
		UtilsForGame.IsAudioOn = true;
		UtilsForGame.IsGift = UtilsForGame.IsBanana = UtilsForGame.IsJoker = false;
		UtilsForGame.NoTokens = 4;
		UtilsForGame.IsModePC_Human = true;
		UtilsForGame.PlayModePC = UtilsForGame.PlayMode1 = UtilsForGame.NoPattern = 1;
		// New arrays each time, so a test that replaces or changes them leaves nothing behind for
		// the next test.
		UtilsForGame.NoPC_Role = new[] { 1, 1, 1, 1 };
		UtilsForGame.No1_Role = new[] { 1, 1, 1, 1 };
		UtilsForGame.SpriteNoPC = new[] { 0, 1, 2, 3, 4, 5 };
		UtilsForGame.SpriteNo1 = new[] { 0, 1, 2, 3, 4, 5 };
		// set runs after the defaults, so it overrides them, and before the load, so the scene
		// reads its values.
		if (set != null)
			set ();
		// timeScale is global and is set back to 1 before every load.
		Time.timeScale = 1;
		Host.Load (apple, mobile);
		if (!firstRun)
			Host.Wait (1.26f);
	}

	// A fixed throw, then a click on that token's marker.
	static void Go (int face, int token = 0, float wait = 1)
	{
		// Throw plus the face, for example Throw6; after 55 frames the token's marker, PossibleMov
		// plus its index, is clicked, and capturing moves pass a final wait of 3 seconds.
		Host.Press ("Throw" + face);
		Host.Wait (1.1f);
		Host.Click ("PossibleMov" + token);
		Host.Wait (wait);
	}

	// Three throws without a 6 by a side with no token out.
	static void Miss ()
	{
		// With no token out, each Throw1 is a miss; the extra 0.5 seconds lets the turn pass, as
		// FixedThrowsShowTheirFaceAndThreeMissesPassTheTurn checks.
		for (int i = 0; i < 3; i++) {
			Host.Press ("Throw1");
			Host.Wait (1.1f);
		}
		Host.Wait (0.5f);
	}

	// Player 1's token 0 on P1, player 2's on P14, player 1 to throw.
	static void Meet ()
	{
		// A 6 brings a token out and the same side throws again, while a 1 moves it one field and
		// passes the turn, so each pair of calls belongs to one side.
		Go (6);
		Go (1);
		Go (6);
		Go (1);
	}

	static string Face (GameObject die)
	{
		return Host.Face (die.transform);
	}

	// The playing fields from P0: A an apple, B a banana, - nothing.
	static string Board ()
	{
		// Index k is field Pk, so "-AB" means P0 empty, an apple on P1 and a banana on P2.
		return string.Concat (game.fieldsPlaying.Select (f => f.GetComponent<SpriteRenderer> ()).Select (r => !r.enabled ? '-' : r.sprite == game.sApple ? 'A' : 'B'));
	}

	static string Printed (Action act)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so even a failing act
		// leaves the console as it was.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			act ();
		} finally {
			Console.SetOut (console);
		}
		return printed.ToString ();
	}

	[Fact]
	public void FirstStartShowsTheMenuAndOkStartsTheGame ()
	{
		Play (firstRun: true);
		Assert.True (game.canvasMenu.activeSelf);
		Assert.False (game.canvasMain.activeSelf);
		Assert.False (game.buttonCancel.interactable);
		// One press takes the token count from 4 to 1, as asserted after OK.
		Host.Press ("TokensNo_Control");
		// Kept to prove that OK reloads the scene with a new PlayGame.
		PlayGame menu = game;
		Host.Press ("ButtonMenuOK");
		Host.Wait (1.5f);
		Assert.NotSame (menu, game);
		Assert.Equal (1, UtilsForGame.NoTokens);
		Assert.True (game.canvasMain.activeSelf);
		Assert.False (game.canvasMenu.activeSelf);
		Assert.True (game.InTurn1.activeSelf);
		// With one token only token 0 starts at home; tokens 1 to 3 start in their target fields.
		Assert.Equal (new[] { "H0", "T1", "T2", "T3" }, game.status1);
	}

	[Fact]
	public void TwoPeopleThrowMoveCaptureAndFinish ()
	{
		Play (() => UtilsForGame.NoTokens = 1);
		// A click on dicePos0 throws at random, so only a 6 offers a marker; any other face is
		// followed by a fixed 6.
		Host.Click ("dicePos0");
		Assert.Equal ("rolling", Face (game.dice));
		Host.Wait (1.1f);
		string face = Face (game.dice);
		Assert.Equal (face == "6" ? "P0" : " ", game.goPossible [0]);
		if (face == "6") {
			Host.Click ("PossibleMov0");
			Host.Wait (1);
		} else {
			Go (6);
		}
		Assert.Equal ("P0", game.status1 [0]);
		Assert.True (game.InTurn1.activeSelf);
		Go (1);
		Assert.True (game.InTurn2.activeSelf);
		Assert.True (game.dicePos [1].activeSelf);
		// Player 2 enters at P13 and steps to P14; player 1 then goes 6 from P1 to P7 and keeps
		// the throw.
		Go (6);
		Go (1);
		Go (6);
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		Host.Click ("PossibleMov0");
		// Fifty single frames (one second) record the walk from P7, which must pass every field
		// from P8 to P13.
		List<Vector3> path = new List<Vector3> ();
		for (int i = 0; i < 50; i++) {
			Host.Wait (Host.FrameTime);
			path.Add (game.pieces1 [0].transform.position);
		}
		for (int k = 8; k <= 13; k++)
			Assert.Contains (game.fieldsPlaying [k].transform.position, path);
		// The 1 lands on P14 and sends player 2 home: status2 reads H0 and the piece is back on
		// its home field.
		Host.Press ("Throw1");
		Host.Wait (1.1f);
		Host.Click ("PossibleMov0");
		// While the token moves, up to 30 clicks on dicePos0 must not start a throw: the die keeps
		// showing 1.
		for (int i = 0; i < 30 && game.dicePos [0].activeSelf; i++) {
			Host.Click ("dicePos0");
			Assert.Equal ("1", Face (game.dice));
		}
		Host.Wait (3);
		Assert.Equal ("P14", game.status1 [0]);
		Assert.Equal ("H0", game.status2 [0]);
		Assert.Equal (game.fieldsHome2 [0].transform.position, game.pieces2 [0].transform.position);
		// Player 2 misses, player 1's 6 and 5 carry the token 11 more fields, player 2 misses
		// again, and then a 6 offers no marker while a 1 ends the game with player 1 first.
		Miss ();
		Go (6);
		Go (5);
		Miss ();
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		Assert.Equal (" ", game.goPossible [0]);
		Go (1);
		Assert.True (game.canvasComplete.activeSelf);
		Assert.False (game.canvasMain.activeSelf);
		Assert.Same (game.sprToken_G, game.iComplete_W1.sprite);
	}

	[Fact]
	public void FixedThrowsShowTheirFaceAndThreeMissesPassTheTurn ()
	{
		// Player 1 has no token out, so faces 1 to 3 are misses and pass the turn; 4 and 5 are
		// player 2's misses and the 6 offers player 2's entry field P13.
		Play ();
		for (int face = 1; face <= 6; face++) {
			Host.Press ("Throw" + face);
			Host.Wait (1.1f);
			Assert.Equal (face.ToString (), Face (game.dice));
			if (face == 3) {
				Host.Wait (0.5f);
				Assert.True (game.InTurn2.activeSelf);
			}
		}
		Assert.Equal ("P13", game.goPossible [0]);
	}

	[Fact]
	public void GuessModeStepIsTheClickedDiesFace ()
	{
		Play (() => UtilsForGame.PlayMode1 = 2);
		// In guess mode the single die is hidden and all six pattern dice show matCube_Hide.
		Assert.False (game.dice.activeSelf);
		Assert.All (game.dicePattern1, d => Assert.Same (game.matCube_Hide, d.GetComponent<MeshRenderer> ().material));
		foreach (string face in new[] { "6", "3" }) {
			// The six faces are a shuffle of 1 to 6; the die showing the wanted face is clicked,
			// so the 6 brings the token to P0 and the 3 moves it to P3.
			string[] faces = game.dicePattern1.Select (Face).ToArray ();
			Assert.Equal (new[] { "1", "2", "3", "4", "5", "6" }, faces.OrderBy (f => f));
			int die = Array.IndexOf (faces, face);
			Host.Click ("DicePattern1" + (die + 1));
			Assert.Same (game.matCube_Selected, game.dicePattern1 [die].GetComponent<MeshRenderer> ().material);
			Host.Wait (0.6f);
			Host.Click ("PossibleMov0");
			Host.Wait (1.2f);
		}
		Assert.Equal ("P3", game.status1 [0]);
	}

	[Fact]
	public void PatternModeDiceGiveTheFacesSetInTheMenu ()
	{
		Play (firstRun: true);
		// In dice mode this press leaves die 0 on sprite 0; after Toggle1Pattern five presses step
		// it to index 5, and one ButtonDicePC_2 press steps the computer's die 1 from 1 to 2.
		Host.Press ("ButtonDice1_1");
		Assert.Same (game.sprDice2D_1 [0], game.iMenu1Dice [0].sprite);
		Host.Press ("Toggle1Pattern");
		for (int i = 0; i < 5; i++)
			Host.Press ("ButtonDice1_1");
		Host.Press ("TogglePCPattern");
		Host.Press ("ButtonDicePC_2");
		Assert.Same (game.sprDice2D_1 [5], game.iMenu1Dice [0].sprite);
		Assert.Same (game.sprDice2D_2 [2], game.iMenuPCDice [1].sprite);
		Host.Press ("ButtonMenuOK");
		Host.Wait (1.5f);
		// A die shows its sprite index plus one, so index 5 gives 6 and index 2 gives 3; clicking
		// the 6 offers P0.
		Assert.Equal ("6", Face (game.dicePattern1 [0]));
		Assert.Equal ("3", Face (game.dicePattern2 [1]));
		Host.Click ("DicePattern11");
		Host.Wait (0.6f);
		Assert.Equal ("P0", game.goPossible [0]);
	}

	[Fact]
	public void ComputerThrowsAndMovesByItself ()
	{
		Play (() => {
			UtilsForGame.IsModePC_Human = false;
			UtilsForGame.IsJoker = true;
		});
		// After player 1's misses the computer gets 12 seconds, in which it uses its joker and
		// brings a token out by itself.
		Miss ();
		Host.Wait (12);
		Assert.False (game.goJoker2.activeSelf);
		Assert.StartsWith ("P", game.status2 [0]);

		// Here all the computer's pattern dice show 1; player 1's five 6s and a 2 must leave token
		// 0 in T0, and a Throw2 press and a click on DicePattern21 must leave the turn with player
		// 2.
		Play (() => {
			UtilsForGame.IsModePC_Human = false;
			UtilsForGame.PlayModePC = 3;
			UtilsForGame.SpriteNoPC = new[] { 0, 0, 0, 0, 0, 0 };
			UtilsForGame.NoTokens = 2;
		});
		foreach (int face in new[] { 6, 6, 6, 6, 6, 2 })
			Go (face);
		Host.Wait (6);
		Host.Press ("Throw2");
		Host.Wait (1.1f);
		Host.Click ("DicePattern21");
		Assert.Equal ("T0", game.status1 [0]);
		Assert.True (game.InTurn2.activeSelf);
	}

	[Theory]
	[InlineData (false, 0)]
	[InlineData (true, 1)]
	public void ComputerChoosesTheCapture (bool apple, int winner)
	{
		Play (() => {
			UtilsForGame.IsModePC_Human = false;
			UtilsForGame.PlayModePC = 3;
			// Indexes 5 and 0 give the computer three 6s and three 1s. Player 1 goes P0, P6, P12,
			// P14, and within 15 seconds the computer has one token on P19 and has captured on
			// P14, whatever the edition or WinnerIs.
			UtilsForGame.SpriteNoPC = new[] { 5, 5, 5, 0, 0, 0 };
			UtilsForGame.WinnerIs = winner;
		}, apple);
		Go (6);
		Go (6);
		Go (6);
		Go (2);
		Host.Wait (15);
		Assert.Equal ("P19", game.status2 [0]);
		Assert.Equal ("P14", game.status2 [1]);
		Assert.Equal ("H0", game.status1 [0]);
	}

	[Fact]
	public void JokerGivesOneSixForEachSide ()
	{
		Play (() => UtilsForGame.IsJoker = true);
		// The button hides at once, the effect copy exists 0.3 seconds later, the throw offers P0
		// as a 6 would, and 1.4 seconds after the press the copy is gone.
		Host.Press ("Joker1_Click");
		Assert.False (game.goJoker1.activeSelf);
		Host.Wait (0.3f);
		Assert.NotNull (GameObject.Find ("Joker_Dice_G(Clone)"));
		Host.Wait (0.8f);
		Assert.Equal ("P0", game.goPossible [0]);
		Host.Wait (0.3f);
		Assert.Null (GameObject.Find ("Joker_Dice_G(Clone)"));
		Host.Click ("PossibleMov0");
		Host.Wait (1);
		Go (1);
		// Player 1's 1 passes the turn, so this is player 2's joker, which offers its entry field
		// P13.
		Host.Press ("Joker2_Click");
		Host.Wait (1.1f);
		Assert.False (game.goJoker2.activeSelf);
		Assert.Equal ("P13", game.goPossible [0]);
	}

	[Fact]
	public void GhostHidesSupertokenSendsTheAttackerHomeZombieSpreads ()
	{
		Play (() => {
			// Role 2 gives player 1's token 0 the ghost sprite; after Meet that piece is inactive.
			UtilsForGame.No1_Role = new[] { 2, 1, 1, 1 };
			UtilsForGame.NoPC_Role = new[] { 4, 1, 1, 1 };
		});
		Assert.Same (game.sprKruhGhost_G, game.srPiece1 [0].sprite);
		Meet ();
		Assert.False (game.pieces1 [0].activeSelf);
		Go (6);
		Go (6);
		// Player 1 goes P1, P7, P13 and lands on player 2's role-4 token on P14, yet it is player
		// 1's token that goes home and the turn that passes.
		Go (1, 0, 3);
		Assert.Equal ("P14", game.status2 [0]);
		Assert.Equal ("H0", game.status1 [0]);
		Assert.True (game.pieces1 [0].activeSelf);
		Assert.True (game.InTurn2.activeSelf);

		// With role 3 the same moves capture player 2's token, which goes home carrying
		// sprKruhZombie_B.
		Play (() => UtilsForGame.No1_Role = new[] { 3, 1, 1, 1 });
		Meet ();
		Go (6);
		Go (6);
		Go (1, 0, 3);
		Assert.Equal ("H0", game.status2 [0]);
		Assert.Same (game.sprKruhZombie_B, game.srPiece2 [0].sprite);
	}

	[Fact]
	public void FewerTokensStartInTheTarget ()
	{
		Play (() => UtilsForGame.NoTokens = 2);
		// Tokens 2 and 3 start in T2 and T3 and their menu images are off; an untagged GhostEffect
		// copy appears on each of the four target fields and is gone within 0.2 seconds.
		Assert.Equal (new[] { "H0", "H0", "T2", "T3" }, game.status1);
		Assert.Equal (new[] { "H0", "H0", "T2", "T3" }, game.status2);
		Assert.Equal (game.fieldsTarget2 [3].transform.position, game.pieces2 [3].transform.position);
		Assert.False (game.iTokens1 [2].enabled);
		Vector3[] effects = GameObject.FindGameObjectsWithTag ("Untagged").Where (o => o.name == "GhostEffect(Clone)").Select (o => o.transform.position).ToArray ();
		foreach (GameObject target in new[] { game.fieldsTarget1 [2], game.fieldsTarget1 [3], game.fieldsTarget2 [2], game.fieldsTarget2 [3] })
			Assert.Contains (target.transform.position, effects);
		Host.Wait (0.2f);
		Assert.Null (GameObject.Find ("GhostEffect(Clone)"));
	}

	/// <summary>
	/// Start fields P0 and P13 stay empty. In the apple edition pattern 1 alternates apple and
	/// banana, 2 pairs them and 3 is all apples; without that edition the board is all apples.
	/// </summary>
	[Theory]
	[InlineData (true, 1, "-ABABABABABAB-ABABABABABAB")]
	[InlineData (true, 2, "-AABBAABBAABB-AABBAABBAABB")]
	[InlineData (true, 3, "-AAAAAAAAAAAA-AAAAAAAAAAAA")]
	[InlineData (false, 2, "-AAAAAAAAAAAA-AAAAAAAAAAAA")]
	public void GiftLaysApplesAndBananasByPattern (bool apple, int pattern, string board)
	{
		Play (() => {
			UtilsForGame.IsGift = UtilsForGame.IsBanana = true;
			UtilsForGame.NoPattern = pattern;
		}, apple);
		Assert.Equal (board, Board ());
		Assert.True (game.srGiftNo2 [3].gameObject.activeSelf);
	}

	[Fact]
	public void ApplesAreTakenBananasCostAndCapturesTakeTheVictimsApples ()
	{
		Play (() => UtilsForGame.IsGift = UtilsForGame.IsBanana = true, true);
		Meet ();
		// Landing on P1 and P14 took one apple each and left those fields empty.
		Assert.Same (game.sprGiftNo [1], game.srGiftNo1 [0].sprite);
		Assert.Same (game.sprGiftNo [1], game.srGiftNo2 [0].sprite);
		Assert.Equal ("--BABABABABAB--BABABABABAB", Board ());
		// Player 1 goes P1, P7 (an apple), P13 and captures on P14: 1 + 1 + the victim's 1 makes
		// 3, and player 2 drops to 0.
		Go (6);
		Go (6);
		Go (1, 0, 3);
		Assert.Same (game.sprGiftNo [3], game.srGiftNo1 [0].sprite);
		Assert.Same (game.sprGiftNo [0], game.srGiftNo2 [0].sprite);
		Miss ();
		// After player 2's misses, a 1 takes player 1 to P15: the banana there costs one apple, 3
		// down to 2, and P15 then holds an apple.
		Go (1);
		Assert.Same (game.sprGiftNo [2], game.srGiftNo1 [0].sprite);
		Assert.Equal ('A', Board () [15]);
	}

	/// <summary>
	/// One token each and apples on every field; the same twelve throws end the game, and only
	/// WinnerIs changes which token is shown first and the two apple counts.
	/// </summary>
	[Theory]
	[InlineData (0, "sprToken_G", "2", "4")]
	[InlineData (1, "sprToken_G", "2", "0")]
	[InlineData (2, "sprToken_B", "4", "2")]
	public void WinnerRuleDecidesTheCompleteScreen (int winner, string first, string apples1, string apples2)
	{
		Play (() => {
			UtilsForGame.IsGift = true;
			UtilsForGame.NoTokens = 1;
			UtilsForGame.NoPattern = 3;
			UtilsForGame.WinnerIs = winner;
		}, true);
		foreach (int face in new[] { 6, 1, 6, 6, 6, 6, 1, 6, 6, 6, 6, 1 })
			Go (face);
		Assert.True (game.canvasComplete.activeSelf);
		Assert.True (game.completeGift.activeSelf);
		Assert.Equal (first, game.iComplete_W1.sprite.name);
		Assert.Equal (apples1, game.txtWinner1.text);
		Assert.Equal (apples2, game.txtWinner2.text);
	}

	[Fact]
	public void MenuPausesAndCancelBringsBackTheStoredSettings ()
	{
		Play ();
		// The menu opens while the token is still moving from P0 to P6; the token stays still for
		// a second, and Cancel undoes the three setting changes and lets the move finish on P6.
		Go (6);
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		Host.Click ("PossibleMov0");
		Host.Press ("B_Menu_Play");
		Host.Wait (0.3f);
		Assert.True (game.canvasMenu.activeSelf);
		Assert.False (game.canvasMain.activeSelf);
		Vector3 paused = game.pieces1 [0].transform.position;
		Host.Wait (1);
		Assert.Equal (paused, game.pieces1 [0].transform.position);
		Assert.NotEqual (game.fieldsPlaying [6].transform.position, paused);
		Host.Press ("TokensNo_Control");
		Host.Press ("Joker_Control");
		Host.Press ("SetTokenPC_1");
		Assert.Equal ("1x", game.txtToken.text);
		Assert.False (game.iTokens1 [1].enabled);
		Assert.Equal ("On", game.txtJoker.text);
		Assert.Same (game.sprGhost_B, game.iTokensPC [0].sprite);
		Host.Press ("ButtonMenuCancel");
		Assert.True (game.canvasMain.activeSelf);
		Host.Wait (1);
		Assert.Equal ("P6", game.status1 [0]);
		Host.Press ("B_Menu_Play");
		Host.Wait (0.3f);
		Assert.Equal ("4x", game.txtToken.text);
		Assert.Equal ("Off", game.txtJoker.text);
		Assert.Same (game.sprToken_B, game.iTokensPC [0].sprite);
	}

	[Fact]
	public void SoundOnAndOff ()
	{
		// The source is stopped before the move, so isPlaying shows that the arrival started
		// acTokenSucc again.
		Play (() => UtilsForGame.No1_Role = new[] { 2, 1, 1, 1 });
		AudioSource sound = game.GetComponent<AudioSource> ();
		Miss ();
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		sound.Stop ();
		Host.Click ("PossibleMov0");
		Host.Wait (1);
		Assert.Same (game.acTokenSucc, sound.clip);
		Assert.True (sound.isPlaying);
		// With sound off, a click on dicePos1 starts no dice sound; switching sound back on plays
		// acClick.
		Host.Press ("SetAudio");
		Assert.Same (game.spSpeakerOff, game.imgSpeaker.sprite);
		Assert.False (UtilsForGame.IsAudioOn);
		game.asDice.Stop ();
		Host.Click ("dicePos1");
		Assert.False (game.asDice.isPlaying);
		Host.Press ("SetAudio");
		Assert.Same (game.spSpeakerOn, game.imgSpeaker.sprite);
		Assert.True (UtilsForGame.IsAudioOn);
		Assert.Same (game.acClick, sound.clip);
	}

	[Fact]
	public void CompleteScreenOkReturnsToTheMenuAndShowsTheInterstitial ()
	{
		Play (() => UtilsForGame.NoTokens = 1);
		// The output printed while the game ends must finish with the bottom banner hidden; OK
		// then opens the menu with Cancel disabled and shows the interstitial.
		string printed = Printed (() => {
			foreach (int face in new[] { 6, 6, 6, 6, 6, 2 })
				Go (face);
		});
		Assert.EndsWith ("Bottom: hidden\n", printed.Replace ("\r", ""));
		Assert.True (game.canvasComplete.activeSelf);
		printed = Printed (() => {
			Host.Press ("ButtonComplete_OK");
			Host.Wait (0.5f);
		});
		Assert.True (game.canvasMenu.activeSelf);
		Assert.False (game.canvasComplete.activeSelf);
		Assert.False (game.buttonCancel.interactable);
		Assert.Contains ("[ad] interstitial YOUR_LUDO_ANDROID_INTERSTITIAL_AD_UNIT_ID: shown", printed);
	}

	[Fact]
	public void StartScreenPlayStartsTheGame ()
	{
		Play (firstRun: true);
		string printed = Printed (() => {
			Host.Press ("ButtonStart_Play");
			Host.Wait (1.5f);
		});
		Assert.True (game.canvasMain.activeSelf);
		Assert.True (game.InTurn1.activeSelf);
		Assert.Contains ("[ad] banner YOUR_LUDO_ANDROID_BANNER_BOTTOM_AD_UNIT_ID at Bottom: shown", printed);
	}

	[Fact]
	public void BannerShowsHidesInTheMenuShowsOnCancelAndIsDestroyedOnUnload ()
	{
		// In the apple edition the banner is at the top; quitting adds the final hidden and
		// destroyed banner lines and destroys the interstitial.
		Play (() => UtilsForGame.PlayMode1 = 2, true);
		string printed = Printed (() => {
			Host.Wait (0.5f);
			Host.Press ("B_Menu_Play");
			Host.Wait (0.3f);
			Host.Press ("ButtonMenuCancel");
			Host.Wait (1.5f);
			Application.Quit ();
		});
		string banner = "[ad] banner YOUR_LUDOAB_ANDROID_BANNER_TOP_AD_UNIT_ID at Top: ";
		Assert.Equal (new[] { "shown", "hidden", "shown", "shown", "hidden", "destroyed" }.Select (s => banner + s).Append ("[ad] interstitial YOUR_LUDOAB_ANDROID_INTERSTITIAL_AD_UNIT_ID: destroyed"), printed.Split (new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void OwnTokenBlocksAndTheTargetRowHasNoFifthField ()
	{
		Play ();
		// With token 0 on P0, a 6 offers only P6, because token 1 can't enter onto its own token.
		Go (6);
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		Assert.Equal (new[] { "P6", " ", " ", " " }, game.goPossible);
		Host.Click ("PossibleMov0");
		Host.Wait (1);
		Go (6);
		Go (6);
		Go (6);
		// Token 0 is now on P24, and a 6 would pass its last target field, so only token 1 may
		// enter.
		Host.Press ("Throw6");
		Host.Wait (1.1f);
		Assert.Equal (new[] { " ", "P0", " ", " " }, game.goPossible);
	}

	[Fact]
	public void PlayerTwoGoesRoundTheCornerIntoItsTarget ()
	{
		Play (() => UtilsForGame.NoTokens = 1);
		// Player 2 enters at P13, goes to P19 and P25, then wraps to P5 (25 + 6 − 26); a 6 to P11
		// and then a 2 end the game with player 2 first.
		Miss ();
		Go (6);
		Go (6);
		Go (6);
		Go (6);
		Assert.Equal ("P5", game.status2 [0]);
		Assert.Equal (game.fieldsPlaying [5].transform.position, game.pieces2 [0].transform.position);
		Go (6);
		Go (2);
		Assert.True (game.canvasComplete.activeSelf);
		Assert.Same (game.sprToken_B, game.iComplete_W1.sprite);
	}

	[Fact]
	public void PlayerTwoCapturesOnPlayerOnesStartField ()
	{
		Play ();
		// Player 1 leaves token 0 on P7 and token 1 on P0; player 2's 6, 6, 6, 1 go P13, P19, P25,
		// P0 and capture token 1 on player 1's start field.
		Go (6);
		Go (6);
		Go (6, 1);
		Go (1);
		Go (6);
		Go (6);
		Go (6);
		Go (1, 0, 3);
		Assert.Equal ("P0", game.status2 [0]);
		Assert.Equal ("H1", game.status1 [1]);
		Assert.Equal (game.fieldsHome1 [1].transform.position, game.pieces1 [1].transform.position);
		Assert.True (game.InTurn1.activeSelf);
	}

	[Fact]
	public void OnMobileATouchMovesTheToken ()
	{
		// On the mobile platform a touch brings the token out just as a click does.
		Play (mobile: true);
		Go (6);
		Assert.Equal ("P0", game.status1 [0]);
	}

	[Fact]
	public void AppleEditionFirstStartCountsApplesAtHome ()
	{
		Play (firstRun: true, apple: true);
		// The winner rule cycles from More Apples At Home to More Apples to First Tokens, and
		// First Tokens is saved as WinnerIs 0; with gifts switched back off, only bananas go on
		// the board.
		Assert.True (game.canvasMenuApple.activeSelf);
		Assert.Equal ("More Apples At Home", game.txtWinnerGame.text);
		Assert.Equal ("On", game.txtBanana.text);
		Host.Press ("Gift_Control");
		Assert.Equal ("On", game.txtGift_a.text);
		Host.Press ("Winner_Control");
		Assert.Equal ("More Apples", game.txtWinnerGame.text);
		Host.Press ("Winner_Control");
		Assert.Equal ("First Tokens", game.txtWinnerGame.text);
		Host.Press ("Gift_Control");
		Assert.Equal ("Off", game.txtGift_a.text);
		Host.Press ("ButtonMenuOK");
		Host.Wait (1.5f);
		Assert.Equal (0, UtilsForGame.WinnerIs);
		Assert.Equal ("--B-B-B-B-B-B--B-B-B-B-B-B", Board ());
	}

	[Fact]
	public void RandomThrowsFollowTheThrowTableRoundItsEnd ()
	{
		// Throws are random, one per turn, up to 62 faces. The test passes if some start offset
		// makes every face match the table read in a circle of 59, except at positions whose index
		// is a multiple of 3, which go unchecked; from start 57, face 2 falls on index 0
		// (unchecked) and face 3 on index 1.
		string table = "351264236154621435126435245613546132451263146253261435216534";
		Play ();
		string faces = "";
		while (faces.Length < 62 && !game.canvasComplete.activeSelf) {
			// The active spot belongs to the side that throws next, so clicking it plays both
			// sides.
			Host.Click (game.dicePos.First (p => p.activeSelf).name);
			Host.Wait (1.1f);
			faces += Face (game.dice);
			GameObject marker = GameObject.FindGameObjectsWithTag ("PossibleField").FirstOrDefault ();
			if (marker != null)
				Host.Click (marker.name);
			Host.Wait (3);
		}
		Assert.Contains (Enumerable.Range (0, 59), start => Enumerable.Range (0, faces.Length).All (k => (start + k) % 59 % 3 == 0 || faces [k] == table [(start + k) % 59]));
	}
}
