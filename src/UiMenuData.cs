/*
 * Serializable menu setup holding selectable items, the button triggered when the menu is
 * cancelled, and the selection and confirm sounds.
 */
using UnityEngine;

[System.Serializable]
public struct UiMenuData
{
    [SerializeField]
    internal UiMenuItem[] MenuItems;
    [Header("Choose the !BUTTON! to be pressed in case user cancel this menu")]
    [SerializeField]
    internal UiMenuItem CancelMenuItem;
    [SerializeField]
    internal AudioClip menuSelectionClip;
    [SerializeField]
    internal AudioClip menuConfirmClip;
}
