/*
 * Spawns one of the effects prefabs at this object's position, chosen from an on-screen toolbar.
 * Start spawns entry 0, and OnGUI calls OnSwitch whenever the selection changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demo : MonoBehaviour
{

    public GameObject[] effects;
    private int selected = 0;
    private GameObject instance = null;
    private bool loopedEffect = false;

    //Initialize
    void Start()
    {
        OnSwitch();
    }

    //Create a Toolbar
    void OnGUI()
    {
        List<string> names = new List<string>();
        foreach (GameObject effect in effects)
        {
            names.Add(effect.name);
        }

        var oldSelected = selected;
        selected = GUILayout.Toolbar(selected, names.ToArray());
        if (selected != oldSelected)
        {
            OnSwitch();
        }
    }

    ///Detect whether the effect is a Looped effect or not
    void OnSwitch()
    {
        // Only instances marked looped are removed here. One carrying ParticleAutoDestruction
        // destroys itself once its particles stop, so it may overlap the next effect.
        if (loopedEffect && instance != null)
        {
            Destroy(instance);
        }
        instance = Instantiate(effects[selected], transform.position, Quaternion.identity);

        if (instance.GetComponent<ParticleAutoDestruction>())
        {
            loopedEffect = false;
        }
        else
        {
            loopedEffect = true;
        }
    }
}
