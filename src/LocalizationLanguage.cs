using System;

/// <summary>
/// A language of the localization file. IsTraditionalChinese marks the traditional Chinese entry,
/// which the native menu lists apart from the simplified one.
/// </summary>
[Serializable]
public struct LocalizationLanguage
{
    public string Name;
    public bool IsTraditionalChinese;
}
