/*
 * Platform save and load contract with callbacks, a busy flag and an update hook.
 */
using System;
using UnityEngine;
public interface IPlatformSaveLoadHandler
{
    bool IsBusy();
    void Save(SaveData saveData, Action onComplete);
    void Load(Action<SaveData> onComplete);
    void RunUpdate();
}
