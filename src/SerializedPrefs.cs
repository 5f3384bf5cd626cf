using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under a key; reads give the default until a value is written.
/// </summary>
public class SerializedPrefsBool
{
    private readonly string _key;
    private readonly bool _default;

    public SerializedPrefsBool(string key, bool defaultValue)
    {
        _key = key;
        _default = defaultValue;
    }

    public bool Value
    {
        get => PlayerPrefs.GetInt(_key, _default ? 1 : 0) == 1;
        set => PlayerPrefs.SetInt(_key, value ? 1 : 0);
    }
}

/// <summary>
/// An int kept in PlayerPrefs under a key.
/// </summary>
public class SerializedPrefsInt
{
    private readonly string _key;
    private readonly int _default;

    public SerializedPrefsInt(string key, int defaultValue)
    {
        _key = key;
        _default = defaultValue;
    }

    public int Value
    {
        get => PlayerPrefs.GetInt(_key, _default);
        set => PlayerPrefs.SetInt(_key, value);
    }
}

/// <summary>
/// A string kept in PlayerPrefs under a key.
/// </summary>
public class SerializedPrefsString
{
    private readonly string _key;
    private readonly string _default;

    public SerializedPrefsString(string key, string defaultValue)
    {
        _key = key;
        _default = defaultValue;
    }

    public string Value => PlayerPrefs.GetString(_key, _default);
}
