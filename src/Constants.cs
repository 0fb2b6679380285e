/*
 * Provides a static radius of 3.0 on an otherwise empty component.
 */
using UnityEngine;

[System.Serializable]
public class Constants:MonoBehaviour
{
    public static float kRadius = 3.0f;
    public void Main()
    {
    }
}
