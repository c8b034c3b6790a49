/// <summary>
/// A scene's way to the translations of TranslateManager.
/// </summary>
public class TranslateScene : PerSceneSingleton<TranslateScene>
{
    /// <summary>The key's text, else the key itself.</summary>
    public string Get(string key)
    {
        return Get(key, null);
    }

    /// <summary>The key's text, else the fallback, else the key itself.</summary>
    public string Get(string key, string fallback)
    {
        return Singleton<TranslateManager>.Instance.Get(key, fallback);
    }

    /// <summary>Gives the key's text; false when the key has none.</summary>
    public bool TryGet(string key, out string value)
    {
        return Singleton<TranslateManager>.Instance.TryGet(key, out value);
    }
}
