/*
 * Removes setup objects when the game starts. While enabled, it listens for
 * GameController.OnGameStart. On that event it destroys one list of objects after 1 second in
 * every mode, and a second list after 0.1 seconds only outside the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStartDestroyer : MonoBehaviour
{
    [SerializeField] private List<GameObject> objectsToDestroy;
    [SerializeField] private List<GameObject> objectsToDestroyForRealGame;


    private void OnEnable()
    {
        GameController.OnGameStart += OnGameStart;
    }

    private void OnDisable()
    {
        // Unsubscribing stops the static event from calling this component after it is disabled or
        // destroyed.
        GameController.OnGameStart -= OnGameStart;
    }

    private void OnGameStart()
    {
        for (var i = 0; i < objectsToDestroy.Count; i++)
            Destroy(objectsToDestroy[i], 1);
        
        if (!GameData.isTutorial)
        {
            for (var i = 0; i < objectsToDestroyForRealGame.Count; i++)
                Destroy(objectsToDestroyForRealGame[i], 0.1f);
        }
    }
}
