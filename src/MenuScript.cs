/*
 * Draws two country lists side by side, one for each player. A player cannot pick the other
 * player's country. Start stays disabled until both players have picked. Start stores the picks in
 * ChosenPlayers and loads the next scene.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	public GameObject countryManager;
	CountryManagerScript cman;

	string[] countries = CountryManagerScript.GetCountryList();
	/// <summary>
	/// The two start values are different and negative, so no button is disabled and Start stays
	/// off until both players pick.
	/// </summary>
	int player1sel = -1;
	int player2sel = -2;

	// Use this for initialization
	void Start() {
		cman = (CountryManagerScript)countryManager.GetComponent(typeof(CountryManagerScript));
	}

	void OnGUI() {
		int x = Screen.width;
		int y = Screen.height;

		GUIStyle centerStyle = new GUIStyle("label");
		centerStyle.alignment = TextAnchor.MiddleCenter;
		Rect p1sel = new Rect(x * .3f, y * .1f, x * .2f, y * .05f);
		GUI.Label(p1sel, "Player 1", centerStyle);
		Rect p2sel = new Rect(x * .5f, y * .1f, x * .2f, y * .05f);
		GUI.Label(p2sel, "Player 2", centerStyle);

		Rect rect = new Rect(x * .3f, y * .15f, x * .19f, y * .7f);
		buildCountryList(rect, ref player1sel, ref player2sel);
		Rect rect2 = new Rect(x * .51f, y * .15f, x * .19f, y * .7f);
		buildCountryList(rect2, ref player2sel, ref player1sel);

		GUI.enabled = player1sel >= 0 && player2sel >= 0;
		Rect btnRect = new Rect(x/4, y * .86f, x/2, y * .09f);
		if (GUI.Button(btnRect, "Start!")) {
			ChosenPlayers players = ChosenPlayers.instance;
			players.player1 = player1sel;
			players.player2 = player2sel;
			Application.LoadLevel(Application.loadedLevel + 1);
		}
		GUI.enabled = true;
	}


	void buildCountryList(Rect rect, ref int sel1, ref int sel2) {
		// Each row takes an equal share of the list height minus 1 px, and the step below adds
		// that pixel back as a gap. For example, 560 px / 16 = 35, giving 34 px rows.
		rect.height = rect.height / countries.Length - 1;
		GUIStyle buttonStyle = new GUIStyle("button");
		buttonStyle.alignment = TextAnchor.MiddleLeft;
		for (int i=0; i < countries.Length; ++i) {
			// Disables the country the other player holds.
			GUI.enabled = i != sel2;
			// A toggle returns true while it is on, so the row that is already selected keeps
			// setting sel1.
			if (GUI.Toggle(rect, sel1 == i, new GUIContent(countries[i], cman.flags[i]), buttonStyle))
				sel1 = i;
			GUI.enabled = true;
			rect.y += rect.height + 1;
		}
	}

	void Update() {
	 	if (Input.GetKeyDown("escape"))
	 		Application.LoadLevel(Application.loadedLevel-1);
	 }
}
