/*
 * Experience total and level, stored in PlayerPrefs under keys built from a caller-supplied
 * prefix.
 */
using UnityEngine;

public class XPData
{
    public int Level;
    public int XP;

    public XPData()
    {
        XP = 0;
        Level = 1;
    }

    public XPData(int xp, int level)
    {
        XP = xp;
        Level = level;
    }

    public void Load(string prefix)
    {
        // Current values serve as defaults, so missing keys leave them unchanged.
        XP = PlayerPrefs.GetInt(prefix + "_XP", XP);
        Level = PlayerPrefs.GetInt(prefix + "_LEVEL", Level);
    }

    public void Save(string prefix)
    {
        PlayerPrefs.SetInt(prefix + "_XP", XP);
        PlayerPrefs.SetInt(prefix + "_LEVEL", Level);
    }
}
