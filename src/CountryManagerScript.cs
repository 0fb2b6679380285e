/*
 * Holds the 16 country names and the per-country flag, big-flag and history assets, each indexed
 * by list position.
 */
using UnityEngine;

public class CountryManagerScript : MonoBehaviour {

	public static string[] countries = new string[]{
		"China", "USA", "Canada", "France", "Germany", "Italy", "Japan", "UK", 
		"Madagascar", "New Zealand", "Brazil", "India", "Iran", "Mauritania", "Antarctica", "Russia"
	};
	public Texture2D[] flags;
	public Texture2D[] flagsBig;
	public TextAsset[] histories;
	public static string[] GetCountryList() { return countries; }
}
