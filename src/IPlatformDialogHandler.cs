/*
 * Platform dialog contract with an update hook and a busy check.
 */
using UnityEngine;

public interface IPlatformDialogHandler
{
    void RunUpdate();
    bool IsBusy();
}
