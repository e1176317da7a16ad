/*
 * Maps the Escape key to a back action for whichever screen's canvas group is at exactly full
 * alpha: it closes collection or options through animator triggers, quits from home, and pauses
 * during a game.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonManager : MonoBehaviour {
    [SerializeField] Animator canvasAnimator;
    [SerializeField] Animator cityAnimator;
    [SerializeField] CanvasGroup home;
    [SerializeField] CanvasGroup collection;
    [SerializeField] CanvasGroup options;
    [SerializeField] CanvasGroup game;

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // The checks run in this order, so if two groups are at full alpha at once only the
            // first match acts.
            if (collection.alpha == 1) {
                canvasAnimator.SetTrigger("Collection");
                cityAnimator.SetTrigger("Collection");
            } else if (options.alpha == 1) {
                canvasAnimator.SetTrigger("Options");
            } else if (home.alpha == 1) {
                Application.Quit();
            } else if (game.alpha == 1) {
                PauseButton.instance.PauseClicked();
            }
        }
	}
}
