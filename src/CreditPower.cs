/*
 * Collects the credits earned during play in a static singleton and adds the running total to
 * saved credits when SaveCredits is called.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class CreditPower : MonoBehaviour {
    public static CreditPower instance;
    int creditsEarned;

    void Awake() {
        instance = this;
    }

    public int CreditsEarned {
        get { return creditsEarned; }
    }

    public void SaveCredits() {
        SaveHelper.AddCredits(creditsEarned);
    }

    public void EarnCredits(int credits) {
        creditsEarned += credits;
    }

}
