/*
 * A homing blade. It repeatedly picks the nearest not-yet-targeted enemy from a list captured once
 * in Start, turns to face it and moves forward at a fixed speed. Each hit on an enemy part deals
 * damage, adds fragments to the global total, spawns effects, pauses the blade briefly and picks a
 * new target. The blade is destroyed after three seconds whatever it has hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ring_brade : MonoBehaviour
{
    GameObject own_object, target;
    float speed = 40;
    public GameObject hit_effect_prefab;
    public GameObject fragments_prefab;
    Rigidbody rb;

    /// <summary>
    /// Filled in Start with objects tagged Enemy and EnemyHit, so enemies spawned later are never
    /// added. Each chosen target is removed from the list, so every object is targeted at most
    /// once.
    /// </summary>
    public List<GameObject> enemies = new List<GameObject>();

    float attack = 100;

    float emit_fragments = 10;

    /// <summary>
    /// In seconds; the ring is destroyed when it reaches zero.
    /// </summary>
    float life_time = 3;

    int max_hit = 5;

    float hit_span = 0.2f;

    bool can_hit = true;
    bool can_move = true;


    // Start is called before the first frame update
    void Start()
    {
        own_object = gameObject;
        rb = own_object.transform.GetComponent<Rigidbody>();

        GameObject[] tagged_enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] tagged_enemy_parts = GameObject.FindGameObjectsWithTag("EnemyHit");
        foreach(GameObject ene in tagged_enemies)
        {
            enemies.Add(ene);
        }
        foreach(GameObject ene in tagged_enemy_parts)
        {
            enemies.Add(ene);
        }

        SetTarget();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(target != null)
        {
            // LookAt followed by Translate along local z steers the blade straight at its target
            // each step. It moves the transform directly rather than through the rigidbody's
            // velocity.
            own_object.transform.LookAt(target.transform.position);
        }else
        {
            // A destroyed or missing target triggers another search every step until one is found.
            SetTarget();
        }

        if (can_move)
        {
            // At 40 units per second and a 0.02 s step, this moves the blade 0.8 units per step.
            own_object.transform.Translate(0, 0, speed * Time.deltaTime);
        }

        // The lifetime keeps counting down while the blade is paused after a hit.
        life_time -= Time.deltaTime;

        if (life_time <= 0)
        {
            Destroy(gameObject);
        }
    }
    void SetTarget()
    {
        // Scans linearly for the closest non-null entry. Destroyed enemies compare equal to null
        // under Unity's equality and are skipped.
        float nearest_enemy_distance = Mathf.Infinity;
        GameObject tmp_enemy = null;

        foreach (GameObject enemy in enemies)
        {
            if(enemy != null)
            {
                float tmp_distance = Vector3.Distance(transform.position, enemy.transform.position);
                if (tmp_distance < nearest_enemy_distance)
                {
                    nearest_enemy_distance = tmp_distance;
                    tmp_enemy = enemy;
                }
            }
        }

        if(tmp_enemy != null)
        {
            target = tmp_enemy;
            enemies.Remove(target);
        }else
        {
            enemies.Remove(target);
            target = null;
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (can_hit)
        {
            if (other != null)
            {
                if (other.transform.GetComponent<Enemy_common>() != null && other.transform.GetComponent<Enemy_common>().enabled)
                {
                    Enemy_common script_Enemy_Common;
                    script_Enemy_Common = other.transform.GetComponent<Enemy_common>();

                    // Enemies that are already dying take no damage and yield no fragments.
                    if (script_Enemy_Common.dying == false)
                    {
                        script_Enemy_Common.hp -= attack;
                        script_Enemy_Common.Emit_Fragments(emit_fragments);
                        Manager.total_fragments += emit_fragments;
                        Instantiate(hit_effect_prefab, transform.position, transform.rotation);
                        Instantiate(fragments_prefab, transform.position, transform.rotation);

                        StartCoroutine(wait());

                        SetTarget();
                    }
                }
                else if (other.transform.GetComponent<Enemy_collider>() != null)
                {
                    Enemy_collider Ene_colli;
                    Ene_colli = other.transform.GetComponent<Enemy_collider>();
                    // Parts with Enemy_collider take half the attack, 50, through Hit_bullet.
                    Ene_colli.Hit_bullet(attack / 2);
                    Ene_colli.Emit_Fragments(emit_fragments);
                    Manager.total_fragments += emit_fragments;
                    Instantiate(hit_effect_prefab, transform.position, transform.rotation);
                    Instantiate(fragments_prefab, transform.position, transform.rotation);

                    StartCoroutine(wait());

                    SetTarget();
                }

                // This backward impulse is applied on every trigger contact while hits are
                // allowed, whether or not an enemy was struck.
                rb.AddForce(-own_object.transform.forward * 1, ForceMode.Impulse);

            }
            else
            {
                SetTarget();
            }
        }
    }

    IEnumerator wait()
    {
        // For hit_span seconds the blade neither hits nor moves. WaitForSeconds counts scaled
        // time, so at the menu's 0.1 time scale the 0.2 s pause lasts about 2 real seconds.
        can_hit = false;
        can_move = false;

        yield return new WaitForSeconds(hit_span);

        can_hit = true;
        can_move = true;
    }
}
