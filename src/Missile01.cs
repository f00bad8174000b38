/*
 * A homing missile that first climbs by vertex units above its spawn height, then turns toward
 * target_obj each physics step. Without a target it flies straight and expires after life_time
 * seconds, counted only while in that state. On trigger contact it damages Enemy_common or
 * Enemy_collider targets, adds fragments to the global total and spawns effects. It is destroyed
 * by any enabled Enemy_common and by Terrain, but keeps flying after hitting an Enemy_collider.
 */
using UnityEngine;

public class Missile01 : MonoBehaviour
{
    public GameObject target_obj;
    private Rigidbody rb;
    private float speed = 40f;
    private float y_offset;
    private float vertex = 50f;
    private bool rising_now = true;
    public GameObject hit_effect_prefab;
    public GameObject fragments_prefab;

    private float t;
    private float attack = 70f;
    public float emit_fragments = 10f;
    private float life_time = 3.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = transform.GetComponent<Rigidbody>();
        y_offset = transform.position.y;

        // A pitch of -90 degrees points forward along world up, so forward times speed makes the
        // missile climb.
        transform.rotation = Quaternion.Euler(-90, 0, 0);
    }

    void FixedUpdate()
    {
        // For example, a missile spawned at y = 2 climbs until y reaches 52.
        if(this.transform.position.y < y_offset + vertex &&  rising_now == true)
        {
            rb.velocity = this.transform.forward * speed;
        }
        else
        {
            // rising_now never becomes true again, so the climb happens only once.
            rising_now = false;
        }

        if(rising_now == false)
        {
            if(target_obj != null)
            {
                // LookAt re-aims the missile every step, so the velocity turns at once toward a
                // moving target.
                transform.LookAt(target_obj.transform.position);
                rb.velocity = this.transform.forward * speed;
            }
            else
            {
                rb.velocity = this.transform.forward * speed;
                // t advances only when there is no target; if the target disappears mid-flight,
                // the 3 s count starts from that moment.
                t += Time.deltaTime;

                if(t >= life_time)
                {
                    Destroy(this.gameObject);
                }
            }
        }
        
        
    }

    private void OnTriggerEnter(Collider other) {
        if(other.transform.GetComponent<Enemy_common>() && other.transform.GetComponent<Enemy_common>().enabled)
        {
            Enemy_common other_script = other.transform.GetComponent<Enemy_common>();
            if(other_script.dying == false)
            {
                other_script.hp -= attack;
                other_script.Emit_Fragments(emit_fragments);
                Manager.total_fragments += emit_fragments;
                Instantiate(hit_effect_prefab, this.transform.position, this.transform.rotation);
                Instantiate(fragments_prefab, this.transform.position, this.transform.rotation);
            }
            // Touching any enabled Enemy_common, even a dying one, destroys the missile.
            Destroy(this.gameObject);
        }
        else
        {

            if(other.tag == "Terrain")
            {
                Destroy(this.gameObject);
            }

            if(other.transform.GetComponent<Enemy_collider>())
            {
                Enemy_collider other_script = other.transform.GetComponent<Enemy_collider>();
                other_script.Hit_bullet(attack);
                other_script.Emit_Fragments(emit_fragments);
                Manager.total_fragments += emit_fragments;
                Instantiate(hit_effect_prefab, this.transform.position, this.transform.rotation);
                Instantiate(fragments_prefab, this.transform.position, this.transform.rotation);
            }
        }
    }
}
