/*
 * Runs a match between two players. Start turns the menu picks into 1-based country codes. It uses
 * these codes to set up the flags and the country highlights and to spawn both players.
 * SwitchPlayer then passes the cannon back and forth; rockets call it when they are disabled.
 * HitCountry updates the health bars. When a player's country reaches zero it ends the match and
 * shows the winner's flag.
 */
using UnityEngine;

public class GameManagerScript : MonoBehaviour {
	public GameObject playerPrefab;
	public CountryManagerScript countries;
	
	public static GameManagerScript instance;

	PlayerScript[] playerz = new PlayerScript[2];
	/// <summary>
	/// -1 means no turn yet and makes the first SwitchPlayer start with player 0.
	/// </summary>
	int activePlayer = -1;
	GUITexture[] uiPlayers = new GUITexture[2];
	Renderer[] uiCountries = new Renderer[2];
	GUITexture[] uiHealth = new GUITexture[2];
	int[] playerCountries = new int[2];
	bool gameOver;
	GameObject god;
	GameObject wikiInfo;

	public int GetActivePlayer() { return activePlayer; }
	void Awake() { instance = this; }
	void Start() {
		ChosenPlayers players = ChosenPlayers.GetInstance();
		wikiInfo = transform.Find("WikiInfo").gameObject;
		god = transform.Find("God").gameObject;
		uiPlayers[0] = transform.Find("/UI/Flag1").guiTexture;
		uiPlayers[1] = transform.Find("/UI/Flag2").guiTexture;
		uiHealth[0] = transform.Find("/UI/Health1").guiTexture;
		uiHealth[1] = transform.Find("/UI/Health2").guiTexture;

		Transform earth = GameObject.FindWithTag("Earth").transform;

		uiCountries[0] = transform.Find("/UICountry1").renderer;
		uiCountries[1] = transform.Find("/UICountry2").renderer;
		uiCountries[0].transform.rotation = earth.rotation;
		uiCountries[1].transform.rotation = earth.rotation;

		// Menu picks are list indices; the +1 makes the country code, so pick 3 becomes code 4 and
		// the shader value 4 * 8 / 255.
		playerCountries[0] = players.player1 + 1;
		playerCountries[1] = players.player2 + 1;
		uiCountries[0].material.SetFloat("_Active", (float)playerCountries[0] * 8 / 255f);
		uiCountries[1].material.SetFloat("_Active", (float)playerCountries[1] * 8 / 255f);
		// Asset arrays are 0-based, so the code is shifted back.
		uiPlayers[0].texture = countries.flagsBig[playerCountries[0]-1];
		uiPlayers[1].texture = countries.flagsBig[playerCountries[1]-1];

		playerz[0] = createPlayer((Country)playerCountries[0]);
		playerz[1] = createPlayer((Country)playerCountries[1]);
		
		SwitchPlayer();
	}


	PlayerScript createPlayer(Country country) {
		GameObject gameobject = (GameObject)Instantiate(playerPrefab);
		PlayerScript pscript = (PlayerScript)gameobject.GetComponent(typeof(PlayerScript));
		pscript.country = country;
		
		return pscript;
	}

	public void SwitchPlayer() {
		if (gameOver)
			return;
			
		// On the first call activePlayer becomes 1, and the toggle below then gives it to player
		// 0.
		if (activePlayer != -1)
			playerz[activePlayer].hideCanon();
		else
			activePlayer = 1;
		uiPlayers[activePlayer].color = new Color(.5f, .5f, .5f, .15f);
		// Each country highlight is shown only while that player is waiting.
		uiCountries[activePlayer].enabled = true;
		
		// Toggles 0 and 1.
		activePlayer = (activePlayer + 1) & 1;
		
		uiPlayers[activePlayer].color = new Color(.5f, .5f, .5f, .5f);
		uiCountries[activePlayer].enabled = false;
		playerz[activePlayer].showCanon();
	}

	public void HitCountry(CountryHit chit) {
		if (chit.country == playerCountries[0]) {
			// Max with 1 avoids division by zero; 50 left of 100 gives a width of 24 + 0.5 * 104 =
			// 76.
			float factor = (float)chit.left / Mathf.Max(chit.total, 1);
			Rect rect = uiHealth[0].pixelInset;
			rect.width = 24 + factor * (128 - 24);
			uiHealth[0].pixelInset = rect;
		}
		if (chit.country == playerCountries[1]) {
			float factor = (float)chit.left / Mathf.Max(chit.total, 1);
			Rect rect = uiHealth[1].pixelInset;
			rect.width = 24 + factor * (128 - 24);
			uiHealth[1].pixelInset = rect;
		}
	
		// A surviving country only updates its bar.
		if (chit.left > 0)
			return;


		(wikiInfo.GetComponent(typeof(ShowDeathInfo)) as ShowDeathInfo).
			StartCoroutine("DoShow", countries.histories[chit.country - 1].text);

		// If the destroyed country belongs to neither player, only its history is shown. Otherwise
		// gameOver stops further turns, and the flag of the other player is shown as the winner.
		if (chit.country == playerCountries[0] || chit.country == playerCountries[1]) {
			gameOver = true;
			playerz[0].hideCanon();
			Destroy(playerz[0].gameObject);
			playerz[1].hideCanon();
			Destroy(playerz[1].gameObject);
			god.active = true;
			god.transform.Find("Plane").gameObject.active = true;
			GameObject flag = god.transform.Find("Flag").gameObject;
			flag.active = true;
			flag.renderer.material.mainTexture = chit.country == playerCountries[0] ?
				uiPlayers[1].texture : uiPlayers[0].texture;
			Invoke("LoadMainMenu", 18);
			return;
		}
	}

	// Update is called once per frame
	void	Update () {
	 	if (Input.GetKeyDown("escape"))
	 		Application.LoadLevel(Application.loadedLevel-1);
	  }

	public void LoadMainMenu() {
		Application.LoadLevel(0);
	}
}
