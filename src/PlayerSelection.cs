using UnityEngine;

public class PlayerSelection : MonoBehaviour
{
	/// <summary>
	/// Private static instance of the class.
	/// </summary>
	private static PlayerSelection _instance;

	/// <summary>
	/// Selected player ID.
	/// </summary>
	public int playerSelected;

	/// <summary>
	/// Maximum number of characters the player can select.
	/// </summary>
	public int maxPlayers = 4;

	/// <summary>
	/// Caches the class to save CPU resources.
	/// </summary>
	/// <summary>
	/// The selection is made in the menu scene and read in the game scene, so it outlives scene loads.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private static PlayerSelection Instance
	{
		get
		{
			// Found once by a scene search and then cached. It stays null while no PlayerSelection
			// exists.
			if (_instance == null) _instance = (PlayerSelection)FindObjectOfType(typeof(PlayerSelection));
			return _instance;
		}
	}

	/// <summary>
	/// Retrieves the player selected ID, or -1 if it's not selected.
	/// </summary>
	public static int PlayerSelected
	{
		// Unity's bool test fails when there is no instance, so reads give -1 and writes are
		// dropped.
		get { return Instance ? Instance.playerSelected : -1; }
		set { if (Instance) Instance.playerSelected = value; }
	}
	
	/// <summary>
	/// Increases the value of the player ID.
	/// </summary>
	public static void NextPlayer()
	{
		Instance.playerSelected++;
        // Wraps forward: with maxPlayers 4, ID 3 becomes 0.
        Instance.playerSelected %= Instance.maxPlayers;
	}
	
	/// <summary>
	/// Decreases the value of the player ID.
	/// </summary>
	public static void PreviousPlayer()
	{
		Instance.playerSelected--;
		// Wraps backward: ID 0 becomes maxPlayers - 1, which is 3 by default.
		if (Instance.playerSelected < 0) Instance.playerSelected = Instance.maxPlayers - 1;
    }
}
