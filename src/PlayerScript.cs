/*
 * Places a player's cannon at the launch site for its country and stores the aim when the cannon
 * is removed. The next turn then starts from the same aim.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
	public Country country;
	public GameObject canonPrefab;
	GameObject canon;
	public float totalSurface;
	public float damagedSurface;
	float lastAlpha, lastBetha = 25;

	public void showCanon() {
		LaunchSites sites = transform.Find("/LaunchSites").
			GetComponent(typeof(LaunchSites)) as LaunchSites;
		// The country code, which starts at 1, is used directly as the site index.
		Transform ref4pos = sites.sites[(int)country];
		canon = (GameObject)Instantiate(canonPrefab, ref4pos.position, ref4pos.rotation);

		CanonScript cscript = canon.GetComponent(typeof(CanonScript)) as CanonScript;
		cscript.alpha = lastAlpha;
		cscript.betha = lastBetha;		
		Camera.main.SendMessage("FocusOnto", ref4pos);
	}

	public void hideCanon() {
		if (canon) {
			CanonScript cscript = canon.GetComponent(typeof(CanonScript)) as CanonScript;
			// The aim is saved before Destroy so that showCanon can restore it.
			lastAlpha = cscript.alpha;
			lastBetha = cscript.betha;
			Destroy(canon);
		}
	}
}
