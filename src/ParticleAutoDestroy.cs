/*
 * Destroys its GameObject in the first Update where the particle system is not playing. Reset
 * fills particle from the same GameObject when it is empty.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
    public ParticleSystem particle;

    public void Update()
    {
        // isPlaying is also false before the system has started, so a system that has not been
        // played is destroyed as well.
        if(!particle.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    public void Reset()
    {
        if(particle == null)
        {
            particle = GetComponent<ParticleSystem>();
        }
    }
}
