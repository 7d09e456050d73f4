/*
 * Destroys its GameObject on the first frame in which every ParticleSystem on it or its children
 * has stopped. If none are found, it is destroyed on the first Update.
 */
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{

    private ParticleSystem[] particleSystems;

    void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        bool allStopped = true;
        foreach (var ps in particleSystems)
        {
            if (!ps.isStopped)
            {
                allStopped = false;
            }
        }

        if (allStopped)
        {
            Destroy(gameObject);
        }
    }
}
