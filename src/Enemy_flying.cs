/*
 * Drives a flying enemy that falls under gravity until it sits upright, then opens, hovers and
 * attacks. Each physics step it aims both muzzles at the Deviation_shot lead point, turns toward
 * the player when in range, adjusts altitude and corrects its roll. Once awake it fires
 * alternating ten-shot bursts through Shot, and it pays fragments and is destroyed when
 * Enemy_common reports dying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_flying : MonoBehaviour
{
    public float move_speed;
    public float rot_speed;
    public GameObject r_muzzle;
    public GameObject L_muzzle;
    public GameObject bullet_prefab;
    public float attack;
    public float fragments_emit;
    public float attack_range;
    GameObject player_obj;
    Deviation_shot D_S_sc;
    Enemy_common E_C_sc;
    Rigidbody rb;
    Animator animator;
    bool can_shot = true;
    bool awaken;
    // Start is called before the first frame update
    void Start()
    {
        player_obj = GameObject.FindGameObjectWithTag("Player");
        D_S_sc = this.transform.GetComponent<Deviation_shot>();
        E_C_sc = this.transform.GetComponent<Enemy_common>();
        rb = this.transform.GetComponent<Rigidbody>();
        animator = this.transform.GetComponent<Animator>();
        // The right muzzle is the origin for the lead distance, and bullet speed comes from the
        // prefab so the lead matches the real projectile.
        D_S_sc.Set_parameter(r_muzzle, player_obj, bullet_prefab.GetComponent<Bullet_E>().speed);
        rb.useGravity = true;
    }

    void FixedUpdate()
    {

        if(Vector3.Distance(this.transform.position,player_obj.transform.position) < attack_range)
        {
            r_muzzle.transform.LookAt(D_S_sc.after_position);
            L_muzzle.transform.LookAt(D_S_sc.after_position);

            // Shot clears can_shot before its first yield, so only one burst runs at a time.
            if(awaken && can_shot)
            {
                StartCoroutine(Shot());
            }

            Quaternion start_rotation = this.transform.rotation;
            // Faces the player, pitching by the height difference.
            Quaternion target_rotaton = Quaternion.LookRotation(new Vector3(
                                        player_obj.transform.position.x - this.transform.position.x,
                                        player_obj.transform.position.y - this.transform.position.y,
                                        player_obj.transform.position.z - this.transform.position.z));
            Quaternion rotation_quaternion = Quaternion.RotateTowards(start_rotation, target_rotaton, rot_speed * Time.deltaTime);

            this.transform.rotation = rotation_quaternion;
        }
        else
        {

        }

        if(E_C_sc.dying)
        {
            E_C_sc.Emit_Fragments(fragments_emit);
            Destroy(gameObject);
        }

        // Below a height of 5 it always climbs. Above it, when awake, it holds while the player is
        // within 4 up or down and descends when the player is 4 or more below; for example, enemy
        // at 20 and player at 10 gives -10, so it descends. Otherwise it climbs along its own up
        // axis.
        if(this.transform.position.y > 5)
        {
            if(player_obj.transform.position.y - this.transform.position.y < 4 && awaken)
            {
                if(player_obj.transform.position.y - this.transform.position.y > -4)
                {

                }
                else
                {
                    this.transform.Translate(Vector3.up * -move_speed * Time.deltaTime); 
                }
            }
            else
            {
                this.transform.Translate(Vector3.up * move_speed * Time.deltaTime); 
            }
            
        }
        else
        {
            this.transform.Translate(Vector3.up * move_speed * Time.deltaTime);
        }

        // Angular velocity is in radians per second. While spinning faster than 2 on x or y,
        // angular drag grows by 0.2 per second until the tumble slows, and a fast spin about z
        // alone is stopped outright.
        if(Mathf.Abs(rb.angularVelocity.x) < 2)
        {
            if(Mathf.Abs(rb.angularVelocity.y) < 2)
            {
                if(Mathf.Abs(rb.angularVelocity.z) > 2)
                {
                    rb.angularVelocity *= 0;
                }
                else
                {
                    // eulerAngles.z is 0 to 360, so it is read as -180 to 180 for the tests below.
                    float roll = this.transform.eulerAngles.z > 180 ? this.transform.eulerAngles.z - 360 : this.transform.eulerAngles.z;
                    // Within 30 degrees of level it counts as landed: it opens, drops gravity,
                    // wakes and snaps roll to zero, and this repeats on every step it stays level.
                    // Otherwise it rolls back toward level at 20 degrees per second.
                    if(roll < 30 )
                    {
                        if(roll > -30)
                        {
                            animator.SetTrigger("open_trigger");
                            rb.useGravity = false;
                            awaken = true;
                            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 0);
                            rb.angularVelocity *= 0;
                        }
                        else
                        {
                            this.transform.Rotate(0,0,20 * Time.deltaTime);
                        }
                        
                    }
                    else
                    {
                        this.transform.Rotate(0,0,-20 * Time.deltaTime);
                    }
                }
            }
            else
            {
                rb.angularDrag += 0.2f * Time.deltaTime;
            }
        }
        else
        {
            rb.angularDrag += 0.2f * Time.deltaTime;
        }


        
    }

    IEnumerator Shot()
    {
        can_shot = false;
        // Ten shots alternate muzzles, even indices from the right and odd from the left, 0.2 s
        // apart, so a burst spans about two seconds.
        for(int i = 0; i < 10; i++)
        {
            if(i % 2 == 0)
            {
                GameObject instance = Instantiate(bullet_prefab, r_muzzle.transform.position, r_muzzle.transform.rotation);
                instance.GetComponent<Bullet_E>().Set_attack_power(attack);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                GameObject instance = Instantiate(bullet_prefab, L_muzzle.transform.position, L_muzzle.transform.rotation);
                instance.GetComponent<Bullet_E>().Set_attack_power(attack);
                yield return new WaitForSeconds(0.2f);
            }
        }
        // Cooldown of about 10 seconds, varied by up to 2 either way, before another burst may
        // start.
        yield return new WaitForSeconds(Random.Range(2f, -2f) + 10);
        can_shot = true;
    }
}
