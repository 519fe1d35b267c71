using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language, kept in PlayerPrefs; a first start uses the first language of the
/// localization file.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    private const string LanguageKey = "Language";
    private const string NoteKeyPrefix = "note_";

    private static Dictionary<int, string> _notesDictionary;

    private string language;

    /// <summary>
    /// The localization key of each note, by note index: note 3 reads "note_3".
    /// </summary>
    public static Dictionary<int, string> notesDictionary
    {
        get
        {
            if (_notesDictionary == null)
            {
                _notesDictionary = new Dictionary<int, string>();
                foreach (string key in LocalizationJsonParser.NoteKeys)
                {
                    _notesDictionary[int.Parse(key.Substring(NoteKeyPrefix.Length))] = key;
                }
            }

            return _notesDictionary;
        }
    }

    public string Language
    {
        get { return language; }
        set
        {
            language = value;
            PlayerPrefs.SetString(LanguageKey, value);
        }
    }

    public LocalizationLanguage LocalizationLanguage
    {
        get { return LocalizationJsonParser.GetLanguage(language); }
    }

    public static string[] GetLanguageNames()
    {
        return LocalizationJsonParser.GetLanguageNames();
    }

    protected override void SingletonAwake()
    {
        language = PlayerPrefs.GetString(LanguageKey, GetLanguageNames()[0]);
    }
}
