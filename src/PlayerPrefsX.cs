/*
 * Stores booleans in PlayerPrefs as the ints 1 or 0. Any other stored value reads as false, and
 * the default is used only when the key is missing.
 */
using UnityEngine;

public class PlayerPrefsX : MonoBehaviour
{

    public static void SetBool(string name, bool booleanValue)
    {
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return GetBool(name);
        }
        return defaultValue;
    }

}
