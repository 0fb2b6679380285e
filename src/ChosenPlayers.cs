/*
 * Keeps the two menu picks across scene loads and falls back to picks 3 and 4 when no menu ran.
 */
using UnityEngine;

public class ChosenPlayers : MonoBehaviour {
	public int player1;
	public int player2;

	internal static ChosenPlayers instance;
	
	internal static ChosenPlayers GetInstance() {
		if (!instance) {
			// Adding the component runs Awake at once, and Awake sets instance before the next
			// line uses it.
			new GameObject("ChosenPlayers", typeof(ChosenPlayers));
			instance.player1 = 3;
			instance.player2 = 4;
		}
		return instance;
	}

	void Awake() { DontDestroyOnLoad(this); instance = this; }
}
