using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads the texts of every language from Resources/Localization.json: a list of languages, and for
/// each HUD or note key one text per language, in the same order.
/// </summary>
public static class LocalizationJsonParser
{
    private const string LocalizationFile = "Localization";

    private static LocalizationTable _table;

    private class LocalizationTable
    {
        public LocalizationLanguage[] Languages;
        public Dictionary<string, string[]> Hud;
        public Dictionary<string, string[]> Notes;
    }

    private static LocalizationTable Table
    {
        get
        {
            if (_table == null)
            {
                string json = Resources.Load<TextAsset>(LocalizationFile).text;
                _table = JsonSerializer.Deserialize<LocalizationTable>(json, new JsonSerializerOptions { IncludeFields = true });
            }

            return _table;
        }
    }

    public static IEnumerable<string> NoteKeys
    {
        get { return Table.Notes.Keys; }
    }

    public static string RetrieveLocalizedHUDText(string key)
    {
        return Table.Hud[key][CurrentLanguageIndex()];
    }

    public static string GetLocalizedText(string key)
    {
        return Table.Notes[key][CurrentLanguageIndex()];
    }

    public static string[] GetLanguageNames()
    {
        return Table.Languages.Select(language => language.Name).ToArray();
    }

    /// <summary>
    /// The language of that name; an unknown name gives an empty language.
    /// </summary>
    public static LocalizationLanguage GetLanguage(string name)
    {
        return Table.Languages.FirstOrDefault(language => language.Name == name);
    }

    /// <summary>
    /// A language missing from the file reads the texts of the first one.
    /// </summary>
    private static int CurrentLanguageIndex()
    {
        return Math.Max(0, Array.IndexOf(GetLanguageNames(), Singleton<LocalizationManager>.instance.Language));
    }
}
