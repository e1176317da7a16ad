/// <summary>
/// Static flags that outlast scene loads, with GPGSAutoConnect starting true.
/// </summary>
public static class GameData
{
    public static bool isARestart;
    public static bool isTutorial;
    public static bool GPGSAutoConnect = true;
}
