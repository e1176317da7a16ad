/*
 * Builds one UI panel for each special effect that SpecialEffectsManager lists. Awake exposes the
 * instance, and Start builds the panels. Reinit can be called again to rebuild them, and it
 * indexes the panels by power ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowersCollection : MonoBehaviour
{
    public static PowersCollection instance = null;

    [SerializeField] private GameObject powerPanelPrefab;
    [SerializeField] private Transform powerPanelParent;

    Dictionary<string, PowerPanel> powerPanels = new Dictionary<string, PowerPanel>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Reinit();
    }
    
    public void Reinit()
    {
        // Destroy takes effect at the end of the frame, so the old panels are still children while
        // the new ones are added.
        foreach (Transform element in powerPanelParent)
        {
            Destroy(element.gameObject);
        }
        
        var allSpecialEffects = SpecialEffectsManager.instance.AllSpecialEffects;
        for (int i = 0; i < allSpecialEffects.Count; i++)
        {
            var powerPanel = Instantiate(powerPanelPrefab);
            var panel = powerPanel.GetComponent<PowerPanel>();
            var se = allSpecialEffects[i].GetComponent<SpecialEffect>();
            panel.SetPower(se);
            // SetParent keeps the world scale, so the local scale is reset to 1 on the next line
            // to match the parent.
            powerPanel.transform.SetParent(powerPanelParent);
            powerPanel.transform.localScale = new Vector3(1, 1, 1);
            // A PowerId already in the dictionary keeps its existing entry; its new panel is still
            // shown but not indexed.
            if (!powerPanels.ContainsKey(se.PowerId))
            {
                powerPanels.Add(se.PowerId, panel);
            }
        }
    }
}
