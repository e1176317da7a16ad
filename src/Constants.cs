/*
 * Holds shared game constants: durations in seconds, counts, a store link and a default 2D gravity
 * vector, which is a static field because a Vector2 cannot be const.
 */
using UnityEngine;

public static class Constants
{
    public const float GAME_DURATION = 60f;
    public const int PROJECTILES_NUMBER = 6 * 10;
    public const float RUSH_DURATION = 5f;
    public const int MAX_CREDITS = 100000;
    public const int REWARDED_AD_PROJECTILES = 20;
    public const string GAME_URL = "https://play.google.com/store/apps/details?id=com.minevan.smashblock";
    public static Vector2 DEFAULT_GRAVITY = new Vector2(0, -9.81f);
}
