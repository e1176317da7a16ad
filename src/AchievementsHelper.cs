/*
 * Reports player progress to the platform's achievement service. The public methods turn game
 * events into fixed achievement IDs, and the private helpers send each report through Unity's
 * Social API or the Play Games platform. The unlock and increment helpers send nothing during the
 * tutorial or while the local user is signed out. Each callback is empty, so a failed report is
 * simply dropped.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class AchievementsHelper
{
    /// <summary>
    /// String IDs passed unchanged to the reporting calls below.
    /// </summary>
    private static string DESTROY_500_BLOCKS = "ACHIEVEMENT_ID_DESTROY_500_BLOCKS";
    private static string DESTROY_2000_BLOCKS = "ACHIEVEMENT_ID_DESTROY_2000_BLOCKS";
    private static string DESTROY_5000_BLOCKS = "ACHIEVEMENT_ID_DESTROY_5000_BLOCKS";
    private static string DESTROY_10000_BLOCKS = "ACHIEVEMENT_ID_DESTROY_10000_BLOCKS";
    private static string UNLOCK_10_PROJECTILES = "ACHIEVEMENT_ID_UNLOCK_10_PROJECTILES";
    private static string OWN_1000_CREDITS = "ACHIEVEMENT_ID_OWN_1000_CREDITS";
    private static string SCORE_1000 = "ACHIEVEMENT_ID_SCORE_1000";
    private static string SCORE_2000 = "ACHIEVEMENT_ID_SCORE_2000";
    private static string SCORE_3000 = "ACHIEVEMENT_ID_SCORE_3000";
    private static string MAKE_15_COMBOS = "ACHIEVEMENT_ID_MAKE_15_COMBOS";

    /// <summary>
    /// Adds the same step count to all four block-count achievements, since each tracks its own
    /// threshold: destroying 3 blocks adds 3 steps to every one of them.
    /// </summary>
    public static void DestroyBlocks(int num)
    {
        IncrementAchievement(DESTROY_500_BLOCKS, num);
        IncrementAchievement(DESTROY_2000_BLOCKS, num);
        IncrementAchievement(DESTROY_5000_BLOCKS, num);
        IncrementAchievement(DESTROY_10000_BLOCKS, num);
    }

    public static void UnlockProjectile()
    {
        UnlockAchievement(UNLOCK_10_PROJECTILES);
    }

    public static void Unlock1000Credits()
    {
        UnlockAchievement(OWN_1000_CREDITS);
    }

    /// <summary>
    /// Each threshold is checked on its own, so a score of 2500 unlocks both the 1000 and 2000
    /// achievements and leaves 3000 alone.
    /// </summary>
    public static void SubmitScore(int score)
    {
        if (score >= 1000) UnlockAchievement(SCORE_1000);
        if (score >= 2000) UnlockAchievement(SCORE_2000);
        if (score >= 3000) UnlockAchievement(SCORE_3000);
    }

    public static void Unlock15Combos()
    {
        UnlockAchievement(MAKE_15_COMBOS);
    }

    private static void RevealAchievement(string achievementId)
    {
        // Progress 0 reveals a hidden achievement without unlocking it. Unlike the other helpers,
        // this one does not check the tutorial flag.
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementId, 0, success => { });
        }
    }

    private static void UnlockAchievement(string achievementId)
    {
        if (!GameData.isTutorial)
        {
            if (Social.localUser.authenticated)
            {
                // Progress 100 marks the achievement as fully unlocked.
                Social.ReportProgress(achievementId, 100, success => { });
            }
        }
    }

    private static void IncrementAchievement(string achievementId, int steps)
    {
        if (!GameData.isTutorial)
        {
            if (Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, success => { });
            }
        }
    }
}
