/*
 * On Awake, looks up a named child transform for each entry of sitenames and stores it in sites.
 */
using UnityEngine;

[System.Serializable()]
public class LaunchSites:MonoBehaviour
{
    public string[] sitenames;
    public Transform[] sites;
    public void Awake()
    {
        int n = sitenames.Length;
        // Index 0 stays unused, so three names fill entries 1 to 3 of four.
        sites = new Transform[n + 1];
        for (int i = 0; i < n; i++)
        {
            sites[i + 1] = transform.Find("LaunchSite" + sitenames[i]);
            if (sites[i + 1] == null)
            {
                Debug.Log("Cant find launch site #" + i + ": " + sitenames[i]);
            }
        }
    }
    
    public void Main()
    {
    }
}
