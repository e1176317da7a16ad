/*
 * Connects the scene's UI to Google Play Games sign-in. On the first Start after GameData asks for
 * it, the component activates the Play Games platform and starts sign-in. Sign-in, sign-out and
 * the achievement and leaderboard screens all refresh the pair of sign-in and sign-out buttons so
 * only the right one shows. Each screen-opening method signs the user in first when needed and
 * opens the screen only if that succeeds.
 */
using GooglePlayGames;
using UnityEngine;

public class GPGSConnection : MonoBehaviour
{
    public GameObject signInBtn;
    public GameObject signOutBtn;

    private void Start()
    {
        // The flag is cleared after one activation, so later Start calls skip activation and
        // sign-in until something sets it again.
        if (GameData.GPGSAutoConnect)
        {
            PlayGamesPlatform.Activate();
            Authenticate();
            GameData.GPGSAutoConnect = false;
        }
        // Runs at once with the current state, before the sign-in callback arrives, and the
        // callback refreshes the buttons again on success.
        UpdateSocialButtons();
    }

    public void Authenticate()
    {
        Social.localUser.Authenticate(success =>
        {
            Debug.Log(success);
            // On failure the buttons stay as they were, still offering sign-in.
            if (success && Social.localUser.authenticated)
                UpdateSocialButtons();
        });
    }

    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        UpdateSocialButtons();
    }

    /// <summary>
    /// Both button references must be assigned, since the method dereferences them with no check.
    /// </summary>
    private void UpdateSocialButtons()
    {
        signInBtn.SetActive(!Social.localUser.authenticated);
        signOutBtn.SetActive(Social.localUser.authenticated);
    }

    public void ShowAchievementsUI()
    {
        // When sign-in is needed, the screen only opens inside the callback after it succeeds; on
        // failure nothing is shown.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success =>
            {
                Debug.Log(success);
                if (success && Social.localUser.authenticated)
                {
                    Social.ShowAchievementsUI();
                    UpdateSocialButtons();
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboardsUI()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success =>
            {
                Debug.Log(success);
                if (success && Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                    UpdateSocialButtons();
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Opens one leaderboard chosen by ID through the Play Games platform rather than the general
    /// Social leaderboard screen.
    /// </summary>
    public void ShowLeaderboard(string leaderboardId)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success =>
            {
                Debug.Log(success);
                if (success && Social.localUser.authenticated)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
                    UpdateSocialButtons();
                }
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
        }
    }
}
