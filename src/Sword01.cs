/*
 * A melee blade whose collider is enabled only while the linked Use_Weapon reports is_blade. Each
 * trigger entry with an enemy deals damage, emits fragments, adds them to the global total and
 * spawns slash and fragment effects on the struck collider.
 */
using UnityEngine;

public class Sword01 : MonoBehaviour
{
    Collider m_collider;
    public float damage;
    public float emit_fragment;
    public Use_Weapon u_w_sc;

    public GameObject slash_effect_prefab;
    public GameObject fragments_prefab;

    // Start is called before the first frame update
    void Start()
    {
        m_collider = gameObject.GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so the hitbox switches within one frame of is_blade changing.
        if (u_w_sc.is_blade)
        {
            m_collider.enabled = true;
        }else
        {
            m_collider.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // No dying check is made here, unlike the ring blade and the explosion, so dying enemies
        // still take damage and emit fragments.
        if (other.GetComponent<Enemy_common>() && other.GetComponent<Enemy_common>().enabled)
        {
            Enemy_common enemy_Common = other.GetComponent<Enemy_common>();
            enemy_Common.hp -= damage;
            enemy_Common.Emit_Fragments(emit_fragment);
            Manager.total_fragments += emit_fragment;
            // ClosestPoint places the effect on the enemy's surface nearest the sword, not at the
            // sword's own position.
            Instantiate(slash_effect_prefab, other.ClosestPoint(transform.position), transform.rotation);
            Instantiate(fragments_prefab, other.ClosestPoint(transform.position), transform.rotation);
        }
        else if (other.GetComponent<Enemy_collider>())
        {
            Enemy_collider enemy_Collider = other.GetComponent<Enemy_collider>();
            // Enemy_collider parts take the full damage here rather than half.
            enemy_Collider.Hit_bullet(damage);
            enemy_Collider.Emit_Fragments(emit_fragment);
            Manager.total_fragments += emit_fragment;
            Instantiate(slash_effect_prefab, other.ClosestPoint(transform.position), transform.rotation);
            Instantiate(fragments_prefab, other.ClosestPoint(transform.position), transform.rotation);
        }
    }
}
