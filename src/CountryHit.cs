/// <summary>
/// What Earth.Explode reports to the main camera for each country that lost pieces in a hit:
/// its Country index, the pieces it has left and its pieces at start.
/// </summary>
public class CountryHit {
	public int country;
	public int left;
	public int total;
}
