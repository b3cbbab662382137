// NGUI replacement (not the NGUI plug-in): the widgets and helpers the scripts call, keeping
// their state; clicks reach only an active object whose collider is enabled, on a shown panel.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISlicedSprite : UIWidget { }

public class UIPanel : MonoBehaviour
{
    /// <summary>The nearest panel up the object's parents, the object itself first.</summary>
    public static UIPanel Find(Transform trans)
    {
        for (; trans != null; trans = trans.parent)
        {
            UIPanel panel = trans.GetComponent<UIPanel>();
            if (panel != null) return panel;
        }
        return null;
    }
}

public class UIAnchor : MonoBehaviour { }

public class UIImageButton : MonoBehaviour
{
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
}

public class UIButtonSound : MonoBehaviour
{
    public float volume = 1f;
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public OnValueChange onValueChange;
    float _value = 1f;

    /// <summary>Calls onValueChange when the value changes.</summary>
    public float sliderValue
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == _value) return;
            _value = v;
            if (onValueChange != null) onValueChange(v);
        }
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>Delivers OnClick as a touch on the object would: only to an active object whose collider is enabled, under no hidden panel.</summary>
    public static bool Click(GameObject target)
    {
        if (target == null || !target.activeInHierarchy || target.collider == null || !target.collider.enabled) return false;
        UIPanel panel = UIPanel.Find(target.transform);
        if (panel != null && !panel.enabled) return false;
        target.SendMessage("OnClick");
        return true;
    }
}

public static class NGUITools
{
    /// <summary>Activates or deactivates the object and all its children.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActiveRecursively(state);
    }
}

/// <summary>
/// Key = Value texts per language, loaded from Resources/&lt;language&gt;.txt; the language comes
/// from the "Language" pref, else startingLanguage.
/// </summary>
public class Localization
{
    static Localization _instance;
    string _language;
    System.Collections.Generic.Dictionary<string, string> _values = new System.Collections.Generic.Dictionary<string, string>();

    public string startingLanguage = "English";

    public static Localization instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Localization();
                _instance.currentLanguage = PlayerPrefs.GetString("Language", _instance.startingLanguage);
            }
            return _instance;
        }
    }

    /// <summary>Drops the loaded language, so the next use reads the pref again.</summary>
    public static void Forget() { _instance = null; }

    public string currentLanguage
    {
        get { return _language; }
        set
        {
            TextAsset asset = Resources.Load(value) as TextAsset;
            if (asset == null) return;
            _language = value;
            _values = asset.text.Split('\n').Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        }
    }

    /// <summary>The text for the key, or the key itself when it is missing.</summary>
    public string Get(string key)
    {
        string value;
        return _values.TryGetValue(key, out value) ? value : key;
    }
}
