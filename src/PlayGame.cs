/*
 * Plays a two-sided board race on a shared 26-field loop, with four home slots and four target
 * slots per side, plus the settings menu, item pickups and the computer opponent. On each turn a
 * roll sets step. PossibleField then copies the active side into the Temp arrays and spawns move
 * markers, MakeStep plans a route, and Update calls IsMoving until the move ends, captures or
 * hands the turn on through SetDice. Positions are strings: "H" for home, "P" plus a loop field
 * index, or "T" plus a target slot index. Menu edits stay in temporary fields until they are
 * written to UtilsForGame, just before the scene reloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayGame : MonoBehaviour {
	
	/// <summary>
	/// noTokens is the number of tokens per side in play, cycled 1 to 4 by TokensNo_Control.
	/// noPattern picks one of the three item layouts built in SetFieldsPlaying.
	/// </summary>
	private int noTokens = 4, noPattern = 1;
	private bool isOnlyLudo;
	/// <summary>
	/// winnerIs selects how SetWinner decides the result: 0 keeps the side that finished, 1
	/// compares apples carried by tokens already in target, and 2 compares all apples carried.
	/// </summary>
	private int winnerIs = 0;
	private bool isJoker = false;
	private bool isGift = false;
	private bool isBanana = false;
	public GameObject goJoker1, goJoker2, goGift;
	public Text txtToken, txtJoker, txtGift, txtWinnerGame, txtToken_a, txtJoker_a, txtGift_a, txtBanana, txtPattern;
	/// <summary>
	/// piece is the index 0 to 3 of the token being moved on the active side. startOfCircle is that
	/// side's entry field, 0 or 13, and is set by PossibleField and GoHome.
	/// </summary>
	private int indexRandom, piece, startOfCircle;
	/// <summary>
	/// Sixty throw values that RandomThrow cycles through. SetRandomThrow fills the array, and a
	/// wrap of indexRandom refreshes every third slot.
	/// </summary>
	private int[] randomThrow = new int[60];
	/// <summary>
	/// Update polls these two flags every frame and keeps calling IsMoving or IsMovingHome until
	/// the flag is cleared.
	/// </summary>
	public bool isMoving, isMovingHome;
	/// <summary>
	/// The side whose turn it is, 1 or 2. Side 2 is played by RunAI when isModePC_Human is false.
	/// Side 2 uses the "_B" sprites, side 1 the "_G" sprites.
	/// </summary>
	private int piecePool = 1;
	public float timeDelayRolling, timeDelayFind, timeDelayButton;
	public GameObject InTurn1, InTurn2;
	public CubeRolling cubeRolling;
	public CubeRolling[] cubeRollingPC;
	public CubeRolling[] cubeRolling1;
	/// <summary>
	/// For side 2: in pattern mode, the cube whose face is used next; in guess mode, the cube
	/// holding the computer's throw.
	/// </summary>
	private int cubePatternPC;
	public Material matCube_Hide, matCube_Selected, matCube_Unhide;
	public GameObject dice;
	public GameObject[] dicePos;
	public GameObject[] pieces1, pieces2;
	public GameObject possibleMove;
	public SpriteRenderer[] srPiece1, srPiece2, srGiftNo1, srGiftNo2;
	public GameObject dicePattern1_BG, dicePattern2_BG;
	public GameObject[] dicePattern1, dicePattern2;
	public Color cDice_NotActive;
    public Sprite sBanana, sApple;
    /// <summary>
    /// Index of the hop the moving token heads for. It is a loop field index or a target slot
    /// index, depending on the current prefix in statusTemp.
    /// </summary>
    int posInArray;
	/// <summary>
	/// 26 for side 1 and 13 for side 2. A token standing on field endOfCircle - 1 steps into its
	/// target slots next, instead of onward along the loop.
	/// </summary>
	private int endOfCircle = 26;
	public GameObject canvasStart, canvasComplete;
	/// <summary>
	/// These Temp arrays point at the active side's pieces, renderers, home fields and target
	/// fields. PossibleField and GoHome fill them, so the movement code can run without checking
	/// which side is active.
	/// </summary>
	GameObject[] pTemp = new GameObject[4];
	SpriteRenderer[] srPiecesTemp = new SpriteRenderer[4];
	GameObject[] fieldsHomeTemp = new GameObject[4];
	GameObject[] fieldsTargetTemp = new GameObject[4];
	/// <summary>
	/// The pattern cube last highlighted as selected. It stays null until a cube is picked, which
	/// is why SetDice wraps its reset in try/catch.
	/// </summary>
	GameObject diceToHide;
	MeshRenderer mrDiceToHide;
	public GameObject[] fieldsHome1, fieldsTarget1, fieldsHome2, fieldsTarget2;
    public GameObject[] fieldsPlaying = new GameObject[26];
    /// <summary>
    /// One renderer per loop field, showing that field's item. SetFieldsPlaying fills it at the
    /// same index as fieldsPlaying.
    /// </summary>
    SpriteRenderer[] srFieldsPlaying = new SpriteRenderer[26];
    /// <summary>
    /// Per-token positions of side 1, side 2 and the active side's working copy. IsMoving and
    /// IsMovingHome copy statusTemp back into status1 or status2 when a move ends.
    /// </summary>
    public string[] status1 = new string[4];
	public string[] status2 = new string[4];
	public string[] statusTemp = new string[4];
	/// <summary>
	/// Destination status of the current move. It is only written into statusTemp when the final
	/// hop is reached.
	/// </summary>
	string statusPiece;
	/// <summary>
	/// Per token: whether PossibleField found a legal move, and the destination string of that
	/// move. The two AI decision methods read these arrays.
	/// </summary>
	public bool[] statusPossible = new bool[4];
	public string[] goPossible = new string[4];
	/// <summary>
	/// Apples carried by each token of side 1 and side 2. They are counted in GiftManager, moved on
	/// capture in GiftManager_Opp, and summed in SetWinner.
	/// </summary>
	int[] giftPiece1 = new int[4], giftPiece2 = new int[4];
	/// <summary>
	/// Throws left to get a 6 while no token is on the loop. It starts at 3, so a side gets three
	/// attempts before the turn passes.
	/// </summary>
	int waitingFor6 = 3;
    /// <summary>
    /// Hidden values 1 to 6 shuffled onto the six guess cubes of each side by UseGuess_Human.
    /// FindButton reads them as the throw.
    /// </summary>
    int[] cubePatterns2 = new int[6], cubePatterns1 = new int[6];
	MeshRenderer[] mrDicePattern1 = new MeshRenderer[6];
	MeshRenderer[] mrDicePattern2 = new MeshRenderer[6];
	/// <summary>
	/// moveToNext is the position of the next single-field hop; moveToTarget is the final position.
	/// The move ends when both are equal and the token has reached them.
	/// </summary>
	Vector3 moveToNext=Vector3.zero, moveToTarget;
	/// <summary>
	/// Movement speed in world units per second, scaled by Time.deltaTime in IsMoving and
	/// IsMovingHome.
	/// </summary>
	float speedToken = 25;
	bool isMenu = false, isMobile, isAudioOn, canThrow, canMove;
	public Sprite[] sprDice2D_1, sprDice2D_2;
	public Image[] iMenu1Dice, iMenuPCDice;
	public GameObject canvasMain, canvasMenu, canvasMenuApple;
	public Button buttonCancel, buttonCancel_a;
	public Image buttonCancel_BG, buttonCancel_BG_a;
	public Toggle menuPC_Human, menuPC_Human_a, menuPC_Computer, menuPC_Computer_a;
	public Toggle menuPCDice, menuPCGuess, menuPCPattern, menu1Dice, menu1Guess, menu1Pattern;
    public Image[] iTokensPC, iTokensPC_a, iTokens1, iTokens1_a;
    /// <summary>
    /// Face index 0 to 5 per pattern cube; the throw value is the index plus one. The Temp copies
    /// are what the menu buttons edit before ButtonMenuOK_Now commits them.
    /// </summary>
    int[] spriteNoPC = new int[] { 0, 1, 2, 3, 4, 5 }, 
		spriteNoPCTemp = new int[] { 0, 1, 2, 3, 4, 5 }, 
		spriteNo1 = new int[] { 0, 1, 2, 3, 4, 5 }, 
		spriteNo1Temp = new int[] { 0, 1, 2, 3, 4, 5 };
	bool isModePC_HumanTemp;
	/// <summary>
	/// Throw mode per side: 1 uses the rolling die, 2 the shuffled hidden cubes, 3 the fixed
	/// pattern cubes. The Temp copies hold menu choices not yet committed.
	/// </summary>
	int playModePC, playModePCTemp, playMode1, playMode1Temp;
	/// <summary>
	/// Role per token: 1 classic, 2 ghost, 3 zombie, 4 supertoken, matching the sprites chosen in
	/// InitGame and SetSprTokenPC.
	/// </summary>
	private int[] noPC_Role = new int[] { 1, 1, 1, 1 }, no1_Role = new int[] { 1, 1, 1, 1 };
    /// <summary>
    /// isModeGhost is true while the moving token has role 2, so IsMoving knows to hide it again
    /// when it lands on the loop.
    /// </summary>
    bool isModeGhost = false, isModePC_Human = true;
	public Sprite sprKruhClassic_B, sprKruhClassic_G, sprKruhGhost_B, sprKruhGhost_G, sprKruhZombie_G, sprKruhZombie_B, sprKruhSupertoken_G, sprKruhSupertoken_B;
	public GameObject GhostEffect;
	public GameObject Joker_Dice_G, Joker_Dice_B;
	public Sprite[] sprGiftNo;
	public Image iComplete_W1, iComplete_W2;
	public Sprite sprToken_G, sprToken_B, sprGhost_G, sprGhost_B, sprZombie_G, sprZombie_B, sprSupertoken_G, sprSupertoken_B;
	public Text txtWinner1, txtWinner2;
	public GameObject completeGift;
	/// <summary>
	/// isHitSupertoken marks a move where a non-supertoken lands on an opposing role-4 token; the
	/// mover is then sent home instead. isPlayedSucc stops the success clip from playing twice for
	/// one move.
	/// </summary>
	bool isHitSupertoken = false, isPlayedSucc = false;
	public AudioSource asBG;
	private AudioSource asThis;
	public AudioSource asDice, asToken;
	public Image imgSpeaker, imgSpeaker_a;
	public Sprite spSpeakerOn, spSpeakerOff;
	public AudioClip acClick, acTokenMove, acTokenSucc, acGhostMove, acZombieMove, acSupertokenMove;
	public GoogleMobileAdsScript googleAD;

	/// <summary>
	/// Item on each loop field: 0 none, 1 apple, 2 banana. GiftManager reads and changes it, and
	/// the MoreApples AI looks ahead with it.
	/// </summary>
	private int[] giftItem = new int[26];
    /// <summary>
    /// Value of the current throw, 1 to 6. PossibleField, MakeStep and the turn hand-over read it;
    /// a 6 keeps the turn with the same side.
    /// </summary>
    private int step;

	void Start ()
	{
		// All settings come from UtilsForGame statics. The menu writes them back before reloading
		// the scene, so a fresh Start sees the new choices.
		isOnlyLudo = UtilsForGame.IsOnlyLudo;
        winnerIs = UtilsForGame.WinnerIs;
		isMobile = UtilsForGame.IsMobile ();
        isAudioOn = UtilsForGame.IsAudioOn;
        isGift = UtilsForGame.IsGift;
		noTokens = UtilsForGame.NoTokens;
		isJoker = UtilsForGame.IsJoker;
		// The roles are copied into local arrays, so cycling them in the menu does not change the
		// stored values until OK is pressed.
		System.Array.Copy (UtilsForGame.NoPC_Role, noPC_Role, 4);
		System.Array.Copy (UtilsForGame.No1_Role, no1_Role, 4);
        isModePC_Human = UtilsForGame.IsModePC_Human;
		playModePC = UtilsForGame.PlayModePC;
		playMode1 = UtilsForGame.PlayMode1;
		noPattern = UtilsForGame.NoPattern;
		// The menu toggles edit these Temp copies. The live modes keep driving the running game
		// until ButtonMenuOK_Now persists the Temp values and reloads.
		playModePCTemp = playModePC;
		playMode1Temp = playMode1;
        isModePC_HumanTemp = isModePC_Human;
		asThis = GetComponent<AudioSource> ();
		// In the item variant, the alternate UI controls replace the default references. Every
		// later method then writes to a single set of fields without checking the variant.
		if (!isOnlyLudo) {
			canvasMenu = canvasMenuApple;
			txtToken = txtToken_a;
			txtGift = txtGift_a;
			txtJoker = txtJoker_a;
			menuPC_Human = menuPC_Human_a;
			menuPC_Computer = menuPC_Computer_a;
			buttonCancel = buttonCancel_a;
			buttonCancel_BG = buttonCancel_BG_a;
			imgSpeaker = imgSpeaker_a;
			System.Array.Copy (iTokensPC_a, iTokensPC, 4);
			System.Array.Copy (iTokens1_a, iTokens1, 4);
			// On the very first run apples and bananas are switched on and winnerIs is set to 1,
			// and these values are stored at once.
			if (UtilsForGame.IsFirstRun) {
				isGift = true;
				UtilsForGame.IsGift = isGift;
				isBanana = true;
				UtilsForGame.IsBanana = isBanana;
				winnerIs = 1;
				UtilsForGame.WinnerIs = winnerIs;
			} else {
				isBanana = UtilsForGame.IsBanana;
				isGift = UtilsForGame.IsGift;
			}
			if (isGift) {
				txtGift.text = "On";
			} else {
				txtGift.text = "Off";
			}
			if (isBanana) {
				txtBanana.text = "On";
			} else {
				txtBanana.text = "Off";
			}
			// Winner modes 1 and 2 count apples, so the gift toggle is locked for them and
			// unlocked only for mode 0.
			switch (winnerIs) {
			case 0:
				txtWinnerGame.text = "First Tokens";
				goGift.GetComponent<Button> ().interactable = true;
				break;
			case 1:
				txtWinnerGame.text = "More Apples At Home";
				goGift.GetComponent<Button> ().interactable = false;
				break;
			case 2:
				txtWinnerGame.text = "More Apples";
				goGift.GetComponent<Button> ().interactable = false;
				break;
			}
		}
		isMoving = false;
		isMovingHome = false;
		// On the first run only the menu is opened, with cancel disabled. No board is built here,
		// so the player has to confirm, and that reloads the scene through the other branch.
		if (UtilsForGame.IsFirstRun) {
			UtilsForGame.IsFirstRun = false;
			canMove = false;
			isMenu = true;
			MenuSettings ();
			buttonCancel.interactable = false;
			buttonCancel_BG.color = new Color32 (0xFF, 0xFF, 0xFF, 0x80);
			canvasMain.SetActive (false);
			canvasMenu.SetActive (true);
		} else {
			// Fields must be mapped and the cube renderers fetched before InitGame, because
			// InitGame and UseGuess_Human use both.
			SetFieldsPlaying ();
			SetRandomThrow ();
			for (int i = 0; i < dicePattern1.Length; i++) {
				mrDicePattern1 [i] = dicePattern1 [i].GetComponent<MeshRenderer> ();
				mrDicePattern2 [i] = dicePattern2 [i].GetComponent<MeshRenderer> ();
			}
			canMove = true;
			isMenu = false;

			// The saved pattern faces must be in place before InitGame rotates the pattern cubes
			// to match them.
			System.Array.Copy (UtilsForGame.SpriteNoPC, spriteNoPC, 6);
			System.Array.Copy (UtilsForGame.SpriteNo1, spriteNo1, 6);

			// A bottom banner is requested when side 1 uses the die, otherwise a top banner when
			// side 2 does. Invoke delays both requests.
			if (UtilsForGame.PlayMode1 == 1) {
				Invoke ("ReqBanner_Bottom", 1f);
			} else if (UtilsForGame.PlayModePC == 1) {
				Invoke ("ReqBanner_Top", 1f);
			}
			Invoke ("ReqInterstitial", 1.5f);
			InitGame ();
			canvasMain.SetActive (true);
			// StartPlay runs after 1.2 seconds. It enables the first throw and parks unused
			// tokens.
			Invoke ("StartPlay", 1.2f);
		}
	}

	void Update ()
	{
		// Clicks are only polled while a throw or a move can be accepted. Movement runs every
		// frame while its flag is set.
		if (canThrow || canMove) {
			CheckButton ();
		}
		if (isMoving) {
			IsMoving ();
		}
		if (isMovingHome) {
			IsMovingHome ();
		}
	}

	void ReqBanner_Top ()
	{
		googleAD.RequestBanner_Top ();
	}

	void ReqBanner_Bottom ()
	{
		googleAD.RequestBanner_Bottom ();
	}

	void ReqInterstitial ()
	{
		googleAD.RequestInterstitial ();
	}

	void CheckButton ()
	{
		// On desktop a left-button press selects; on mobile every touch that ended this frame
		// does. Both are ignored while the menu is open.
		if (!isMobile) {
			if (Input.GetMouseButtonDown (0) & !isMenu) {
				FindButton (Input.mousePosition);
			}
		} else {
			if ((Input.touchCount > 0) & !isMenu) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch (i);
					if (touch.phase == TouchPhase.Ended) {
						FindButton (touch.position);
					}
				}
			}
		}
	}

	void FindButton (Vector3 pos)
	{
		// A 2D raycast with a zero direction returns the 2D collider under the screen point, which
		// is either the die position or a move marker.
		RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (pos), Vector2.zero);
		if (hit) {
			string name = hit.collider.gameObject.name;
			string tag = hit.collider.gameObject.tag;
			// Throw_Off clears canThrow before the roll, so another tap during the rolling delay
			// cannot start a second throw.
			if (canThrow && tag == "DicePos") {
				Throw_Off ();
                int t = RandomThrow ();
                if (isAudioOn)
                    asDice.Play();
                // The cube is turned to show t. PossibleField runs after timeDelayRolling, which
                // lets the roll animation finish first.
                switch (t) {
                    case 1:
                        cubeRolling.Set1();
                        break;
                    case 2:
                        cubeRolling.Set2();
                        break;
                    case 3:
                        cubeRolling.Set3();
                        break;
                    case 4:
                        cubeRolling.Set4();
                        break;
                    case 5:
                        cubeRolling.Set5();
                        break;
                    case 6:
                        cubeRolling.Set6();
                        break;
                }
				step = t;
				Invoke ("PossibleField", timeDelayRolling);
			}
			if (canMove && tag == "PossibleField") {
				// Markers are only accepted from side 1 or from a human side 2. The computer's
				// moves come from RunAI_Coroutine instead.
				if ((piecePool == 1) || (piecePool == 2 && isModePC_Human)) {
					canMove = false;
					// InstPossible names each marker "PossibleMov" followed by the token index, so
					// the last character gives the piece index 0 to 3.
					piece = int.Parse (name.Substring (name.Length - 1, 1));
					MakeStep ();
				}
			}
		}
		// Pattern and guess cubes are 3D objects, so a second, physics raycast from the pointer
		// picks them.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit3D;
		if (Physics.Raycast (ray, out hit3D)) {
			string tag = hit3D.collider.gameObject.tag;
			string name1 = hit3D.collider.gameObject.name;
			if (tag == "DicePattern2" && piecePool == 2 && canThrow) {
				Throw_Off ();
				for (int i = 0; i < dicePattern2.Length; i++)
					mrDicePattern2 [i].material = matCube_Unhide;
				AudioClick_Play ();
                // The character at index 12 of the hit cube's name, minus one, selects which
                // renderer gets the selected material.
                mrDiceToHide = mrDicePattern2[int.Parse (hit3D.collider.name.Substring (12, 1)) - 1];
				mrDiceToHide.material = matCube_Selected;

				if (piecePool == 2) {
					if (playModePC == 2) {
						// In guess mode the throw is the hidden value shuffled onto that cube; in
						// pattern mode it is the cube's face index plus one.
						int i = int.Parse (name1.Substring ((name1.Length - 1), 1)) - 1;
						step = cubePatterns2 [i];
						Invoke ("PossibleField", timeDelayFind);
					} else if (playModePC == 3) {
						int i = int.Parse (name1.Substring ((name1.Length - 1), 1)) - 1;
						step = (spriteNoPC [i] + 1);
						Invoke ("PossibleField", timeDelayFind);
					}
				}
			}
			if (tag == "DicePattern1" && piecePool == 1 && canThrow) {
				Throw_Off ();
				for (int i = 0; i < dicePattern1.Length; i++)
					mrDicePattern1 [i].material = matCube_Unhide;
				AudioClick_Play ();
                mrDiceToHide = mrDicePattern1[int.Parse (hit3D.collider.name.Substring (12, 1)) - 1];
				mrDiceToHide.material = matCube_Selected;
				if (piecePool == 1) {
					if (playMode1 == 2) {
						int i = int.Parse (name1.Substring ((name1.Length - 1), 1)) - 1;
						step = cubePatterns1 [i];
						Invoke ("PossibleField", timeDelayFind);
					} else if (playMode1 == 3) {
						int i = int.Parse (name1.Substring ((name1.Length - 1), 1)) - 1;
						step = (spriteNo1 [i] + 1);
						Invoke ("PossibleField", timeDelayFind);
					}
				}
			}
		}
	}

	void StartPlay ()
	{
		Throw_On ();
		// With fewer than four tokens the extras of both sides are parked in target slots. With
		// four tokens the method returns early and skips the clip and the joker toggle, which
		// InitGame has already set.
		switch (noTokens) {
		case 1:
			ReplaceToken (2);
			ReplaceToken (3);
			ReplaceToken (4);
			break;
		case 2:
			ReplaceToken (3);
			ReplaceToken (4);
			break;
		case 3:
			ReplaceToken (4);
			break;
		case 4:
			return;
		}
		if (isAudioOn) {
			asThis.clip = acTokenSucc;
			asThis.Play ();
		}
		if (isJoker) {
			goJoker1.SetActive (true);
			goJoker2.SetActive (true);
		} else {
			goJoker1.SetActive (false);
			goJoker2.SetActive (false);
		}
	}

	void ReplaceToken (int replaceToken)
	{
		// Token n (1-based) takes target slot n-1. For example, noTokens 2 parks tokens 3 and 4 in
		// T2 and T3, leaving T0 and T1 free and keeping SetDice's all-in-target win check
		// reachable.
		status1 [replaceToken - 1] = "T" + (replaceToken - 1);
		status2 [replaceToken - 1] = "T" + (replaceToken - 1);

		GameObject t;
		t = Instantiate (GhostEffect);
		t.transform.position = pieces1 [replaceToken - 1].transform.position;
		t = Instantiate (GhostEffect);
		t.transform.position = pieces2 [replaceToken - 1].transform.position;
		t = Instantiate (GhostEffect);
		t.transform.position = fieldsTarget1 [replaceToken - 1].transform.position;
		t = Instantiate (GhostEffect);
		t.transform.position = fieldsTarget2 [replaceToken - 1].transform.position;
		// The effects are spawned at the old and new positions before the pieces jump, so both
		// places show the effect.
		pieces1 [replaceToken - 1].transform.position = fieldsTarget1 [replaceToken - 1].transform.position;
		pieces2 [replaceToken - 1].transform.position = fieldsTarget2 [replaceToken - 1].transform.position;
	}

	public void SetAudio ()
	{
		// The new audio state is stored in UtilsForGame at once. The click clip plays only when
		// sound is being switched on.
		if (isAudioOn) {
			isAudioOn = false;
			UtilsForGame.IsAudioOn = isAudioOn;
			imgSpeaker.sprite = spSpeakerOff;
		} else {
			isAudioOn = true;
			UtilsForGame.IsAudioOn = isAudioOn;
			imgSpeaker.sprite = spSpeakerOn;
			asThis.clip = acClick;
			asThis.Play ();
		}
	}

	public void TokensNo_Control ()
	{
		AudioClick_Play ();
		// Cycles 1, 2, 3, 4, then back to 1. The value only reaches the board after OK reloads the
		// scene.
		noTokens++;
		if (noTokens == 5) {
			noTokens = 1;
		}
		txtToken.text = noTokens.ToString () + "x";
		DisplayTokens ();
	}

	public void PatternNo_Control ()
	{
		AudioClick_Play ();
		// Cycles the item layout 1, 2, 3, then back to 1.
		noPattern++;
		if (noPattern == 4) {
			noPattern = 1;
		}
		txtPattern.text = "P" + noPattern.ToString ();
	}

	public void Joker_Control ()
	{
		AudioClick_Play ();
		if (!isJoker) {
			isJoker = true;
			txtJoker.text = "On";
		} else {
			isJoker = false;
			txtJoker.text = "Off";
		}
	}

	public void Gift_Control ()
	{
		AudioClick_Play ();
		if (!isGift) {
			isGift = true;
			txtGift.text = "On";
		} else {
			isGift = false;
			txtGift.text = "Off";
		}
	}

    public void Banana_Control()
    {
        AudioClick_Play();
        if (!isBanana)
        {
            isBanana = true;
            txtBanana.text = "On";
        }
        else
        {
            isBanana = false;
            txtBanana.text = "Off";
        }
    }

    public void Winner_Control ()
	{
		AudioClick_Play ();
		// Cycles winner mode 0, 1, 2, then back to 0. Modes 1 and 2 force items on and lock the
		// gift button; mode 0 unlocks it but leaves isGift as it is.
		switch (winnerIs) {
		case 0:
			winnerIs = 1;
			txtWinnerGame.text = "More Apples At Home";
			goGift.GetComponent<Button> ().interactable = false;
			txtGift.text = "On";
			isGift = true;
			break;
		case 1:
			winnerIs = 2;
			txtWinnerGame.text = "More Apples";
			goGift.GetComponent<Button> ().interactable = false;
			txtGift.text = "On";
			isGift = true;
			break;
		case 2:
			winnerIs = 0;
			txtWinnerGame.text = "First Tokens";
			goGift.GetComponent<Button> ().interactable = true;
			break;
		}
	}

	public void SetTokenPC_1 ()
	{
		// Cycles this token's role 1 to 4 and back to 1, then updates the icon and plays that
		// role's clip. The other SetToken methods do the same for their token and side.
		noPC_Role [0]++;
		if (noPC_Role [0] == 5) {
			noPC_Role [0] = 1;
		}
		SetSprTokenPC (0);
	}

	public void SetTokenPC_2 ()
	{
		noPC_Role [1]++;
		if (noPC_Role [1] == 5) {
			noPC_Role [1] = 1;
		}
		SetSprTokenPC (1);
	}

	public void SetTokenPC_3 ()
	{
		noPC_Role [2]++;
		if (noPC_Role [2] == 5) {
			noPC_Role [2] = 1;
		}
		SetSprTokenPC (2);
	}

	public void SetTokenPC_4 ()
	{
		noPC_Role [3]++;
		if (noPC_Role [3] == 5) {
			noPC_Role [3] = 1;
		}
		SetSprTokenPC (3);
	}

	void SetSprTokenPC (int tokenNo)
	{
		// Picks the side-2 icon and sound for the token's new role. A role outside 1 to 4 changes
		// nothing.
		switch (noPC_Role [tokenNo]) {
		case 1:
			iTokensPC [tokenNo].sprite = sprToken_B;
			AudioClick_Play ();
			break;
		case 2:
			iTokensPC [tokenNo].sprite = sprGhost_B;
			AudioGhost_Move ();
			break;
		case 3:
			iTokensPC [tokenNo].sprite = sprZombie_B;
			AudioZombie_Move ();
			break;
		case 4:
			iTokensPC [tokenNo].sprite = sprSupertoken_B;
			AudioSupertoken_Move ();
			break;
		}
	}

	public void SetToken1_1 ()
	{
		no1_Role [0]++;
		if (no1_Role [0] == 5) {
			no1_Role [0] = 1;
		}
		SetSprToken1 (0);
	}

	public void SetToken1_2 ()
	{
		no1_Role [1]++;
		if (no1_Role [1] == 5) {
			no1_Role [1] = 1;
		}
		SetSprToken1 (1);
	}

	public void SetToken1_3 ()
	{
		no1_Role [2]++;
		if (no1_Role [2] == 5) {
			no1_Role [2] = 1;
		}
		SetSprToken1 (2);
	}

	public void SetToken1_4 ()
	{
		no1_Role [3]++;
		if (no1_Role [3] == 5) {
			no1_Role [3] = 1;
		}
		SetSprToken1 (3);
	}

	void SetSprToken1 (int tokenNo)
	{
		switch (no1_Role [tokenNo]) {
		case 1:
			iTokens1 [tokenNo].sprite = sprToken_G;
			AudioClick_Play ();
			break;
		case 2:
			iTokens1 [tokenNo].sprite = sprGhost_G;
			AudioGhost_Move ();
			break;
		case 3:
			iTokens1 [tokenNo].sprite = sprZombie_G;
			AudioZombie_Move ();
			break;
		case 4:
			iTokens1 [tokenNo].sprite = sprSupertoken_G;
			AudioSupertoken_Move ();
			break;
		}
	}

	public void Joker1_Click ()
	{
		// The joker is a one-time forced 6. Its button is hidden after use, and the joker effect
		// is spawned 0.2 seconds later by Joker1_Delay.
		if (piecePool == 1 && canThrow) {
			Throw_Off ();
			if (isAudioOn) {
				asThis.clip = acTokenSucc;
				asThis.Play ();
			}
			goJoker1.SetActive (false);
			Invoke ("Joker1_Delay", 0.2f);
			step = 6;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Joker2_Click ()
	{
		if (piecePool == 2 && canThrow) {
			Throw_Off ();
			if (isAudioOn) {
				asThis.clip = acTokenSucc;
				asThis.Play ();
			}
			goJoker2.SetActive (false);
			Invoke ("Joker2_Delay", 0.2f);
			step = 6;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	void Joker1_Delay ()
	{
		Instantiate (Joker_Dice_G);
	}

	void Joker2_Delay ()
	{
		Instantiate (Joker_Dice_B);
	}

	/// <summary>
	/// canThrow and the turn indicator are switched together; Throw_Off hides both indicators.
	/// </summary>
	void Throw_On ()
	{
		InTurn_On ();
		canThrow = true;
	}

	void Throw_Off ()
	{
		InTurn_Off ();
		canThrow = false;
	}

	public void Throw1 ()
	{
		// Sets the die to a fixed value and schedules PossibleField exactly like a real roll. The
		// other ThrowN methods do the same with their own value.
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set1 ();
			step = 1;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Throw2 ()
	{
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set2 ();
			step = 2;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Throw3 ()
	{
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set3 ();
			step = 3;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Throw4 ()
	{
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set4 ();
			step = 4;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Throw5 ()
	{
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set5 ();
			step = 5;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	public void Throw6 ()
	{
		if (canThrow) {
			Throw_Off ();
			cubeRolling.Set6 ();
			step = 6;
			Invoke ("PossibleField", timeDelayRolling);
		}
	}

	/// <summary>
	/// Plans the chosen token's route and starts it. It needs PossibleField to have filled the Temp
	/// arrays, startOfCircle and endOfCircle for the same side and step. It sets statusPiece and
	/// moveToTarget to the end of the route and moveToNext to the first hop; IsMoving then walks
	/// the hops.
	/// </summary>
	public void MakeStep ()
	{
		string placeNow = statusTemp [piece].Substring (0, 1);
		// Ghost tokens are hidden while they stand on the loop, so they are shown with an effect
		// before they move. Other roles only play their own clip.
		if ((piecePool == 1 && no1_Role [piece] == 2) || (piecePool == 2 && noPC_Role [piece] == 2)) {
			AudioGhost_Move ();
			isModeGhost = true;
			pTemp [piece].SetActive (true);
			GameObject t;
			t = Instantiate (GhostEffect);
			t.transform.position = pTemp [piece].transform.position;
		} else if ((piecePool == 1 && no1_Role [piece] == 3) || (piecePool == 2 && noPC_Role [piece] == 3)) {
			AudioZombie_Move ();
			isModeGhost = false;
		} else if ((piecePool == 1 && no1_Role [piece] == 4) || (piecePool == 2 && noPC_Role [piece] == 4)) {
			AudioSupertoken_Move ();
			isModeGhost = false;
		} else {
			isModeGhost = false;
		}

		// A token leaving home moves in a single hop to its side's entry field, 0 or 13.
		if (placeNow == "H") {
			switch (piecePool) {
			case 1:
				statusPiece = "P0";
				moveToTarget = fieldsPlaying [0].transform.position;
				moveToNext = fieldsPlaying [0].transform.position;
				break;
			case 2:
				statusPiece = "P13";
				moveToTarget = fieldsPlaying [13].transform.position;
				moveToNext = fieldsPlaying [13].transform.position;
				break;
			}
		} else if (placeNow == "P") {
			posInArray = int.Parse (statusTemp [piece].Substring (1, statusTemp [piece].Length - 1));
			// For side 1, P24 with step 4 gives 24+4-26+0 = 2, so T2. For side 2, P11 with step 3
			// gives 11+3-26+13 = 1, so T1, while P20 fails the posInArray < 13 test and stays on
			// the loop.
			int posInTarget = (posInArray + step) - fieldsPlaying.Length + startOfCircle;
			if (posInTarget >= 0 && posInArray < endOfCircle) {
				// A throw that overshoots the last target slot starts no move. PossibleField
				// applies the same bound, so it offers no marker for this case.
				if (posInTarget > fieldsTargetTemp.Length - 1)
					return;
				statusPiece = "T" + posInTarget;
				moveToTarget = fieldsTargetTemp [posInTarget].transform.position;
				// From the last loop field the first hop is already T0, and statusTemp flips to
				// "T0" now so IsMoving steps through the target slots from the start.
				if (((posInArray + 1) - endOfCircle) == 0) {
					posInArray = 0;
					moveToNext = fieldsTargetTemp [posInArray].transform.position;
					statusTemp [piece] = "T" + 0;
				} else {
					posInArray++;
					moveToNext = fieldsPlaying [posInArray].transform.position;
				}
			} else {
				// Side 1 never passes field 25 on the loop, so its index cannot wrap. Side 2 wraps
				// past 25; for example, P24 with step 4 ends on P2.
				switch (piecePool) {
				case 1:
					statusPiece = "P" + (posInArray + step);
					moveToTarget = fieldsPlaying [posInArray + step].transform.position;
					posInArray++;
					moveToNext = fieldsPlaying [posInArray].transform.position;
					break;
				case 2:
					if ((posInArray + step) <= (fieldsPlaying.Length - 1)) {
						statusPiece = "P" + (posInArray + step);
						moveToTarget = fieldsPlaying [posInArray + step].transform.position;
						posInArray++;
						moveToNext = fieldsPlaying [posInArray].transform.position;
					} else {
						statusPiece = "P" + ((posInArray + step) - fieldsPlaying.Length);
						moveToTarget = fieldsPlaying [(posInArray + step) - fieldsPlaying.Length].transform.position;
						posInArray++;
						if (posInArray <= (fieldsPlaying.Length - 1))
							moveToNext = fieldsPlaying [posInArray].transform.position;
						else
							moveToNext = fieldsPlaying [posInArray - fieldsPlaying.Length].transform.position;
					}
					break;
				}
			}
		} else {
			// Moves inside the target must stay within the four slots and need at least one slot
			// ahead; otherwise nothing starts.
			posInArray = int.Parse (statusTemp [piece].Substring (1, statusTemp [piece].Length - 1));
			if ((posInArray + step) > (fieldsTargetTemp.Length - 1) || posInArray + 1 > fieldsTargetTemp.Length - 1)
				return;
			statusPiece = "T" + (posInArray + step);
			moveToTarget = fieldsTargetTemp [(posInArray + step)].transform.position;
			posInArray++;
			moveToNext = fieldsTargetTemp [posInArray].transform.position;
		}
		isMoving = true;
	}

	void IsMoving ()
	{
		// Vector3.MoveTowards returns the target exactly once it is within delta, so the exact
		// equality test below detects arrival.
		float delta = speedToken * Time.deltaTime;
		pTemp [piece].transform.position = Vector3.MoveTowards (pTemp [piece].transform.position, moveToNext, delta);
		if (pTemp [piece].transform.position == moveToNext) {
			string placeNow = statusTemp [piece].Substring (0, 1);
			string placeEnd = statusPiece.Substring (0, 1);
			// While the status is still "P" and the destination is "T", the success clip plays on
			// each hop arrival. isPlayedSucc then keeps the end-of-move clip from playing again.
			if ((placeNow == "P") && (placeEnd == "T")) {
				if (isAudioOn) {
					asThis.clip = acTokenSucc;
					asThis.Play ();
				}
				isPlayedSucc = true;
			} else if ((placeEnd == "T") && isModeGhost) {
				pTemp [piece].SetActive (true);
				GameObject t;
				t = Instantiate (GhostEffect);
				t.transform.position = pTemp [piece].transform.position;
			}
			// Final hop reached: commit the move, pick up items, clean up the markers, look for a
			// capture, and hand the turn on.
			if (moveToNext == moveToTarget) {
				isMoving = false;
				if (isAudioOn && !isPlayedSucc) {
					if (placeNow == "H") {
						asThis.clip = acTokenSucc;
					} else if ((placeNow == "P") && (placeEnd == "T")) {
						asThis.clip = acTokenSucc;
					} else {
						asThis.clip = acTokenMove;
					}
					// Only classic tokens play the end clip here; the other roles already played
					// their own clip in MakeStep.
					if ((piecePool == 1 && no1_Role [piece] == 1) || (piecePool == 2 && noPC_Role [piece] == 1))
						asThis.Play ();
				}
				isPlayedSucc = false;
				statusTemp [piece] = statusPiece;
				// Items are only picked up on loop fields, and only when items are on or the item
				// variant is active.
				if (isGift || !isOnlyLudo) { // v Apple Ludo
					// Do - Gift
					if (placeEnd == "P") {
						GiftManager (int.Parse (statusPiece.Substring (1, statusPiece.Length - 1)));
					}
				}
				// Do - Dokoncene pohyby
				GameObject[] possi = GameObject.FindGameObjectsWithTag ("PossibleField");
				foreach (GameObject possible in possi) {
					Destroy (possible);
				}
				canMove = true;
				for (int i = 0; i < statusPossible.Length; i++) {
					statusPossible [i] = false;
					goPossible [i] = " ";
				}
				switch (piecePool) {
				case 1:
					// A ghost that lands on the loop is hidden again, with an effect at its
					// position.
					if (no1_Role [piece] == 2 && (placeEnd == "P") && isModeGhost) {
						pTemp [piece].SetActive (false);
						GameObject t;
						t = Instantiate (GhostEffect);
						t.transform.position = pTemp [piece].transform.position;
					}
					// The working copy goes back to the side's own status array, which SetDice's
					// win check and the capture test read.
					System.Array.Copy (statusTemp, status1, 4);
					break;
				case 2:
					if (noPC_Role [piece] == 2 && (placeEnd == "P") && isModeGhost) {
						pTemp [piece].SetActive (false);
						GameObject t;
						t = Instantiate (GhostEffect);
						t.transform.position = pTemp [piece].transform.position;
					}
					System.Array.Copy (statusTemp, status2, 4);
					break;
				}
				// Any completed move resets the throws allowed while waiting for a 6.
				waitingFor6 = 3;
				// Do - Or home
				if (piecePool == 1) {
					for (int i = 0; i < status2.Length; i++) {
						if (statusPiece == status2 [i] && placeEnd != "T") {
							if (isGift || !isOnlyLudo) {
								GiftManager_Opp (i);
							}
							// A supertoken mover captures any token. Otherwise the victim is
							// captured unless it is a supertoken. A zombie mover also turns the
							// victim into a zombie and makes it visible, in case it was a hidden
							// ghost.
							if (no1_Role [piece] == 4) {
								piecePool = 2;
								piece = i;
							} else {
								if (noPC_Role [i] != 4) {
									if (no1_Role [piece] == 3) {
										noPC_Role [i] = no1_Role [piece];
										srPiece2 [i].sprite = sprKruhZombie_B;
										pieces2 [i].SetActive (true);
									}
									piecePool = 2;
									piece = i;
								} else {
									// Here piecePool and piece still name the mover, so GoHome
									// sends the mover itself home.
									isHitSupertoken = true;
								}
							}
							// piecePool and piece now name whichever token goes home. GoHome
							// reloads the Temp arrays for that side.
							GoHome ();
							return;
						}
					}
					// Without a capture, a 6 keeps the turn through SetDice(false) and any other
					// value hands it over through SetDice(true).
					if (step == 6) {
						piecePool = 1;
						SetDice (false);
					} else {
						piecePool = 2;
						SetDice (true);
					}
				} else {
					for (int i = 0; i < status1.Length; i++) {
						if (statusPiece == status1 [i] && placeEnd != "T") {
							if (isGift || !isOnlyLudo) {
								GiftManager_Opp (i);
							}
							if (noPC_Role [piece] == 4) {
								piecePool = 1;
								piece = i;
							} else {
								if (no1_Role [i] != 4) {
									if (noPC_Role [piece] == 3) {
										no1_Role [i] = noPC_Role [piece];
										srPiece1 [i].sprite = sprKruhZombie_G;
										pieces1 [i].SetActive (true);
									}
									piecePool = 1;
									piece = i;
								} else {
									isHitSupertoken = true;
								}
							}
							GoHome ();
							return;
						}
					}
					if (step == 6) {
						piecePool = 2;
						SetDice (false);
					} else {
						piecePool = 1;
						SetDice (true);
					}
				}
			} else {
				// Mid-route: loop tokens go through NextMove, which handles wrapping and entering
				// the target; target tokens just step one slot.
				if (statusTemp [piece].Substring (0, 1) == "P") {
					posInArray++;
					NextMove ();
				} else {
					posInArray++;
					moveToNext = fieldsTargetTemp [posInArray].transform.position;
				}
			}
		}
	}

	void NextMove ()
	{
		// Side 1 reaching index 26 from 25 gives 26-26 = 0, so it enters T0. Side 2 moving from 20
		// to 21 gives 8, but 20 < 13 fails, so only the step from field endOfCircle - 1 enters the
		// target.
		int posInTarget = posInArray - endOfCircle;
		if (posInTarget >= 0 && (posInArray - 1) < endOfCircle) {
			statusTemp [piece] = "T" + posInTarget;
			moveToNext = fieldsTargetTemp [posInTarget].transform.position;
			posInArray = posInArray - endOfCircle;
		} else if (posInArray <= (fieldsPlaying.Length - 1)) {
			moveToNext = fieldsPlaying [posInArray].transform.position;
		} else {
			moveToNext = fieldsPlaying [posInArray - (fieldsPlaying.Length)].transform.position;
		}
	}

	/// <summary>
	/// Lists every legal move of the active side for the current step, records it in statusPossible
	/// and goPossible, and spawns a clickable marker for it. If no move exists, it decides how the
	/// turn continues.
	/// </summary>
	public void PossibleField ()
	{
		Vector3 vPossibleMove = Vector3.zero;
		int posToken = 0;
		string posToGo = "";
		bool isGoOut = false, isObject = false;
		// Side 1 enters at field 0 and runs 0 to 25 before its target. Side 2 enters at 13 and
		// runs 13 to 25, then 0 to 12, before its target.
		switch (piecePool) {
		case 1:
			endOfCircle = 26;
			startOfCircle = 0;
			System.Array.Copy (status1, statusTemp, 4);
			System.Array.Copy (pieces1, pTemp, 4);
			System.Array.Copy (srPiece1, srPiecesTemp, 4);
			System.Array.Copy (fieldsHome1, fieldsHomeTemp, 4);
			System.Array.Copy (fieldsTarget1, fieldsTargetTemp, 4);
			break;
		case 2:
			endOfCircle = 13;
			startOfCircle = 13;
			System.Array.Copy (status2, statusTemp, 4);
			System.Array.Copy (pieces2, pTemp, 4);
			System.Array.Copy (srPiece2, srPiecesTemp, 4);
			System.Array.Copy (fieldsHome2, fieldsHomeTemp, 4);
			System.Array.Copy (fieldsTarget2, fieldsTargetTemp, 4);
			break;
		}
		// Vypisanie moznosti
		for (int i = 0; i < statusTemp.Length; i++) {
			// Every status string is one prefix letter followed by a number, so the split always
			// works.
			posToken = int.Parse (statusTemp [i].Substring (1, statusTemp [i].Length - 1));
			posToGo = statusTemp [i].Substring (0, 1);
			bool isTaken = false;
			switch (posToGo) {
			case "P":
				int posInTarget = (posToken + step) - fieldsPlaying.Length + startOfCircle;
				// A token enters the target only from the part of the loop before its target
				// entrance. This test uses the same formula as MakeStep, so the marker and the
				// route agree.
				if (posInTarget >= 0 && posToken < endOfCircle) {
					if (posInTarget <= fieldsTargetTemp.Length - 1) {
						// Only the side's own tokens block a landing field. An opponent on it is
						// captured later, in IsMoving.
						for (int j = 0; j < statusTemp.Length; j++) {
							if (statusTemp [j] == "T" + posInTarget) {
								isTaken = true;
								break;
							}
						}
						if (!isTaken) {
							isGoOut = true;
							// The marker is placed at the field's position, offset by 1.5 on z.
							vPossibleMove = new Vector3 (fieldsTargetTemp [posInTarget].transform.position.x, fieldsTargetTemp [posInTarget].transform.position.y, fieldsTargetTemp [posInTarget].transform.position.z + 1.5f);
							InstPossible (i, vPossibleMove, "T" + posInTarget);
						}
					}
				} else {
					// Side 1 cannot pass field 25 without entering its target, so its field index
					// needs no wrapping here.
					switch (piecePool) {
					case 1:
						for (int j = 0; j < statusTemp.Length; j++) {
							if (statusTemp [j] == "P" + (posToken + step)) {
								isTaken = true;
								break;
							}
						}
						if (!isTaken) {
							isGoOut = true;
							vPossibleMove = new Vector3 (fieldsPlaying [posToken + step].transform.position.x, fieldsPlaying [posToken + step].transform.position.y, fieldsPlaying [posToken + step].transform.position.z + 1.5f);
							InstPossible (i, vPossibleMove, "P" + (posToken + step));
						}
						break;
					case 2:
						if ((posToken + step) <= fieldsPlaying.Length - 1) {
							for (int j = 0; j < statusTemp.Length; j++) {
								if (statusTemp [j] == "P" + (posToken + step)) {
									isTaken = true;
									break;
								}
							}
							if (!isTaken) {
								isGoOut = true;
								vPossibleMove = new Vector3 (fieldsPlaying [posToken + step].transform.position.x, fieldsPlaying [posToken + step].transform.position.y, fieldsPlaying [posToken + step].transform.position.z + 1.5f);
								InstPossible (i, vPossibleMove, "P" + (posToken + step));
							}
						} else {
							// Side 2 wraps past field 25 back to the start of the array, as in
							// MakeStep.
							for (int j = 0; j < statusTemp.Length; j++) {
								if (statusTemp [j] == "P" + ((posToken + step) - fieldsPlaying.Length)) {
									isTaken = true;
									break;
								}
							}
							if (!isTaken) {
								isGoOut = true;
								vPossibleMove = new Vector3 (fieldsPlaying [(posToken + step) - fieldsPlaying.Length].transform.position.x, fieldsPlaying [(posToken + step) - fieldsPlaying.Length].transform.position.y, fieldsPlaying [(posToken + step) - fieldsPlaying.Length].transform.position.z + 1.5f);
								InstPossible (i, vPossibleMove, "P" + ((posToken + step) - fieldsPlaying.Length));
							}
						}
						break;
					}
				}
				break;
			case "T":
				// No overshoot is allowed inside the target; a throw that is too large gives that
				// token no move.
				if ((posToken + step) <= (fieldsTargetTemp.Length - 1)) {
					for (int j = 0; j < statusTemp.Length; j++) {
						if (statusTemp [j] == "T" + (posToken + step)) {
							isTaken = true;
							break;
						}
					}
					if (!isTaken) {
						isGoOut = true;
						vPossibleMove = new Vector3 (fieldsTargetTemp [(posToken + step)].transform.position.x, fieldsTargetTemp [(posToken + step)].transform.position.y, fieldsTargetTemp [(posToken + step)].transform.position.z + 1.5f);
						InstPossible (i, vPossibleMove, "T" + (posToken + step));
					}
				}
				break;
			case "H":
				// Home tokens are interchangeable, so only the first one gets a marker. It needs a
				// 6 and an entry field not held by the same side.
				if (step == 6 && !isObject) {
					isObject = true;
					for (int j = 0; j < statusTemp.Length; j++) {
						if (statusTemp [j] == "P" + startOfCircle) {
							isTaken = true;
							break;
						}
					}
					if (!isTaken) {
						isGoOut = true;
						vPossibleMove = new Vector3 (fieldsPlaying [startOfCircle].transform.position.x, fieldsPlaying [startOfCircle].transform.position.y, fieldsPlaying [startOfCircle].transform.position.z + 1.5f);
						InstPossible (i, vPossibleMove, "P" + startOfCircle);
					}
				}
				break;
			}
		}
		// moznost pohybu
		if (!isGoOut) {
			bool isThere6 = false;
			int noToken = 0, sumToken = 0;
			foreach (string p in statusTemp) {
				// With a token on the loop, the turn passes unless the throw was 6. The coroutines
				// wait 0.5 seconds before calling SetDice.
				if (p.Substring (0, 1) == "P") {
					if (piecePool == 1) {
						if (step == 6) {
							piecePool = 1;
							SetDice (false);
						} else {
							piecePool = 2;
							StartCoroutine (SetDice_True ());
						}
					} else {
						if (step == 6) {
							piecePool = 2;
							StartCoroutine (SetDice_False ());
						} else {
							piecePool = 1;
							StartCoroutine (SetDice_True ());
						}
					}
					waitingFor6 = 3;
					return;
				} else if (p.Substring (0, 1) == "T") {
					// Counts tokens in the target and sums their slot indices; the sum is used
					// below to spot a packed target.
					noToken++;
					sumToken += int.Parse (p.Substring (1, 1));
				} else if (p.Substring (0, 1) == "H") {
					if (waitingFor6 > 1) {
						isThere6 = true;
					}
				}
			}
			// isFinished is false when the target tokens fill the deepest slots with no gap: one
			// at T3 (sum 3), two at T3 and T2 (sum 5), or three at T3, T2 and T1 (sum 6). Then
			// home tokens may try again for a 6.
			bool isFinished = true;
			switch (noToken) {
			case 0:
				isFinished = false;
				break;
			case 1:
				if (sumToken == 3) {
					isFinished = false;
				}
				break;
			case 2:
				if (sumToken == 5) {
					isFinished = false;
				}
				break;
			case 3:
				if (sumToken == 6) {
					isFinished = false;
				}
				break;
			}
			// This branch is taken when a gap is left in the target or all four tokens are there.
			// The turn passes, and SetDice checks for a winner first.
			if (isFinished) {
				if (piecePool == 1) {
					piecePool = 2;
					SetDice (true);
				} else {
					piecePool = 1;
					SetDice (true);
				}
				waitingFor6 = 3;
			} else if (isThere6) {
				waitingFor6--;
				RunThrowAgain ();
			} else if (!isThere6) {
				if (piecePool == 1) {
					piecePool = 2;
					StartCoroutine (SetDice_True ());
				} else {
					piecePool = 1;
					StartCoroutine (SetDice_True ());
				}
				waitingFor6 = 3;
			}
		}
	}

	IEnumerator SetDice_True ()
	{
		// The hand-over is delayed so the last throw stays visible before the next side's dice
		// appear.
		yield return new WaitForSeconds (0.5f);
		SetDice (true);
	}

	IEnumerator SetDice_False ()
	{
		yield return new WaitForSeconds (0.5f);
		SetDice (false);
	}

	void RunThrowAgain ()
	{
		// The same side throws again. The computer rolls through RunAI; human sides get throwing
		// back, with guess cubes reshuffled or pattern highlights cleared first.
		if (piecePool == 2 && !isModePC_Human) {
			RunAI ();
		}
		if (piecePool == 2 && isModePC_Human) {
			if (playModePC == 1) {
				Throw_On ();
			} else if (playModePC == 2) {
				UseGuess_Human ();
				Invoke ("Throw_On", timeDelayRolling);
			} else if (playModePC == 3) {
				UsePattern_Human ();
				Throw_On ();
			}
		}
		if (piecePool == 1) {
			if (playMode1 == 1) {
				Throw_On ();
			} else if (playMode1 == 2) {
				UseGuess_Human ();
				Invoke ("Throw_On", timeDelayRolling);
			} else if (playMode1 == 3) {
				UsePattern_Human ();
				Throw_On ();
			}
		}
	}

	/// <summary>
	/// Sends the token named by piecePool and piece back home. The caller sets those to the
	/// captured token, or keeps the mover when it hit a supertoken, and the Temp arrays are
	/// reloaded for that side.
	/// </summary>
	public void GoHome ()
	{
		switch (piecePool) {
		case 1:
			endOfCircle = 26;
			startOfCircle = 0;
			System.Array.Copy (status1, statusTemp, 4);
			System.Array.Copy (pieces1, pTemp, 4);
			System.Array.Copy (srPiece1, srPiecesTemp, 4);
			System.Array.Copy (fieldsHome1, fieldsHomeTemp, 4);
			System.Array.Copy (fieldsTarget1, fieldsTargetTemp, 4);
			pTemp [piece].SetActive (true);
			GameObject tt;
			tt = Instantiate (GhostEffect);
			tt.transform.position = pTemp [piece].transform.position;
			break;
		case 2:
			endOfCircle = 13;
			startOfCircle = 13;
			System.Array.Copy (status2, statusTemp, 4);
			System.Array.Copy (pieces2, pTemp, 4);
			System.Array.Copy (srPiece2, srPiecesTemp, 4);
			System.Array.Copy (fieldsHome2, fieldsHomeTemp, 4);
			System.Array.Copy (fieldsTarget2, fieldsTargetTemp, 4);
			pTemp [piece].SetActive (true);
			tt = Instantiate (GhostEffect);
			tt.transform.position = pTemp [piece].transform.position;
			break;
		}
		posInArray = int.Parse (statusTemp [piece].Substring (1, statusTemp [piece].Length - 1));
		// A token standing on its own entry field goes straight home. Otherwise it walks backward
		// field by field to the entry; for example, side 2 from P2 goes 1, 0, 25, and on down to
		// 13.
		if (posInArray == startOfCircle) {
			moveToTarget = fieldsHomeTemp [piece].transform.position;
			moveToNext = fieldsHomeTemp [piece].transform.position;
		} else {
			statusPiece = "H" + piece;
			moveToTarget = fieldsPlaying [startOfCircle].transform.position;
			posInArray--;
			// 25 is the last loop index, so walking backward from field 0 continues at the end of
			// the loop.
			if (posInArray < 0) {
				posInArray = 25;
			}
			moveToNext = fieldsPlaying [posInArray].transform.position;
		}
		isMovingHome = true;
	}

	void IsMovingHome ()
	{
		float delta = speedToken * Time.deltaTime;
		pTemp [piece].transform.position = Vector3.MoveTowards (pTemp [piece].transform.position, moveToNext, delta);
		// Going home takes two arrivals. Reaching the entry field retargets the home slot and
		// marks the status "H"; the next arrival, with the status already "H", finishes the move.
		if (pTemp [piece].transform.position == moveToNext) {
			if (moveToNext == moveToTarget) {
				moveToTarget = fieldsHomeTemp [piece].transform.position;
				moveToNext = fieldsHomeTemp [piece].transform.position;
				if (statusTemp [piece] == "H" + piece) {
					isMovingHome = false;
					switch (piecePool) {
					case 1:
						System.Array.Copy (statusTemp, status1, 4);
						// After a supertoken hit the mover's own side went home, so the turn goes
						// to the other side.
						if (isHitSupertoken) {
							piecePool = 2;
						}
						break;
					case 2:
						System.Array.Copy (statusTemp, status2, 4);
						if (isHitSupertoken) {
							piecePool = 1;
						}
						break;
					}
					isHitSupertoken = false;
					// At this point piecePool names the side whose token just went home. A 6 gives
					// the turn back to the mover; for example, side 1 captures with a 6, so 2
					// becomes 1. Otherwise the side whose token went home plays next.
					if (piecePool == 1 && step == 6) {
						piecePool = 2;
						SetDice (false);
					} else if (piecePool == 2 && step == 6) {
						piecePool = 1;
						SetDice (false);
					} else {
						SetDice (true);
					}
				}
				// This is set after the check above, so the finish only happens on the following
				// arrival at the home slot.
				statusTemp [piece] = "H" + piece;
			} else {
				posInArray--;
				if (posInArray < 0) {
					posInArray = 25;
				}
				moveToNext = fieldsPlaying [posInArray].transform.position;
			}
		}
	}

	/// <summary>
	/// Checks for a winner, then hides the previous side's throw controls and prepares the active
	/// side's. When the computer is to play, it starts RunAI. isChangeOfPool tells whether the turn
	/// just changed sides.
	/// </summary>
	void SetDice (bool isChangeOfPool)
	{
		// A side wins when all four of its statuses are in the target; tokens parked by
		// ReplaceToken count. Side 1 is checked first.
		bool won = true;
		for (int tokens1 = 0; tokens1 < status1.Length; tokens1++) {
			if (status1 [tokens1].Substring (0, 1) != "T") {
				won = false;
				break;
			}
		}
		if (won) {
			SetWinner (1);
			return;
		}
		bool won2 = true;
		for (int tokens2 = 0; tokens2 < status2.Length; tokens2++) {
			if (status2 [tokens2].Substring (0, 1) != "T") {
				won2 = false;
				break;
			}
		}
		if (won2) {
			SetWinner (2);
			return;
		}
		if (piecePool == 1) {
			if (playModePC == 1) {
				dicePos [1].SetActive (false);
				dice.SetActive (false);
			} else if (playModePC == 2) {
				// The empty catch covers the case where no pattern cube has been selected yet and
				// mrDiceToHide is still null.
				try {
					mrDiceToHide.material = matCube_Unhide;
				} catch {
				}
			} else if (playModePC == 3) {
				try {
					mrDiceToHide.material = matCube_Unhide;
				} catch {
				}
			}
			if (playMode1 == 1) {
				dicePos [0].SetActive (true);
				dice.SetActive (true);
				// The die moves to this side's dice position but keeps its own z. InitPosition
				// tells CubeRolling where the new start is.
				Vector3 where = dicePos [0].transform.position;
				dice.transform.position = new Vector3 (where.x, where.y, dice.transform.position.z);
				cubeRolling.InitPosition = dice.transform.position;
				dice.SetActive (true);
				Throw_On ();
			} else if (playMode1 == 2) {
				dicePos [1].SetActive (false);
				dice.SetActive (false);
				UseGuess_Human ();
				Invoke ("Throw_On", timeDelayRolling);
			} else if (playMode1 == 3) {
				dicePos [1].SetActive (false);
				dice.SetActive (false);
				Throw_On ();
			}
		} else if (piecePool == 2) {
			if (playMode1 == 1) {
				dicePos [0].SetActive (false);
				dice.SetActive (false);
			} else if (playMode1 == 2) {
				try {
					mrDiceToHide.material = matCube_Unhide;
				} catch {
				}
			} else if (playMode1 == 3) {
				try {
					mrDiceToHide.material = matCube_Unhide;
				} catch {
				}
			}
			if (playModePC == 1) {
				dicePos [1].SetActive (true);
				dice.SetActive (true);
				Vector3 where = dicePos [1].transform.position;
				dice.transform.position = new Vector3 (where.x, where.y, dice.transform.position.z);
				cubeRolling.InitPosition = dice.transform.position;
				// The computer side only gets the turn indicator; RunAI, started below, throws for
				// it.
				if (isModePC_Human) {
					Throw_On ();
				} else {
					InTurn_On ();
				}
			} else if (playModePC == 2) {
				dice.SetActive (false);
				if (isModePC_Human) {
					UseGuess_Human ();
				}
				if (isModePC_Human) {
					Invoke ("Throw_On", timeDelayRolling);
				} else {
					InTurn_On ();
				}
			} else if (playModePC == 3) {
				dice.SetActive (false);
				if (isModePC_Human) {
					Throw_On ();
				} else {
					InTurn_On ();
				}
			}
		}
		// After a side change the computer always starts. When the same side continues, it only
		// starts again if the throw was a 6.
		if (isChangeOfPool) {
			if (piecePool == 2 && !isModePC_Human) {
				RunAI ();
			}
		} else {
			if (piecePool == 2 && !isModePC_Human && step == 6) {
				RunAI ();
			}
		}
	}

	void InTurn_On ()
	{
		if (piecePool == 1) {
			InTurn1.SetActive (true);
			InTurn2.SetActive (false);
		} else {
			InTurn1.SetActive (false);
			InTurn2.SetActive (true);
		}
	}

	void InTurn_Off ()
	{
		InTurn1.SetActive (false);
		InTurn2.SetActive (false);
	}

	void SetWinner (int setWinner)
	{
		// The winner passed in is the side that filled its target first. In item games the apple
		// sums can overrule it; winner mode 1 only counts tokens already in the target.
		canThrow = false;
		int sG1 = 0, sG2 = 0;
		if (isGift) {
			for (int i = 0; i < giftPiece1.Length; i++) {
				if (winnerIs != 1) {
					sG1 += giftPiece1 [i];
					sG2 += giftPiece2 [i];
				} else {
					if (status1 [i].Substring (0, 1) == "T") {
						sG1 += giftPiece1 [i];
					}
					if (status2 [i].Substring (0, 1) == "T") {
						sG2 += giftPiece2 [i];
					}
				}
			}
			completeGift.SetActive (true);
		} else {
			completeGift.SetActive (false);
		}
		// In modes 1 and 2 more apples win; for example, sG1 4 against sG2 6 makes side 2 the
		// winner even if side 1 finished first. A tie keeps the side that finished.
		if (winnerIs != 0) {
			if (sG1 > sG2) {
				setWinner = 1;
			} else if (sG1 < sG2) {
				setWinner = 2;
			}
		}
		// The winner's token sprite and score are always shown in the first slot.
		switch (setWinner) {
		case 1:
			iComplete_W1.sprite = sprToken_G;
			iComplete_W2.sprite = sprToken_B;
			txtWinner1.text = sG1.ToString ();
			txtWinner2.text = sG2.ToString ();
			break;
		case 2:
			iComplete_W1.sprite = sprToken_B;
			iComplete_W2.sprite = sprToken_G;
			txtWinner1.text = sG2.ToString ();
			txtWinner2.text = sG1.ToString ();
			break;
		}
		canvasMain.SetActive (false);
		canvasComplete.SetActive (true);
		if (isAudioOn) {
			asBG.Play ();
		}
		googleAD.BannerHide ();
	}

	public void ButtonComplete_OK ()
	{
		// The click plays first, then sound is muted until ButtonComplete_OK_Now restores it from
		// the stored setting.
		if (isAudioOn) {
			isAudioOn = false;
			asBG.Stop ();
			asThis.clip = acClick;
			asThis.Play ();
		}
		txtToken.text = noTokens.ToString () + "x";
		txtPattern.text = "P" + noPattern.ToString ();
		if (isJoker) {
			txtJoker.text = "On";
		} else {
			txtJoker.text = "Off";
		}
		if (isGift) {
			txtGift.text = "On";
		} else {
			txtGift.text = "Off";
		}
        if (isBanana && !isOnlyLudo)
        {
            txtBanana.text = "On";
        }
        else
        {
            txtBanana.text = "Off";
        }
		if (!isOnlyLudo) {
			switch (winnerIs) {
			case 0:
				txtWinnerGame.text = "First Tokens";
				break;
			case 1:
				txtWinnerGame.text = "More Apple At Home";
				break;
			case 2:
				txtWinnerGame.text = "More Apple";
				break;
			}
		}
		// The menu opens after timeDelayButton, while the ad component is asked to try its
		// interstitial.
		Invoke ("ButtonComplete_OK_Now", timeDelayButton);
		googleAD.InterstitialTryShow ();
	}

	void ButtonComplete_OK_Now ()
	{
		MenuSettings ();
		buttonCancel.interactable = false;
		buttonCancel_BG.color = new Color32 (0xFF, 0xFF, 0xFF, 0x80);
		canvasMenu.SetActive (true);
		canvasComplete.SetActive (false);
        if (UtilsForGame.IsAudioOn)
            isAudioOn = true;
	}

	void InstPossible (int posToken, Vector3 vPossibeMove, string posToGo)
	{
		// Records the move for the AI and spawns a marker whose name ends in the token index;
		// FindButton reads the piece from that last character.
		statusPossible [posToken] = true;
		goPossible [posToken] = posToGo;
		GameObject t;
		t = Instantiate (possibleMove);
		t.transform.name = "PossibleMov" + posToken;
		t.transform.position = vPossibeMove;
	}

	void RunAI ()
	{
		StartCoroutine (RunAI_Coroutine ());
	}

	IEnumerator RunAI_Coroutine ()
	{
		// Waits a second, throws by the side-2 mode, shows which cube was used, then calls
		// PossibleField directly, so statusPossible is ready before a token is chosen.
		yield return new WaitForSeconds (1);
		int throwRandom = 0;
		if (playModePC == 1) {
			throwRandom = UseDice_AI ();
			yield return new WaitForSeconds (1);
		} else if (playModePC == 2) {
			throwRandom = UseGuess_AI ();
			yield return new WaitForSeconds (1f);
		} else if (playModePC == 3) {
			throwRandom = UsePattern_AI ();
			yield return new WaitForSeconds (0.5f);
		}
		if (playModePC == 2) {
            AudioClick_Play();
            for (int i = 0; i < dicePattern2.Length; i++) {
				// In guess mode the cube holding the computer's throw is revealed as selected, and
				// every other cube is shown face-up.
				if (i == cubePatternPC) {
					mrDiceToHide = mrDicePattern2 [cubePatternPC];
					mrDiceToHide.material = matCube_Selected;
				} else {
					mrDicePattern2 [i].material = matCube_Unhide;
				}
			}
		} else if (playModePC == 3) {
			// In pattern mode the computer uses its cubes in a fixed order, 0 to 5, then starts
			// again at 0.
			mrDiceToHide = mrDicePattern2 [cubePatternPC];
			mrDiceToHide.material = matCube_Selected;
			cubePatternPC++;
			if (cubePatternPC == 6) {
				cubePatternPC = 0;
			}
		}
		step = throwRandom;
		PossibleField ();
		if (winnerIs == 0) {
			piece = Decesion_TokenFirst ();
		} else {
			piece = Decesion_MoreApples ();
		}
		// 100 means no legal move. PossibleField has already passed the turn or given another
		// throw in that case.
		if (piece != 100) {
			yield return new WaitForSeconds (0.5f);
			MakeStep ();
		}
	}

	/// <summary>
	/// Chooses side 2's token for the first-to-finish mode. The order is: a capture, then entering
	/// the target from the loop, then leaving home for field 13, then the move that lands furthest
	/// along the loop. Without any of these it falls back to the last token that can move, for
	/// example one that only moves inside the target.
	/// </summary>
	int Decesion_TokenFirst ()
	{
		int isKill = 100, isGoToPlaying = 100, isGoOut = 100, isRandom = 100, maxPos = 13;
		piece = 100;
		for (int i = 0; i < statusPossible.Length; i++) {
			if (statusPossible [i]) {
				piece = i;
				int goPos = int.Parse (goPossible [i].Substring (1, goPossible [i].Length - 1));
				if (goPossible [i].Substring (0, 1) == "P") {
					// Side 2 runs 13 to 25 and then 0 to 12, so any index below 13 is further
					// along than any index of 13 or more; for example, P3 beats P20. maxPos starts
					// at 13, so the entry move is not counted here.
					if (goPos >= 13 && maxPos >= 13) {
						if (goPos > maxPos) {
							maxPos = goPos;
							isGoToPlaying = i;
						}
					} else if (goPos < 13 && maxPos < 13) {
						if (goPos > maxPos) {
							maxPos = goPos;
							isGoToPlaying = i;
						}
					} else if (goPos < 13 && maxPos >= 13) {
						maxPos = goPos;
						isGoToPlaying = i;
					}
					// Landing on a field held by a side-1 token means a capture.
					for (int j = 0; j < status1.Length; j++) {
						if (goPossible [i] == status1 [j]) {
							isKill = i;
							break;
						}
					}
				}
				if (goPos == 13) {
					isGoOut = i;
				}
				// A target destination below step means the token came from the loop; for example,
				// T1 with step 4.
				if (goPossible [i].Substring (0, 1) == "T" && (goPos - step) < 0) {
					isRandom = i;
				}
			}
		}
		if (isKill != 100) {
			piece = isKill;
		} else if (isRandom != 100) {
			piece = isRandom;
		} else if (isGoOut != 100) {
			piece = isGoOut;
		} else if (isGoToPlaying != 100) {
			piece = isGoToPlaying;
		}
		return piece;
	}

	/// <summary>
	/// Chooses side 2's token in the apple modes, scanning from token 3 down to 0, so the fallback
	/// and any ties go to the lower index. A capture comes first. The entry move comes early only
	/// when fewer than three candidates land on the loop.
	/// </summary>
	int Decesion_MoreApples ()
	{
		int isKill = 100, isToHome = 100, isKillGood = 100, isGoOut = 100, isOut = 100, isKillBad = 100, noToken = 0, maxValue = 0;
		int isGoToBanana_NoA = 100, isGoToApple_NoA = 100, isGoToSolid_NoA = 100;
		piece = 100;
		for (int i = statusPossible.Length - 1; i >= 0; i--) {
			if (statusPossible [i]) {
				piece = i;
				int posTo = int.Parse (goPossible [i].Substring (1, goPossible [i].Length - 1));
				if (goPossible [i].Substring (0, 1) == "P") {
					noToken++;
					// On an apple field, the token already carrying the most apples is preferred.
					if (giftItem [posTo] == 1) {
						if (giftPiece2 [i] >= maxValue) {
							isGoToApple_NoA = i;
							maxValue = giftPiece2 [i];
						}
					} else if (giftItem [posTo] == 2) {
						if (giftPiece2 [i] == 0) {
							isGoOut = i;
						} else {
							isKillGood = i;
						}
					} else if (giftItem [posTo] == 0) {
						isOut = i;
					}
					// Among captures, the victim carrying the most side-1 apples is preferred.
					for (int j = 0; j < status1.Length; j++) {
						if (goPossible [i] == status1 [j]) {
							if (isKillBad != 100) {
								if (giftPiece1 [j] > giftPiece1 [isKillBad]) {
									isKillBad = j;
									isKill = i;
								}
							} else {
								isKillBad = j;
								isKill = i;
							}
						}
					}
				}
				if (posTo == 13) {
					isToHome = i;
				}
				// Entering the target from the loop is preferred for the token carrying the most
				// apples; an empty-handed token ranks lower.
				if (goPossible [i].Substring (0, 1) == "T" && (posTo - step) < 0) {
					if (giftPiece2 [i] > 0) {
						if (isGoToBanana_NoA != 100) {
							if (giftPiece2 [i] > giftPiece2 [isGoToBanana_NoA]) {
								isGoToBanana_NoA = i;
							}
						} else {
							isGoToBanana_NoA = i;
						}
					} else {
						isGoToSolid_NoA = i;
					}
				}
			}
		}
		if (isKill != 100) {
			piece = isKill;
		} else if (isToHome != 100 && noToken < 3) {
			piece = isToHome;
		} else if (isGoToBanana_NoA != 100) {
			piece = isGoToBanana_NoA;
		} else if (isGoToApple_NoA != 100) {
			piece = isGoToApple_NoA;
		} else if (isOut != 100) {
			piece = isOut;
		} else if (isToHome != 100) {
			piece = isToHome;
		} else if (isGoToSolid_NoA != 100) {
			piece = isGoToSolid_NoA;
		} else if (isGoOut != 100) {
			piece = isGoOut;
		} else if (isKillGood != 100) {
			piece = isKillGood;
		}
		return piece;
	}

	int UseDice_AI ()
	{
		int t = 0;
		// The joker is used on the last attempt for a 6. While it is still available and attempts
		// remain, Random.Range(1, 6) gives only 1 to 5; otherwise the throw table is used.
		if (goJoker2.activeSelf && waitingFor6 == 1) {
			goJoker2.SetActive (false);
			Invoke ("Joker2_Delay", 0.2f);
			if (isAudioOn) {
				asThis.clip = acTokenSucc;
				asThis.Play ();
			}
			t = 6;
		} else {
			if (isAudioOn)
				asDice.Play ();
			if (goJoker2.activeSelf && waitingFor6 > 1) {
				t = Random.Range (1, 6);
			} else {
				t = RandomThrow ();
			}
			switch (t) {
                case 1:
                    cubeRolling.Set1();
                    break;
                case 2:
                    cubeRolling.Set2();
                    break;
                case 3:
                    cubeRolling.Set3();
                    break;
                case 4:
                    cubeRolling.Set4();
                    break;
                case 5:
                    cubeRolling.Set5();
                    break;
                case 6:
                    cubeRolling.Set6();
                    break;
			}
		}
		return t;
	}

	int UseGuess_AI ()
	{
		// Uses the joker like UseDice_AI, on the last attempt for a 6.
		if (goJoker2.activeSelf && waitingFor6 == 1) {
			goJoker2.SetActive (false);
			Invoke ("Joker2_Delay", 0.2f);
			if (isAudioOn) {
				asThis.clip = acTokenSucc;
				asThis.Play ();
			}
			return 6;
		} else {
			int candidate, pattern, thro;
			if (goJoker2.activeSelf && waitingFor6 > 1) {
				thro = Random.Range (1, 6);
			} else {
				thro = RandomThrow ();
			}
			// Values 1 to 6 are drawn without repeat onto the computer's cubes. With six cubes
			// every value appears once, so exactly one cube matches thro and is stored in
			// cubePatternPC.
			ArrayList a = new ArrayList ();
			for (int i = 0; i < 6; i++) {
				a.Add (i + 1);
			}
			if (isAudioOn) {
				asDice.Play ();
			}
			for (int i = 0; i < cubeRollingPC.Length; i++) {
				candidate = Random.Range (0, a.Count);
				pattern = int.Parse (a [candidate].ToString ());
				mrDicePattern2 [i].material = matCube_Hide;
				switch (pattern) {
				case 1:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set1 ();
					break;
				case 2:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set2 ();
					break;
				case 3:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set3 ();
					break;
				case 4:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set4 ();
					break;
				case 5:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set5 ();
					break;
				case 6:
					if (thro == pattern) {
						cubePatternPC = i;
					}
					cubeRollingPC [i].Set6 ();
					break;
				}
				a.RemoveAt (candidate);
			}
			return thro;
		}
	}

	/// <summary>
	/// Shuffles values 1 to 6 onto the active side's hidden cubes and stores them in cubePatterns1
	/// or cubePatterns2, where FindButton reads them when a cube is clicked.
	/// </summary>
	void UseGuess_Human ()
	{
		int candidate, pattern;
		ArrayList a = new ArrayList ();
		for (int i = 0; i < 6; i++) {
			a.Add (i + 1);
		}
		if (isAudioOn) {
			asDice.Play ();
		}
		// Drawing from the shrinking list without repeat gives a random order of 1 to 6 across the
		// cubes.
		for (int i = 0; i < cubeRollingPC.Length; i++) {
			candidate = Random.Range (0, a.Count);
			pattern = int.Parse (a [candidate].ToString ());
			if (piecePool == 1) {
				mrDicePattern1 [i].material = matCube_Hide;
                    cubePatterns1[i] = pattern;
                    switch (pattern) {
                    case 1:
                        cubeRolling1[i].Set1();
                        break;
                    case 2:
                        cubeRolling1[i].Set2();
                        break;
                    case 3:
                        cubeRolling1[i].Set3();
                        break;
                    case 4:
                        cubeRolling1[i].Set4();
                        break;
                    case 5:
                        cubeRolling1[i].Set5();
                        break;
                    case 6:
                        cubeRolling1[i].Set6();
                        break;
                    }
			} else if (piecePool == 2) {
				mrDicePattern2 [i].material = matCube_Hide;
                cubePatterns2[i] = pattern;
                switch (pattern) {
                    case 1:
                        cubeRollingPC[i].Set1();
                        break;
                    case 2:
                        cubeRollingPC[i].Set2();
                        break;
                    case 3:
                        cubeRollingPC[i].Set3();
                        break;
                    case 4:
                        cubeRollingPC[i].Set4();
                        break;
                    case 5:
                        cubeRollingPC[i].Set5();
                        break;
                    case 6:
                        cubeRollingPC[i].Set6();
                        break;
                }
			}
			a.RemoveAt (candidate);
		}
	}

	int UsePattern_AI ()
	{
		for (int i = 0; i < cubeRollingPC.Length; i++) {
			mrDicePattern2 [i].material = matCube_Unhide;
		}
		// The throw is the face index of the current pattern cube plus one; RunAI_Coroutine then
		// moves to the next cube.
		return (spriteNoPC [cubePatternPC] + 1);
	}

	/// <summary>
	/// Clears any selected highlight from the active side's pattern cubes before it throws again.
	/// </summary>
	void UsePattern_Human ()
	{
		if (piecePool == 1) {
			for (int i = 0; i < cubeRolling1.Length; i++) {
				mrDicePattern1 [i].material = matCube_Unhide;
			}
		} else if (piecePool == 2) {
			for (int i = 0; i < cubeRollingPC.Length; i++) {
				mrDicePattern2 [i].material = matCube_Unhide;
			}
		}
	}

	/// <summary>
	/// Starts the menu as a new-game screen, with cancel disabled, so only OK, which reloads the
	/// scene, leaves it.
	/// </summary>
	public void B_Menu_Start ()
	{
		AudioClick_Play ();
		isAudioOn = false;
		googleAD.BannerHide ();
		buttonCancel.interactable = false;
		Invoke ("ButtonMenu_Now", timeDelayButton);
	}

	/// <summary>
	/// Opens the menu during play with cancel enabled, so the current game can resume.
	/// </summary>
	public void B_Menu_Play ()
	{
		AudioClick_Play ();
		isAudioOn = false;
		googleAD.BannerHide ();
		buttonCancel.interactable = true;
		Invoke ("ButtonMenu_Now", timeDelayButton);
	}

	void ButtonMenu_Now ()
	{
		// A time scale of 0 makes Time.deltaTime zero, so token movement freezes while the menu is
		// open.
		Time.timeScale = 0;
		isMenu = true;
		// The current roles are stored, so ButtonMenuCancel_Now restores them after any menu
		// edits.
		System.Array.Copy (noPC_Role, UtilsForGame.NoPC_Role, 4);
		System.Array.Copy (no1_Role, UtilsForGame.No1_Role, 4);
		txtToken.text = noTokens.ToString () + "x";
		txtPattern.text = "P" + noPattern.ToString ();
		if (isJoker) {
			txtJoker.text = "On";
		} else {
			txtJoker.text = "Off";
		}
		if (isGift) {
			txtGift.text = "On";
		} else {
			txtGift.text = "Off";
		}
		if (isBanana && !isOnlyLudo)
		{
			txtBanana.text = "On";
		}
		else
		{
			txtBanana.text = "Off";
		}
		if (!isOnlyLudo) {
			switch (winnerIs) {
			case 0:
				txtWinnerGame.text = "First Tokens";
				break;
			case 1:
				txtWinnerGame.text = "More Apple At Home";
				break;
			case 2:
				txtWinnerGame.text = "More Apple";
				break;
			}
		}
		MenuSettings ();
		canvasMenu.SetActive (true);
		canvasMain.SetActive (false);
		// Sound was muted by the menu button handler; it is restored here from the stored setting.
		if (UtilsForGame.IsAudioOn) {
			isAudioOn = true;
			imgSpeaker.sprite = spSpeakerOn;
		} else {
			isAudioOn = false;
			imgSpeaker.sprite = spSpeakerOff;
		}
	}

	/// <summary>
	/// Makes the menu controls match the committed settings: mode toggles, token count, role icons
	/// and pattern faces. The Temp face arrays are reset from the committed ones, discarding
	/// earlier uncommitted edits.
	/// </summary>
	void MenuSettings ()
	{
		txtToken.text = noTokens.ToString () + "x";
		txtPattern.text = "P" + noPattern.ToString ();
		if (isModePC_Human) {
			menuPC_Human.isOn = true;
			menuPC_Computer.isOn = false;
		} else {
			menuPC_Human.isOn = false;
			menuPC_Computer.isOn = true;
		}
		switch (playModePC) {
		case 1:
			menuPCDice.isOn = true;
			menuPCGuess.isOn = false;
			menuPCPattern.isOn = false;
			// The pattern dice images are only shown as active, in white, when pattern mode is
			// selected.
			for (int i = 0; i < iMenuPCDice.Length; i++) {
				iMenuPCDice [i].color = cDice_NotActive;
			}
			break;
		case 2:
			menuPCDice.isOn = false;
			menuPCGuess.isOn = true;
			menuPCPattern.isOn = false;
			for (int i = 0; i < iMenuPCDice.Length; i++) {
				iMenuPCDice [i].color = cDice_NotActive;
			}
			break;
		case 3:
			menuPCDice.isOn = false;
			menuPCGuess.isOn = false;
			menuPCPattern.isOn = true;
			for (int i = 0; i < iMenuPCDice.Length; i++) {
				iMenuPCDice [i].color = Color.white;
			}
			break;
		}
		switch (playMode1) {
		case 1:
			menu1Dice.isOn = true;
			menu1Guess.isOn = false;
			menu1Pattern.isOn = false;
			for (int i = 0; i < iMenu1Dice.Length; i++) {
				iMenu1Dice [i].color = cDice_NotActive;
			}
			break;
		case 2:
			menu1Dice.isOn = false;
			menu1Guess.isOn = true;
			menu1Pattern.isOn = false;
			for (int i = 0; i < iMenu1Dice.Length; i++) {
				iMenu1Dice [i].color = cDice_NotActive;
			}
			break;
		case 3:
			menu1Dice.isOn = false;
			menu1Guess.isOn = false;
			menu1Pattern.isOn = true;
			for (int i = 0; i < iMenu1Dice.Length; i++) {
				iMenu1Dice [i].color = Color.white;
			}
			break;
		}
		DisplayTokens ();
		for (int i = 0; i < noPC_Role.Length; i++) {
			switch (noPC_Role [i]) {
			case 1:
				iTokensPC [i].sprite = sprToken_B;
				break;
			case 2:
				iTokensPC [i].sprite = sprGhost_B;
				break;
			case 3:
				iTokensPC [i].sprite = sprZombie_B;
				break;
			case 4:
				iTokensPC [i].sprite = sprSupertoken_B;
				break;
			}
		}
		for (int i = 0; i < no1_Role.Length; i++) {
			switch (no1_Role [i]) {
			case 1:
				iTokens1 [i].sprite = sprToken_G;
				break;
			case 2:
				iTokens1 [i].sprite = sprGhost_G;
				break;
			case 3:
				iTokens1 [i].sprite = sprZombie_G;
				break;
			case 4:
				iTokens1 [i].sprite = sprSupertoken_G;
				break;
			}
		}
		System.Array.Copy (spriteNoPC, spriteNoPCTemp, 6);
		System.Array.Copy (spriteNo1, spriteNo1Temp, 6);
		for (int i = 0; i < spriteNoPC.Length; i++) {
			iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
			iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
		}
	}

	/// <summary>
	/// Shows the board, requests ads and enables the first throw.
	/// </summary>
	public void ButtonStart_Play ()
	{
		AudioClick_Play ();
		canvasMain.SetActive (true);
		Invoke ("ReqBanner_Bottom", 0.5f);
		Invoke ("ReqInterstitial", 1f);
		Throw_On ();
	}

	public void ButtonMenuCancel ()
	{
		AudioClick_Play ();
		googleAD.BannerShow ();
		ButtonMenuCancel_Now ();
	}

	/// <summary>
	/// Closes the menu and reverts every uncommitted edit from UtilsForGame, then unpauses time and
	/// shows the banner again after one second.
	/// </summary>
	void ButtonMenuCancel_Now ()
	{
		canvasMain.SetActive (true);
		canvasMenu.SetActive (false);
		winnerIs = UtilsForGame.WinnerIs;
		noTokens = UtilsForGame.NoTokens;
		isJoker = UtilsForGame.IsJoker;
		isGift = UtilsForGame.IsGift;
        isBanana = UtilsForGame.IsBanana;
		noPattern = UtilsForGame.NoPattern;
		System.Array.Copy (UtilsForGame.NoPC_Role, noPC_Role, 4);
		System.Array.Copy (UtilsForGame.No1_Role, no1_Role, 4);
		isMenu = false;
		Time.timeScale = 1;
		googleAD.Invoke ("BannerShow", 1f);
	}

	public void ButtonMenuOK ()
	{
		AudioClick_Play ();
		// The click plays first, then sound stays muted until the scene reloads.
		isAudioOn = false;
		ButtonMenuOK_Now ();
	}

	void ButtonMenuOK_Now ()
	{
		// Commits every menu choice, including the Temp modes and faces, to UtilsForGame, which
		// the reloaded scene reads in Start.
		UtilsForGame.WinnerIs = winnerIs;
		UtilsForGame.NoTokens = noTokens;
		UtilsForGame.NoPattern = noPattern;
		UtilsForGame.IsJoker = isJoker;
		UtilsForGame.IsGift = isGift;
        UtilsForGame.IsBanana = isBanana;
		UtilsForGame.IsModePC_Human = isModePC_HumanTemp;
		UtilsForGame.PlayModePC = playModePCTemp;
		UtilsForGame.PlayMode1 = playMode1Temp;
		System.Array.Copy (noPC_Role, UtilsForGame.NoPC_Role, 4);
		System.Array.Copy (no1_Role, UtilsForGame.No1_Role, 4);
		System.Array.Copy (spriteNoPCTemp, UtilsForGame.SpriteNoPC, 6);
		System.Array.Copy (spriteNo1Temp, UtilsForGame.SpriteNo1, 6);
		// Time scale is restored before Invoke, because the delayed reload runs on scaled time.
		Time.timeScale = 1;
		Invoke ("RestartGame_Now", timeDelayButton);
	}

	void RestartGame_Now ()
	{
		SceneManager.LoadScene ("Ludo");
	}

	/// <summary>
	/// A toggle's change event also fires when it is switched off, so the Temp value is only set
	/// for the toggle that is on.
	/// </summary>
	public void TogglePC_Human ()
	{
		AudioClick_Play ();
		if (menuPC_Human.isOn) {
			isModePC_HumanTemp = true;
		}
	}

	public void TogglePC_Computer ()
	{
		AudioClick_Play ();
		if (menuPC_Computer.isOn) {
			isModePC_HumanTemp = false;
		}
	}

	/// <summary>
	/// Stores the chosen side-2 mode and dims the pattern dice, which only pattern mode uses.
	/// </summary>
	public void TogglePCDice ()
	{
		AudioClick_Play ();
		if (menuPCDice.isOn) {
			playModePCTemp = 1;
		}
		for (int i = 0; i < iMenuPCDice.Length; i++) {
			iMenuPCDice [i].color = cDice_NotActive;
		}
	}

	public void TogglePCGuess ()
	{
		AudioClick_Play ();
		if (menuPCGuess.isOn) {
			playModePCTemp = 2;
		}
		for (int i = 0; i < iMenuPCDice.Length; i++) {
			iMenuPCDice [i].color = cDice_NotActive;
		}
	}

	public void TogglePCPattern ()
	{
		AudioClick_Play ();
		if (menuPCPattern.isOn) {
			playModePCTemp = 3;
		}
		for (int i = 0; i < iMenuPCDice.Length; i++) {
			iMenuPCDice [i].color = Color.white;
		}
	}

	/// <summary>
	/// Only editable in pattern mode. Each press moves this cube's face index up by one, wrapping
	/// after 5 back to 0, and updates its image. The other ButtonDice methods do the same for their
	/// cube and side.
	/// </summary>
	public void ButtonDicePC_1 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 0;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	public void ButtonDicePC_2 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 1;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	public void ButtonDicePC_3 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 2;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	public void ButtonDicePC_4 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 3;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	public void ButtonDicePC_5 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 4;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	public void ButtonDicePC_6 ()
	{
		AudioClick_Play ();
		if (playModePCTemp != 3)
			return;
		int i = 5;
		spriteNoPCTemp [i]++;
		if (spriteNoPCTemp [i] == 6) {
			spriteNoPCTemp [i] = 0;
		}
		iMenuPCDice [i].sprite = sprDice2D_2 [spriteNoPCTemp [i]];
	}

	/// <summary>
	/// Same as the side-2 toggles, for side 1's throw mode.
	/// </summary>
	public void Toggle1Dice ()
	{
		AudioClick_Play ();
		for (int i = 0; i < iMenu1Dice.Length; i++) {
			iMenu1Dice [i].color = cDice_NotActive;
		}
		if (menu1Dice.isOn) {
			playMode1Temp = 1;
		}
	}

	public void Toggle1Guess ()
	{
		AudioClick_Play ();
		for (int i = 0; i < iMenu1Dice.Length; i++) {
			iMenu1Dice [i].color = cDice_NotActive;
		}
		if (menu1Guess.isOn) {
			playMode1Temp = 2;
		}
	}

	public void Toggle1Pattern ()
	{
		AudioClick_Play ();
		for (int i = 0; i < iMenu1Dice.Length; i++) {
			iMenu1Dice [i].color = Color.white;
		}
		if (menu1Pattern.isOn) {
			playMode1Temp = 3;
		}
	}

	public void ButtonDice1_1 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 0;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	public void ButtonDice1_2 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 1;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	public void ButtonDice1_3 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 2;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	public void ButtonDice1_4 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 3;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	public void ButtonDice1_5 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 4;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	public void ButtonDice1_6 ()
	{
		AudioClick_Play ();
		if (playMode1Temp != 3)
			return;
		int i = 5;
		spriteNo1Temp [i]++;
		if (spriteNo1Temp [i] == 6) {
			spriteNo1Temp [i] = 0;
		}
		iMenu1Dice [i].sprite = sprDice2D_1 [spriteNo1Temp [i]];
	}

	/// <summary>
	/// Resets the board: tokens go home, jokers and apple counters reset, roles get their sprites,
	/// and pattern or guess cubes are set up for each side's mode.
	/// </summary>
	void InitGame ()
	{
		waitingFor6 = 3;
		if (isJoker) {
			goJoker1.SetActive (true);
			goJoker2.SetActive (true);
		} else {
			goJoker1.SetActive (false);
			goJoker2.SetActive (false);
		}
		// Apple counters are only reset when items are on; otherwise they keep their initial
		// zeros.
		if (isGift) {
			for (int i = 0; i < pieces1.Length; i++) {
				giftPiece1 [i] = 0;
				giftPiece2 [i] = 0;
			}
		}
		// Every token starts as "H0". Only the "H" prefix matters, and GoHome later writes "H"
		// plus the token index.
		for (int i = 0; i < status1.Length; i++) {
			status1 [i] = "H0";
			status2 [i] = "H0";
			statusPossible [i] = false;
			goPossible [i] = " ";
			pieces1 [i].transform.position = fieldsHome1 [i].transform.position;
			pieces2 [i].transform.position = fieldsHome2 [i].transform.position;
		}
		DisplayTokens ();
		for (int i = 0; i < noPC_Role.Length; i++) {
			switch (noPC_Role [i]) {
			case 1:
				srPiece2 [i].sprite = sprKruhClassic_B;
				break;
			case 2:
				srPiece2 [i].sprite = sprKruhGhost_B;
				break;
			case 3:
				srPiece2 [i].sprite = sprKruhZombie_B;
				break;
			case 4:
				srPiece2 [i].sprite = sprKruhSupertoken_B;
				break;
			}
			switch (no1_Role [i]) {
			case 1:
				srPiece1 [i].sprite = sprKruhClassic_G;
				break;
			case 2:
				srPiece1 [i].sprite = sprKruhGhost_G;
				break;
			case 3:
				srPiece1 [i].sprite = sprKruhZombie_G;
				break;
			case 4:
				srPiece1 [i].sprite = sprKruhSupertoken_G;
				break;
			}
		}
		// Guess cubes start turned the same way and hidden. Pattern cubes are rotated by their
		// stored face index and shown.
		if (playModePC == 2) {
			dicePattern2_BG.SetActive (true);
			for (int i = 0; i < dicePattern2.Length; i++) {
				dicePattern2 [i].transform.rotation = Quaternion.Euler (0f, 180f, 0f);
				mrDicePattern2 [i].material = matCube_Hide;
				dicePattern2 [i].SetActive (true);
			}
		} else if (playModePC == 3) {
			dicePattern2_BG.SetActive (true);
			for (int i = 0; i < dicePattern2.Length; i++) {
					switch (spriteNoPC [i]) {
					case 0:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (0f, 180f, 0f);
						break;
					case 1:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (90f, 0f, 0f);
						break;
					case 2:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (0f, -90f, 0f);
						break;
					case 3:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (0f, 90f, 0f);
						break;
					case 4:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (-90f, 0f, 0f);
						break;
					case 5:
						dicePattern2 [i].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
						break;
					}
				mrDicePattern2 [i].material = matCube_Unhide;
				dicePattern2 [i].SetActive (true);
			}
		}
		if (playMode1 == 2) {
			dicePattern1_BG.SetActive (true);
			for (int i = 0; i < dicePattern1.Length; i++) {
				dicePattern1 [i].transform.rotation = Quaternion.Euler (0f, 180f, 0f);
				mrDicePattern1 [i].material = matCube_Hide;
				dicePattern1 [i].SetActive (true);
			}
            // Side 1 moves first, with piecePool starting at 1. In a cube mode its die is hidden,
            // and its guess cubes are shuffled now.
            dicePos [0].SetActive (false);
			dice.SetActive (false);
			UseGuess_Human ();
		} else if (playMode1 == 3) {
			dicePattern1_BG.SetActive (true);
			for (int i = 0; i < dicePattern1.Length; i++) {
					switch (spriteNo1 [i]) {
					case 0:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (0f, 180f, 0f);
						break;
					case 1:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (90f, 0f, 0f);
						break;
					case 2:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (0f, -90f, 0f);
						break;
					case 3:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (0f, 90f, 0f);
						break;
					case 4:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (-90f, 0f, 0f);
						break;
					case 5:
						dicePattern1 [i].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
						break;
					}
				mrDicePattern1 [i].material = matCube_Unhide;
				dicePattern1 [i].SetActive (true);
			}
            dicePos [0].SetActive (false);
			dice.SetActive (false);
			UsePattern_Human ();
		}
	}

    /// <summary>
    /// The audio helpers are all gated by isAudioOn. Role clips use asToken, so they do not cut off
    /// a clip playing on asThis.
    /// </summary>
    void AudioClick_Play ()
    {
		if (isAudioOn) {
			asThis.clip = acClick;
			asThis.Play ();
        }
    }

    void AudioGhost_Move ()
    {
		if (isAudioOn) {
			asToken.clip = acGhostMove;
			asToken.Play ();
        }
    }

    void AudioZombie_Move ()
    {
		if (isAudioOn) {
			asToken.clip = acZombieMove;
			asToken.Play ();
        }
    }

    void AudioSupertoken_Move ()
    {
		if (isAudioOn) {
			asToken.clip = acSupertokenMove;
			asToken.Play ();
        }
    }

	void GiftManager (int p_play)
	{
		// p_play is the loop field the moving token landed on, and piece is the mover on the
		// active side. Empty fields change nothing.
		if (giftItem [p_play] == 0)
			return;
		switch (piecePool) {
		case 1:
			switch (giftItem [p_play]) {
			// An apple is collected: the field becomes empty, and the token's count goes up by
			// one, with its digit sprite indexed by the new count.
			case 1:
				giftItem [p_play] = 0;
				srFieldsPlaying [p_play].enabled = false;
				giftPiece1 [piece]++;
				srGiftNo1 [piece].sprite = sprGiftNo [giftPiece1 [piece]];
				break;
			// A banana takes one apple from a token that carries any, and that field then shows an
			// apple for the next token. If the token carries none, the banana is simply removed.
			case 2:
				if (giftPiece1 [piece] > 0) {
					giftItem [p_play] = 1;
					srFieldsPlaying [p_play].sprite = sApple;
					giftPiece1 [piece]--;
					srGiftNo1 [piece].sprite = sprGiftNo [giftPiece1 [piece]];
					// The piece is shifted one unit along -z after losing an apple.
					pieces1 [piece].transform.position = new Vector3 (pieces1 [piece].transform.position.x, pieces1 [piece].transform.position.y, pieces1 [piece].transform.position.z - 1);
				} else {
					giftItem [p_play] = 0;
					srFieldsPlaying [p_play].enabled = false;
				}
				break;
			}
			break;
		case 2:
			switch (giftItem [p_play]) {
			case 1:
				giftItem [p_play] = 0;
				srFieldsPlaying [p_play].enabled = false;
				giftPiece2 [piece]++;
				srGiftNo2 [piece].sprite = sprGiftNo [giftPiece2 [piece]];
				break;
			case 2:
				if (giftPiece2 [piece] > 0) {
					giftItem [p_play] = 1;
					srFieldsPlaying [p_play].sprite = sApple;
					giftPiece2 [piece]--;
					srGiftNo2 [piece].sprite = sprGiftNo [giftPiece2 [piece]];
					pieces2 [piece].transform.position = new Vector3 (pieces2 [piece].transform.position.x, pieces2 [piece].transform.position.y, pieces2 [piece].transform.position.z - 1);
				} else {
					giftItem [p_play] = 0;
					srFieldsPlaying [p_play].enabled = false;
				}
				break;
			}
			break;
		}
	}

	void GiftManager_Opp (int piece_Opp)
	{
		// Runs before the capture is resolved, while piece is still the mover and piece_Opp the
		// token it landed on. The apples follow whoever wins the capture.
		switch (piecePool) {
		case 1:
			// For example, a side-1 token with 2 apples captures a side-2 token with 3, so the
			// mover ends with 5 and the victim with 0. If the victim is a supertoken and the mover
			// is not, the victim gets all 5.
			if (noPC_Role [piece_Opp] != 4) {
				giftPiece1 [piece] = giftPiece1 [piece] + giftPiece2 [piece_Opp];
				giftPiece2 [piece_Opp] = 0;
				srGiftNo1 [piece].sprite = sprGiftNo [giftPiece1 [piece]];
				srGiftNo2 [piece_Opp].sprite = sprGiftNo [0];
			} else if (no1_Role [piece] == 4) {
				giftPiece1 [piece] = giftPiece1 [piece] + giftPiece2 [piece_Opp];
				giftPiece2 [piece_Opp] = 0;
				srGiftNo1 [piece].sprite = sprGiftNo [giftPiece1 [piece]];
				srGiftNo2 [piece_Opp].sprite = sprGiftNo [0];
			} else {
				giftPiece2 [piece_Opp] = giftPiece1 [piece] + giftPiece2 [piece_Opp];
				giftPiece1 [piece] = 0;
				srGiftNo1 [piece].sprite = sprGiftNo [0];
				srGiftNo2 [piece_Opp].sprite = sprGiftNo [giftPiece2 [piece_Opp]];
			}
			break;
		case 2:
			if (no1_Role [piece_Opp] != 4) {
				giftPiece2 [piece] = giftPiece2 [piece] + giftPiece1 [piece_Opp];
				giftPiece1 [piece_Opp] = 0;
				srGiftNo2 [piece].sprite = sprGiftNo [giftPiece2 [piece]];
				srGiftNo1 [piece_Opp].sprite = sprGiftNo [0];
			} else if (noPC_Role [piece] == 4) {
				giftPiece2 [piece] = giftPiece2 [piece] + giftPiece1 [piece_Opp];
				giftPiece1 [piece_Opp] = 0;
				srGiftNo2 [piece].sprite = sprGiftNo [giftPiece2 [piece]];
				srGiftNo1 [piece_Opp].sprite = sprGiftNo [0];
			} else {
				giftPiece1 [piece_Opp] = giftPiece2 [piece] + giftPiece1 [piece_Opp];
				giftPiece2 [piece] = 0;
				srGiftNo2 [piece].sprite = sprGiftNo [0];
				srGiftNo1 [piece_Opp].sprite = sprGiftNo [giftPiece1 [piece_Opp]];
			}
			break;
		}
	}

	void SetFieldsPlaying ()
	{
		// The characters from index 5 of each field's name form its 1-based number, so the mapping
		// into fieldsPlaying does not depend on search order.
		GameObject[] arrFields = GameObject.FindGameObjectsWithTag ("FieldPlaying");
		foreach (GameObject one_Field in arrFields) {
			int fieldNo = int.Parse (one_Field.name.Substring (5, one_Field.name.Length - 5)) - 1;
			fieldsPlaying [fieldNo] = one_Field;
			srFieldsPlaying [fieldNo] = one_Field.GetComponent<SpriteRenderer> ();
			if (!isOnlyLudo) {
				// Pattern 1 alternates apples on odd fields and bananas on even fields. Pattern 2
				// places them in pairs. Pattern 3 puts apples everywhere. The entry fields 0 and
				// 13 never hold an item.
				if (noPattern == 1) {
					switch (fieldNo) {
					case 0:
					case 13:
						giftItem [fieldNo] = 0;
						srFieldsPlaying [fieldNo].enabled = false;
						break;
					case 1:
					case 3:
					case 5:
					case 7:
					case 9:
					case 11:
					case 14:
					case 16:
					case 18:
					case 20:
					case 22:
					case 24:
						if (isGift) {
							giftItem [fieldNo] = 1; // 1 - apple
							srFieldsPlaying [fieldNo].enabled = true;
						} else {
							giftItem [fieldNo] = 0;
							srFieldsPlaying [fieldNo].enabled = false;
						}
						break;
					case 2:
					case 4:
					case 6:
					case 8:
					case 10:
					case 12:
					case 15:
					case 17:
					case 19:
					case 21:
					case 23:
					case 25:
                        if (isBanana)
                        {
                            giftItem[fieldNo] = 2;
                            srFieldsPlaying[fieldNo].sprite = sBanana;
                            srFieldsPlaying[fieldNo].enabled = true;
                        }
                        else
                        {
                            giftItem[fieldNo] = 0;
                            srFieldsPlaying[fieldNo].enabled = false;
                        }
						break;
					}
				} else if (noPattern == 2) {
					switch (fieldNo) {
					case 0:
					case 13:
						giftItem [fieldNo] = 0;
						srFieldsPlaying [fieldNo].enabled = false;
						break;
					case 1:
					case 2:
					case 5:
					case 6:
					case 9:
					case 10:
					case 14:
					case 15:
					case 18:
					case 19:
					case 22:
					case 23:
						if (isGift) {
							giftItem [fieldNo] = 1; // 1 - apple
							srFieldsPlaying [fieldNo].enabled = true;
						} else {
							giftItem [fieldNo] = 0;
							srFieldsPlaying [fieldNo].enabled = false;
						}
						break;
					case 3:
					case 4:
					case 7:
					case 8:
					case 11:
					case 12:
					case 16:
					case 17:
					case 20:
					case 21:
					case 24:
					case 25:
                        if (isBanana)
                        {
                            giftItem[fieldNo] = 2;
                            srFieldsPlaying[fieldNo].sprite = sBanana;
                            srFieldsPlaying[fieldNo].enabled = true;
                        }
                        else
                        {
                            giftItem[fieldNo] = 0;
                            srFieldsPlaying[fieldNo].enabled = false;
                        }
						break;
					}
				} else if (noPattern == 3) {
					if (fieldNo == 0 || fieldNo == 13) {
						giftItem [fieldNo] = 0;
						srFieldsPlaying [fieldNo].enabled = false;
					} else {
						if (isGift) {
							giftItem [fieldNo] = 1; // 1 - apple
							srFieldsPlaying [fieldNo].enabled = true;
						} else {
							giftItem [fieldNo] = 0;
							srFieldsPlaying [fieldNo].enabled = false;
						}
					}
				}
			} else {
				// The plain variant has no bananas; with items on, every field except the two
				// entry fields gets an apple.
				if (isGift && fieldNo != 0 && fieldNo != 13) {
					srFieldsPlaying [fieldNo] = one_Field.GetComponent<SpriteRenderer> ();
					srFieldsPlaying [fieldNo].enabled = true;
					giftItem [fieldNo] = 1; // 1 - apple
				}
			}
		}
		// The apple counters on the tokens are only shown when items are on.
		if (isGift) {
			for (int i = 0; i < srGiftNo1.Length; i++) {
				srGiftNo1 [i].gameObject.SetActive (true);
				srGiftNo2 [i].gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Shows as many token icons per side in the menu as noTokens; a value outside 1 to 4 changes
	/// nothing.
	/// </summary>
	void DisplayTokens ()
	{
		switch (noTokens) {
		case 1:
			iTokens1 [0].enabled = true;
			iTokens1 [1].enabled = false;
			iTokens1 [2].enabled = false;
			iTokens1 [3].enabled = false;
			iTokensPC [0].enabled = true;
			iTokensPC [1].enabled = false;
			iTokensPC [2].enabled = false;
			iTokensPC [3].enabled = false;
			break;
		case 2:
			iTokens1 [0].enabled = true;
			iTokens1 [1].enabled = true;
			iTokens1 [2].enabled = false;
			iTokens1 [3].enabled = false;
			iTokensPC [0].enabled = true;
			iTokensPC [1].enabled = true;
			iTokensPC [2].enabled = false;
			iTokensPC [3].enabled = false;
			break;
		case 3:
			iTokens1 [0].enabled = true;
			iTokens1 [1].enabled = true;
			iTokens1 [2].enabled = true;
			iTokens1 [3].enabled = false;
			iTokensPC [0].enabled = true;
			iTokensPC [1].enabled = true;
			iTokensPC [2].enabled = true;
			iTokensPC [3].enabled = false;
			break;
		case 4:
			iTokens1 [0].enabled = true;
			iTokens1 [1].enabled = true;
			iTokens1 [2].enabled = true;
			iTokens1 [3].enabled = true;
			iTokensPC [0].enabled = true;
			iTokensPC [1].enabled = true;
			iTokensPC [2].enabled = true;
			iTokensPC [3].enabled = true;
			break;
		}
	}

	int RandomThrow ()
	{
		// The index advances before reading. At 59 it wraps to 0 and refreshes slots 0, 3, up to
		// 57 with new values 1 to 6, so slot 59 is never returned.
		indexRandom++;
		if (indexRandom >= 59) {
			indexRandom = 0;
			for (int i = 0; i < 20; i++) {
				randomThrow [i * 3] = Random.Range (1, 7);
			}
		}
		return randomThrow [indexRandom];
	}

	void SetRandomThrow ()
	{
		// A fixed 60-entry table is loaded, then every third slot is replaced by a random value
		// and reading starts at a random index.
		randomThrow = new int[60] {
			3,
			5,
			1,
			2,
			6,
			4,
			2,
			3,
			6,
			1,
			5,
			4,
			6,
			2,
			1,
			4,
			3,
			5,
			1,
			2,
			6,
			4,
			3,
			5,
			2,
			4,
			5,
			6,
			1,
			3,
			5,
			4,
			6,
			1,
			3,
			2,
			4,
			5,
			1,
			2,
			6,
			3,
			1,
			4,
			6,
			2,
			5,
			3,
			2,
			6,
			1,
			4,
			3,
			5,
			2,
			1,
			6,
			5,
			3,
			4
		};
		for (int i = 0; i < 20; i++) {
			randomThrow [i * 3] = Random.Range (1, 7);
		}
		// A start index of 59 also works: the first RandomThrow call increments it, wraps to 0 and
		// refreshes the table before reading.
		indexRandom = Random.Range (0, 60);
	}
}
