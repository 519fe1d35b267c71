/*
 * Platform bootstrap contract covering initialisation, readiness, per-update work, system language
 * and vibration.
 */
using UnityEngine;

public interface IPlatformHandler
{
    void Init();
    bool IsReady();
    void RunUpdate();
    Localization GetSystemLanguage();

	void Vibrate();
	void StopVibrate();
}
