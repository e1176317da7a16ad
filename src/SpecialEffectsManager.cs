/*
 * Chooses which power effect a special block carries. On Awake it keeps only the configured
 * prefabs whose saved power level is above 0, with their weights, and maps every power id to its
 * icon. SpecialEffect picks a weighted random unlocked effect and may offer the infinite effect
 * once. It falls back to the first unlocked effect when the pick repeats a power already running,
 * and always during the tutorial. It returns a new instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialEffectsManager : MonoBehaviour {
    [SerializeField] List<GameObject> allSpecialEffects;
    List<GameObject> specialEffects = new List<GameObject>();
    Dictionary<string, Sprite> specialEffectIcons = new Dictionary<string, Sprite>();
    List<float> randomSpecialEffects = new List<float>();
    int bestScore;
    GameObject infiniteSpecialEffect;
    bool infiniteHasSpawned;

    public List<GameObject> AllSpecialEffects {
        get { return allSpecialEffects; }
    }

    public static SpecialEffectsManager instance = null;

    void Awake() {
        SpecialEffectsManager.instance = this;

        for (int i = 0; i < allSpecialEffects.Count; i++) {
            if (allSpecialEffects[i].GetComponent<InfiniteBallsSpecialEffect>() != null) {
                infiniteSpecialEffect = allSpecialEffects[i];
            }
            if (SavePowersHelper.PowerLevel(allSpecialEffects[i].GetComponent<SpecialEffect>().PowerId) > 0) {
                specialEffects.Add(allSpecialEffects[i]);
                randomSpecialEffects.Add(allSpecialEffects[i].GetComponent<SpecialEffect>().RandomValue);
            }
            // Dictionary.Add throws if two prefabs share a power id.
            specialEffectIcons.Add(allSpecialEffects[i].GetComponent<SpecialEffect>().PowerId, allSpecialEffects[i].GetComponent<SpecialEffect>().Icon);
        }
        bestScore = SaveHelper.BestScore();
    }

    public GameObject SpecialEffect() {
        // Needs at least one unlocked effect; the two lists stay index-aligned because both are
        // filled in the same branch.
        GameObject specialEffect = specialEffects[RandomHelper.Choose(randomSpecialEffects.ToArray())];

        // Once per manager, when the saved best score exceeds 1300 and infinite is still locked, a
        // 1 in 15 roll offers the infinite effect.
        if (!infiniteHasSpawned && bestScore > 1300 && Random.Range(0, 15) == 0 && SavePowersHelper.PowerLevel("infinite") < 1) {
            specialEffect = infiniteSpecialEffect;
            infiniteHasSpawned = true;
        }
        if (InfiniteBallsCircle.instance.TimeLeft > 0 && specialEffect.GetComponent<InfiniteBallsSpecialEffect>() != null) {
            specialEffect = specialEffects[0];
        } else if (Time.timeScale < 1 && specialEffect.GetComponent<SlowDownSpecialEffect>() != null) {
            specialEffect = specialEffects[0];
        } else if (TargetPower.instance.PowerIsEnabled && specialEffect.GetComponent<TargetSpecialEffect>() != null) {
            specialEffect = specialEffects[0];
        }
        if (GameData.isTutorial) {
            specialEffect = specialEffects[0];
        }
        // Returns a fresh instance, which the caller parents to its block.
        return Instantiate(specialEffect);
    }

    public GameObject SpecialEffectByIndex(int index) {
        return Instantiate(specialEffects[index]);
    }

    public Sprite SpecialEffectSprite(string powerId) {
        return specialEffectIcons[powerId];
    }

}
