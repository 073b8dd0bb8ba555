/*
 * Static values carry the edition, the menu choices, the first-run flag and the winner rule from
 * one load of the scene to the next. Host.Load sets IsOnlyLudo, LudoTests.Play writes all the
 * others, and IsMobile reads the platform flag that Host.Load sets.
 */
using UnityEngine;

// The settings that outlive a reload of scene "Ludo".
public static class UtilsForGame {

	public static bool IsOnlyLudo;
	public static bool IsFirstRun = true;
	public static int WinnerIs = 0;
	public static bool IsAudioOn = true;
	public static bool IsGift = false;
	public static bool IsBanana = false;
	public static int NoTokens = 4;
	public static bool IsJoker = false;
	public static bool IsModePC_Human = true;
	public static int PlayModePC = 1, PlayMode1 = 1;
	public static int NoPattern = 1;
	public static int[] NoPC_Role = new int[] { 1, 1, 1, 1 }, No1_Role = new int[] { 1, 1, 1, 1 };
	public static int[] SpriteNoPC = new int[] { 0, 1, 2, 3, 4, 5 }, SpriteNo1 = new int[] { 0, 1, 2, 3, 4, 5 };

	public static bool IsMobile ()
	{
		return Application.isMobilePlatform;
	}
}
