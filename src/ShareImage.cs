/*
 * Captures the current screen as a PNG in the app's persistent data folder and hands it to an
 * Android send intent, along with a localized score message and the game link. A tap calls
 * takeScreenShotAndShare, which starts the capture coroutine; that coroutine then starts the share
 * coroutine with the saved file path. While the component is enabled, SaveHelper's best-score
 * event sets a flag that picks which message is shared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ShareImage : MonoBehaviour
{
    /// <summary>
    /// Once set it stays true for the life of this component, because nothing here clears it.
    /// </summary>
    private bool newBestScore;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
    /// component while it is disabled.
    /// </summary>
    private void OnEnable()
    {
        SaveHelper.OnBestScoreChange += OnBestScoreChange;
    }

    // Events unsubscription
    private void OnDisable()
    {
        SaveHelper.OnBestScoreChange -= OnBestScoreChange;
    }

    private void OnBestScoreChange()
    {
        newBestScore = true;
    }

    public void takeScreenShotAndShare()
    {
        StartCoroutine(takeScreenshotAndSave());
    }

    IEnumerator takeScreenshotAndSave()
    {
        string path = string.Empty;

        // Waiting for end of frame lets the frame finish rendering before ReadPixels copies it
        // from the screen.
        yield return new WaitForEndOfFrame();
        Texture2D ss = new Texture2D(Screen.width, Screen.height);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();
        byte[]_Bytes = ss.EncodeToPNG();
        // Only the PNG bytes are needed after encoding, so the texture is freed here.
        Destroy(ss);
        Directory.CreateDirectory(Application.persistentDataPath + "/ScreenShot");
        // The file name is fixed, so each share overwrites the previous screenshot.
        path = Application.persistentDataPath + "/ScreenShot/screenShot.png";
        File.WriteAllBytes(path, _Bytes);

        StartCoroutine(shareScreenshot(path));
    }

    IEnumerator shareScreenshot(string destination)
    {
        string ShareSubject = string.Empty;
        string shareLink = "\n" + Constants.GAME_URL;
        string textToShare = string.Empty;
        // A new best passes only the best score to the text; otherwise the current score and then
        // the best score are passed, in that order.
        if(newBestScore)
        {
            textToShare = Lang.Str("share_new_top", new List<string> { SaveHelper.BestScore().ToString() });
        }
        else
{
            textToShare = Lang.Str("share_score", new List<string>
            {
                GameController.instance.Score.ToString(),
                SaveHelper.BestScore().ToString()
            });
        }
        
        // In the editor the file is still saved, but no share intent is sent.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textToShare + shareLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), ShareSubject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // Starting the intent from the Unity player's current activity opens the system share
            // flow.
            currentActivity.Call("startActivity", intentObject);
        }
        yield return null;
    }
}
