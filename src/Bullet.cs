/*
 * A projectile launched once along its forward direction at a set speed that removes itself after
 * a lifetime and reacts to trigger contacts. On contact with an enemy it deals damage, adds
 * fragments to the enemy and to the global total, and spawns hit and fragment effects.
 * Enemy_common targets lose hp directly unless they are dying, while Enemy_collider targets
 * receive the damage through Hit_bullet. Unless Through is set, the first hit or a Terrain contact
 * destroys the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float t;
    private Rigidbody rb;
    public float speed = 100f;
    /// <summary>
    /// Lifetime in seconds, counted by t in FixedUpdate; at a 0.02 s physics step, 5 s is 250
    /// steps.
    /// </summary>
    private float life_time = 5.0f;
    public float attack = 50f;
    public float emit_fragments = 10f;
    public GameObject hit_effect_prefab;
    public GameObject fragments_prefab;

    public bool Through;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Velocity is assigned only here, so changing speed after Start does not affect a bullet
        // already in flight.
        rb.velocity = transform.forward * speed;

    }

    void FixedUpdate()
    {
        
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the lifetime is
        // counted in physics time.
        t += Time.deltaTime;

        if(t >= life_time)
        {
            Destroy(this.gameObject);
        }

    }

    private void OnTriggerEnter(Collider other) {

        

        // The component must exist and be enabled; a disabled Enemy_common falls through to the
        // Enemy_collider check instead.
        if(other.transform.GetComponent<Enemy_common>() && other.transform.GetComponent<Enemy_common>().enabled)
        {
            Enemy_common other_script = other.transform.GetComponent<Enemy_common>();
            // A dying enemy is skipped entirely: it takes no damage, gives no fragments, and this
            // branch does not destroy the bullet.
            if(other_script.dying == false)
            {
                other_script.hp -= attack;
                other_script.Emit_Fragments(emit_fragments);
                Manager.total_fragments += emit_fragments;
                Instantiate(hit_effect_prefab, this.transform.position, this.transform.rotation);
                Instantiate(fragments_prefab, this.transform.position, this.transform.rotation);
                if(Through == false)
                {
                    Destroy(this.gameObject);
                }
                
            }
            
        }
        else if(other.transform.GetComponent<Enemy_collider>())
        {
            Enemy_collider other_script = other.transform.GetComponent<Enemy_collider>();
            other_script.Hit_bullet(attack);
            other_script.Emit_Fragments(emit_fragments);
            Manager.total_fragments += emit_fragments;
            Instantiate(hit_effect_prefab, this.transform.position, this.transform.rotation);
            Instantiate(fragments_prefab, this.transform.position, this.transform.rotation);
            if(Through == false)
            {
                Destroy(this.gameObject);
            }
            
        }

        // This check runs after the enemy handling, and a Through bullet also passes through
        // terrain.
        if(other.tag == "Terrain" && Through == false)
        {
            Destroy(this.gameObject);
        }
    }

    
}
