using System;
using AppicPlay;

/// <summary>
/// Shows the ads: the splash ad, unless the player bought their removal, and the reward video.
/// </summary>
public class AddsManager : Singleton<AddsManager>
{
    /// <summary>
    /// Raised when a reward video was watched to the end.
    /// </summary>
    public event Action OnVideoSucess;

    public void ShowSplash()
    {
        SaveData saveData = Singleton<ApplicationManager>.instance.SaveData;
        if (saveData != null && saveData.hideAdds)
        {
            return;
        }

        APSDK.showSplashAD();
    }

    public void ShowRewardVideoAD()
    {
        APSDK.showRewardVideoAD(watched =>
        {
            if (watched && OnVideoSucess != null)
            {
                OnVideoSucess();
            }
        });
    }
}
