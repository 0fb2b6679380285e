/*
 * Shows a text message across the screen that fades in, holds for eight seconds and fades out.
 * DoShow, run as a coroutine, sets text and alpha each frame, and OnGUI draws whatever text is set
 * at that alpha.
 */
using System.Collections;
using UnityEngine;

[System.Serializable()]
public class ShowDeathInfo:MonoBehaviour
{
    private string text;
    private float alpha;
    private float fadeTime;
    private int shown;
    public ShowDeathInfo()
    {
        text = null;
        alpha = 0;
        fadeTime = 0.5f;
        shown = 0;
    }
    
    public IEnumerator DoShow(string t)
    {
        // Each DoShow takes the next number; an older one sees it and ends, so a new message
        // replaces the one showing.
        int mine = ++shown;
        text = t;
        float rt = fadeTime;
        while (rt > 0)
        {
            rt -= Time.deltaTime;
            // With fadeTime 0.5 and a 0.1 second frame, rt drops to 0.4 and alpha becomes 0.2; the
            // last step can push rt below zero and alpha above 1, which the line after the loop
            // resets to 1.
            alpha = 1 - rt / fadeTime;
            yield return null;
            if (mine != shown)
                yield break;
        }
        alpha = 1;
        yield return new WaitForSeconds(8);
        if (mine != shown)
            yield break;
        rt = fadeTime;
        while (rt > 0)
        {
            rt -= Time.deltaTime;
            alpha = rt / fadeTime;
            yield return null;
            if (mine != shown)
                yield break;
        }
        // Clearing text stops OnGUI drawing; a run that was replaced exits before this, so the
        // newer text stays.
        text = null;
    }
    
    public void OnGUI()
    {
        if (text == null)
            return;
        double w = Screen.width*0.5;
        double h = Screen.height*0.6;
        Rect r = new Rect((float)(Screen.width*0.25), (float)(Screen.height*0.2), (float)w, (float)h);
        // Four black copies offset one pixel diagonally each way form an outline, then the white
        // copy is drawn at the original position.
        GUI.color = new Color(0, 0, 0, alpha);
        r.x -= 1;
        r.y -= 1;
        GUI.Label(r, text);
        r.x += 2;
        r.y += 2;
        GUI.Label(r, text);
        r.x -= 1;
        r.y -= 1;
        r.x -= 1;
        r.y += 1;
        GUI.Label(r, text);
        r.x += 2;
        r.y -= 2;
        GUI.Label(r, text);
        r.x -= 1;
        r.y += 1;
        GUI.color = new Color(1, 1, 1, alpha);
        GUI.Label(r, text);
    }
    
    public void Main()
    {
    }
}
