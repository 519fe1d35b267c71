using UnityEngine;

namespace Com.PridadexGames.Runtime.Unity
{
    /// <summary>
    /// Holds one Text child per language, each named after its language.
    /// </summary>
    public class HUDTextLanguageSetup : MonoBehaviour
    {
        /// <summary>
        /// Shows only the child named after the language; the first child shows when none is.
        /// </summary>
        public void Setup(string language)
        {
            bool found = false;
            foreach (Transform child in transform)
            {
                bool isLanguage = child.name == language;
                child.gameObject.SetActive(isLanguage);
                found |= isLanguage;
            }

            if (!found && transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
}
