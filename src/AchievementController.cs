using UnityEngine;

public class AchievementController : MonoBehaviour
{
    /// <summary>
    /// The achievements a platform can unlock (IPlatformAchievement).
    /// </summary>
    public enum NecroAchievement
    {
    }
}
