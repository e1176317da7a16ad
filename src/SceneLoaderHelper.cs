/*
 * Loads a scene asynchronously and broadcasts its progress. Load raises OnLoadStart and then runs
 * the loading coroutine on the given MonoBehaviour. That coroutine raises OnLoadProgress once per
 * frame until Unity reports the load as done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class SceneLoaderHelper
{
    public delegate void LoadSceneStartAction();
    public static event LoadSceneStartAction OnLoadStart;
    
    public delegate void LoadSceneAction(float progress);
    public static event LoadSceneAction OnLoadProgress;
    
    public static void Load(MonoBehaviour loader, string scene)
    {
        if (OnLoadStart != null) OnLoadStart();
        loader.StartCoroutine(LoadLevelCoroutine(scene));
    }


    private static IEnumerator LoadLevelCoroutine(string level)
    {
        var async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            // Converts Unity's 0 to 1 progress into a percentage for listeners.
            var progress = async.progress * 100;
            if (OnLoadProgress != null) OnLoadProgress(progress);
            yield return 0;
        }

        Debug.Log("Loading complete");
    }
}
