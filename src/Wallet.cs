using System;
using UnityEngine;

/// <summary>
/// The player's notes (coins), kept across launches in PlayerPrefs under "Coins".
/// </summary>
public static class Wallet {
	
	/// <summary>
	/// Raised with the new total after every change.
	/// </summary>
	public static event Action<int> OnCoinsUpdated;
	
	public static int GetCurrentCoins() {
		return PlayerPrefs.GetInt("Coins", 0);
	}
	
	public static bool HasCoins(int amount) {
		return GetCurrentCoins() >= amount;
	}
	
	/// <summary>
	/// A negative amount spends notes; callers check HasCoins first.
	/// </summary>
	public static void AddCoins(int amount) {
		PlayerPrefs.SetInt("Coins", GetCurrentCoins() + amount);
		if(OnCoinsUpdated != null)
			OnCoinsUpdated(GetCurrentCoins());
	}
}
