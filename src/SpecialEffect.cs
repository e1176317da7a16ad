/*
 * Base for block powers: each subclass implements Apply for the block it is on, and this class
 * exposes the power id, icon, upgrade costs and selection weight set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public abstract class SpecialEffect : MonoBehaviour
{
    [SerializeField] string powerId;
    [SerializeField] Sprite icon;
    [SerializeField] List<int> upgradeCosts;
    [SerializeField] float randomValue = 25.0f;

    public string PowerId { get { return powerId; } }
    public Sprite Icon { get { return icon; } }
    public List<int> UpgradeCosts { get { return upgradeCosts; } }
    public float RandomValue { get { return randomValue; } }

    public abstract void Apply(Block block);

    public string Condition()
    {
        // Looks up the localized string keyed by the power id plus "_condition" and upper-cases
        // it.
        string conditionKey = powerId + "_condition";
        return Lang.Str(conditionKey).ToUpper();
    }
}
