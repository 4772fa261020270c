using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the scene builders use to lay out objects as the scenes hold them.</summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI object: a RectTransform under the parent.</summary>
    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return UI(name, parent, active).AddComponent<Image>();
    }

    public static TMP_Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        TMP_Text t = UI(name, parent, active).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>Empty children named "name 0".."name n-1" under the parent.</summary>
    public static void Children(Transform parent, int count, string name = "Child")
    {
        for (int i = 0; i < count; i++) UI(name + " " + i, parent);
    }

    /// <summary>A translatable text: its Spanish (0) and English (1) strings for one text component.</summary>
    public static MainMenuLanguageStrings Strings(string name, TMP_Text text, string spanish, string english)
    {
        return new MainMenuLanguageStrings { name = name, locale = new System.Collections.Generic.List<string> { spanish, english }, textComponent = new System.Collections.Generic.List<TMP_Text> { text } };
    }

    public static Sprite Sprite(string name) { return UnityEngine.Sprite.Create(name); }
    public static AudioClip Clip(string name, float length = 0.5f) { return AudioClip.Create(name, length); }
}
