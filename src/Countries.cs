/*
 * Declares an empty component and a Country enum running from None at 0 up to Last at 17.
 */
using UnityEngine;

[System.Serializable]
public class Countries:MonoBehaviour
{
    public void Main()
    {
    }
}

[System.Serializable]
public enum Country
{
    /// <summary>
    /// None is 0, so a default Country value is None.
    /// </summary>
    None = 0,
    China = 1,
    USA = 2,
    Canada = 3,
    France = 4,
    Germany = 5,
    Italy = 6,
    Japan = 7,
    UK = 8,
    Madagascar = 9,
    NewZealand = 10,
    Brazil = 11,
    India = 12,
    Iran = 13,
    Mauritania = 14,
    Antarctica = 15,
    Russia = 16,
    Last = 17,
}
