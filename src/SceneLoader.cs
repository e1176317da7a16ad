/*
 * Forwards a scene name, with this component, to SceneLoaderHelper.Load.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
		SceneLoaderHelper.Load(this, sceneName);
    }
}
