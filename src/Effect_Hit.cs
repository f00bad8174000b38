/*
 * Removes a hit effect once its particle system empties. The object is destroyed on the step the
 * count falls to zero from a positive value, so a system that never emits stays.
 */
using UnityEngine;

public class Effect_Hit : MonoBehaviour
{
    ParticleSystem particle_sc;
    int now_count;
    int before_count;
    // Start is called before the first frame update
    void Start()
    {
        particle_sc = this.transform.GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        now_count = particle_sc.particleCount;
        

        if(now_count == 0 && now_count < before_count)
        {
            Destroy(this.gameObject);
        }
        before_count = now_count;

        
    }
}
