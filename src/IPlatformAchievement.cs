/*
 * Unlocks platform achievements, either one at a time or as a batch.
 */
using UnityEngine;

public interface IPlatformAchievement
{
    void Unlock(AchievementController.NecroAchievement[] achievements);
    void Unlock(AchievementController.NecroAchievement achievement);
}
