// Replacement of the community PlayerPrefsX script, which no registry serves: only the two members
// that the game calls. An array is kept as one PlayerPrefs string.
using System.Globalization;
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
    public static bool SetFloatArray(string key, float[] floatArray)
    {
        PlayerPrefs.SetString(key, string.Join(" ", floatArray.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
        return true;
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        string stored = PlayerPrefs.GetString(key, "");
        return stored.Length == 0 ? new float[0] : stored.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }
}
