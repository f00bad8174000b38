/*
 * A short-lived blast whose trigger collider is active only for the first 0.1 seconds; the object
 * is removed after one second. An enabled Enemy_common that is not dying takes the full attack,
 * and an Enemy_collider part takes half. Both emit fragments, add them to the global total and
 * spawn hit effects at the blast centre.
 */
using UnityEngine;

public class explosion : MonoBehaviour
{
    float t;
    float life_time = 1f;
    public float attack = 100f;
    public GameObject hit_effect_prefab;
    public GameObject fragments_prefab;
    public float emit_fragments = 20;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        t += Time.deltaTime;

        // With a 0.02 s fixed step, the collider is live for about five steps. After that it is
        // disabled again on every step until the object is removed.
        if (t > 0.1f)
        {
            transform.GetComponent<Collider>().enabled = false;
            if (t > life_time)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// A collider that stays inside the blast triggers only one entry, so it is hit only once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.GetComponent<Enemy_common>() && other.transform.GetComponent<Enemy_common>().enabled)
        {
            Enemy_common enemy_Common = other.transform.GetComponent<Enemy_common>();
            if (enemy_Common.dying == false)
            {
                enemy_Common.hp -= attack;
                enemy_Common.Emit_Fragments(emit_fragments);
                Manager.total_fragments += emit_fragments;
                Instantiate(hit_effect_prefab, transform.position, transform.rotation);
                Instantiate(fragments_prefab, transform.position, transform.rotation);
            }
        }
        else if (other.transform.GetComponent<Enemy_collider>())
        {
            Enemy_collider enemy_Collider = other.transform.GetComponent<Enemy_collider>();
            enemy_Collider.Hit_bullet(attack / 2);
            enemy_Collider.Emit_Fragments(emit_fragments);
            Manager.total_fragments += emit_fragments;
            Instantiate(hit_effect_prefab, transform.position, transform.rotation);
            Instantiate(fragments_prefab, transform.position, transform.rotation);
        }
    }

}
