using UnityEngine;

/// <summary>
/// What the hero has and what the game is showing, kept across levels. GameManager.Load fills
/// the saved part from savegame.dat; the rest starts fresh: full stamina and full volume.
/// </summary>
public class Inventory {
	public static bool hasSword = false;
	public static bool hasHurley = false;
	public static bool hasArgat = false;
	public static bool hasCake = false;
	public static bool hasSap = false;

	public static bool isMenuOpen = false;
	public static bool isDialogueOpen = false;
	public static bool isTransition = false;

	public static int heartPieces = 0;
	public static int faeryFound = 0;
	public static int oghamsFound = 0;
	public static int objectiveNo = 0;
	public static string objective = string.Empty;
	public static Texture questItem;

	/// <summary>
	/// Full stamina sections (0 to 3); steamBar refills its bar by steamRate each frame.
	/// </summary>
	public static int staminaPoints = 3;
	public static float steamRate = 0.5f;

	public static float musicVolume = 1f;
	public static float sfxVolume = 1f;
}
