using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's translations: the strings of its language, read from Resources/strings.txt (one
/// key=text a line) when it wakes.
/// </summary>
public class TranslateManager : Singleton<TranslateManager>
{
    private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

    protected override void Awake()
    {
        base.Awake();
        TextAsset file = Resources.Load<TextAsset>("strings");
        if (file == null)
        {
            Log.Error("TranslateManager has no strings for {0}", GetLanguage());
            return;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
                strings[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
        }
    }

    /// <summary>The language of the strings, e.g. "en-US".</summary>
    public string GetLanguage()
    {
        return "en-US";
    }

    /// <summary>Gives the key's text; false when the key has none.</summary>
    public bool TryGet(string key, out string value)
    {
        value = null;
        return key != null && strings.TryGetValue(key, out value);
    }

    /// <summary>The key's text, else the fallback, else the key itself.</summary>
    public string Get(string key, string fallback)
    {
        string value;
        if (TryGet(key, out value))
            return value;
        return fallback ?? key;
    }
}
