/*
 * Stores Vector3 values and bool, int, float and string arrays in PlayerPrefs as one string each:
 * numbers and bools are joined with '|', strings with '\n' unless a separator is given, and
 * getters split the string back. Setters return false for an empty array or when
 * PlayerPrefs.SetString throws, after logging the message. Getters return an empty array for a
 * missing key, or, in the default overloads, defaultSize copies of defaultValue.
 */
using System;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX {

    public static bool SetVector3( string key, Vector3 vector ) {
        return SetFloatArray(key, new[] { vector.x, vector.y, vector.z });
    }

    /// <summary>
    /// A stored array shorter than three floats, including a missing key, reads as Vector3.zero,
    /// and extra elements are ignored.
    /// </summary>
    public static Vector3 GetVector3( string key ) {
        var floatArray = GetFloatArray(key);
        if ( floatArray.Length < 3 ) {
            return Vector3.zero;
        }
        return new Vector3( floatArray[0], floatArray[1], floatArray[2] );
    }

    public static bool SetBoolArray( string key, params bool[] boolArray ) {
        // For an empty array nothing is written, and any value already under the key stays.
        if ( boolArray.Length == 0 ) {
            return false;
        }

        var stringBuilder = new StringBuilder();
        // Writes every element but the last with a trailing '|', then the last alone: {true,
        // false} becomes "True|False", and a single element gets no separator.
        var length = boolArray.Length - 1;
        for ( var i = 0; i < length; i++ ) {
            stringBuilder.Append(boolArray[i]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);

        try {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        } catch ( Exception ex ) {
            Debug.Log(ex.Message);
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray( string key ) {
        if ( PlayerPrefs.HasKey(key) ) {
            var strArray = PlayerPrefs.GetString(key).Split('|');
            var boolArray = new bool[strArray.Length];
            for ( var i = 0; i < strArray.Length; i++ ) {
                // Convert.ToBoolean accepts the "True" and "False" text written above in any case;
                // any other piece throws FormatException.
                boolArray[i] = Convert.ToBoolean(strArray[i]);
            }
            return boolArray;
        }
        return new bool[0];
    }

    public static bool[] GetBoolArray( string key, bool defaultValue, int defaultSize ) {
        if ( PlayerPrefs.HasKey(key) ) {
            // A stored array is returned as it is, whatever its length; defaultSize applies only
            // to a missing key, so (key, true, 3) gives {true, true, true}.
            return GetBoolArray(key);
        }
        var boolArray = new bool[defaultSize];
        for ( var i = 0; i < defaultSize; i++ ) {
            boolArray[i] = defaultValue;
        }
        return boolArray;
    }

    public static bool SetIntArray( string key, params int[] intArray ) {
        if ( intArray.Length == 0 ) {
            return false;
        }

        var stringBuilder = new StringBuilder();
        var length = intArray.Length - 1;
        for ( var i = 0; i < length; i++ ) {
            stringBuilder.Append(intArray[i]).Append("|");
        }
        // {3, 0, 7} is stored as "3|0|7", and GetIntArray reads it back as {3, 0, 7}.
        stringBuilder.Append(intArray[intArray.Length - 1]);

        try {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        } catch ( Exception ex ) {
            Debug.Log(ex.Message);
            return false;
        }
        return true;
    }

    public static int[] GetIntArray( string key ) {
        if ( PlayerPrefs.HasKey(key) ) {
            var strArray = PlayerPrefs.GetString(key).Split('|');
            var intArray = new int[strArray.Length];
            for ( var i = 0; i < strArray.Length; i++ ) {
                // A piece that is not an integer string makes Convert.ToInt32 throw
                // FormatException, so a key written by other code as plain text cannot be read
                // here.
                intArray[i] = Convert.ToInt32(strArray[i]);
            }
            return intArray;
        }
        return new int[0];
    }

    public static int[] GetIntArray( string key, int defaultValue, int defaultSize ) {
        if ( PlayerPrefs.HasKey(key) ) {
            return GetIntArray(key);
        }
        var intArray = new int[defaultSize];
        for ( var i = 0; i < defaultSize; i++ ) {
            intArray[i] = defaultValue;
        }
        return intArray;
    }

    public static bool SetFloatArray( string key, params float[] floatArray ) {
        if ( floatArray.Length == 0 ) {
            return false;
        }

        var stringBuilder = new StringBuilder();
        var length = floatArray.Length - 1;
        for ( var i = 0; i < length; i++ ) {
            // Floats are formatted with the current culture and Convert.ToSingle parses with it
            // too, so values read back only while the culture is the same on both ends.
            stringBuilder.Append(floatArray[i]).Append("|");
        }
        stringBuilder.Append(floatArray[floatArray.Length - 1]);

        try {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        } catch ( Exception ex ) {
            Debug.Log(ex.Message);
            return false;
        }
        return true;
    }

    public static float[] GetFloatArray( string key ) {
        if ( PlayerPrefs.HasKey(key) ) {
            var strArray = PlayerPrefs.GetString(key).Split('|');
            var floatArray = new float[strArray.Length];
            for ( var i = 0; i < strArray.Length; i++ ) {
                floatArray[i] = Convert.ToSingle(strArray[i]);
            }
            return floatArray;
        }
        return new float[0];
    }

    public static float[] GetFloatArray( string key, float defaultValue, int defaultSize ) {
        if ( PlayerPrefs.HasKey(key) ) {
            return GetFloatArray(key);
        }
        var floatArray = new float[defaultSize];
        for ( var i = 0; i < defaultSize; i++ ) {
            floatArray[i] = defaultValue;
        }
        return floatArray;
    }

    public static bool SetStringArray( string key, char separator, params string[] stringArray ) {
        if ( stringArray.Length == 0 ) {
            return false;
        }

        try {
            // An element that contains the separator splits into extra elements when read back:
            // {"a|b"} stored with '|' returns {"a", "b"}.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        } catch ( Exception ex ) {
            Debug.Log(ex.Message);
            return false;
        }
        return true;
    }

    public static bool SetStringArray( string key, params string[] stringArray ) {
        // Same as the overload above with '\n', so arrays written here read back through the
        // one-argument GetStringArray.
        if ( !SetStringArray(key, '\n', stringArray) ) {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray( string key, char separator ) {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(separator) : new string[0];
    }

    public static string[] GetStringArray( string key ) {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split('\n') : new string[0];
    }

    public static string[] GetStringArray( string key, char separator, string defaultValue, int defaultSize ) {
        if ( PlayerPrefs.HasKey(key) ) {
            // When the key exists, the stored array is returned and the defaults are ignored, as
            // in the numeric overloads.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        var strArray = new string[defaultSize];
        for ( var i = 0; i < defaultSize; i++ ) {
            strArray[i] = defaultValue;
        }
        return strArray;
    }

    public static string[] GetStringArray( string key, string defaultValue, int defaultSize ) {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}
