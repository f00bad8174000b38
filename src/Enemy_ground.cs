/*
 * Drives a ground turret enemy. Start sets stats from level, randomizes the firing interval and
 * points Deviation_shot at the player from the muzzle. Each physics step it first levels itself
 * from its roll before arming. Then, while the player is within attack_range, it aims the muzzle
 * at the lead point, turns toward the player and fires single shots on a timer. When Enemy_common
 * reports dying, it pays fragments and destroys itself.
 */
using UnityEngine;

public class Enemy_ground : MonoBehaviour
{
    public int level = 1;
    public float speed = 1;
    private float attack;
    float move_range = 5;
    float shot_interval = 5;
    float attack_range;
    public GameObject bullet_prefab;
    GameObject player_object;
    Vector3 goal_position;
    float fragments_emit = 100;
    float interval_time;

    Deviation_shot deviation_shot_script;
    public GameObject barrel;
    public GameObject muzzle;

    Enemy_common EC;
    Rigidbody rb;
    Animator animator;
    bool can_shot;
    float rotation_speed = 40;
    // Start is called before the first frame update
    void Start()
    {
        Set_status(level);
        Random_position_setting();
        player_object = GameObject.FindGameObjectWithTag("Player");
        deviation_shot_script = this.transform.GetComponent<Deviation_shot>();
        // The first interval is 7 to 13 seconds; later ones, set in Shot, are 8 to 12.
        shot_interval = Random.Range(-3f,3f) + 10;
        deviation_shot_script.Set_parameter(muzzle, player_object, bullet_prefab.GetComponent<Bullet_E>().speed);
        EC = this.gameObject.GetComponent<Enemy_common>();
        rb = this.transform.GetComponent<Rigidbody>();
        animator = this.transform.GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        // The timer runs even out of range, so a turret that has waited long enough fires on the
        // first step the player comes in range.
        interval_time += Time.deltaTime;

        if(Vector3.Distance(this.transform.position,player_object.transform.position) < attack_range && can_shot)
        {
            muzzle.transform.LookAt(deviation_shot_script.after_position);
            if(interval_time >= shot_interval)
            {
                Shot();
                interval_time = 0;
            }

            Quaternion start_rotation = this.transform.rotation;
            // y is the turret's own height, not a difference.
            Quaternion target_rotaton = Quaternion.LookRotation(new Vector3(
                                        player_object.transform.position.x - this.transform.position.x,
                                        this.transform.position.y,
                                        player_object.transform.position.z - this.transform.position.z));
            // Turns at most 40 degrees per second.
            Quaternion rotation_quaternion = Quaternion.RotateTowards(start_rotation, target_rotaton, rotation_speed * Time.deltaTime);

            this.transform.rotation = rotation_quaternion;
        }
        
        if(EC.dying)
        {
            EC.Emit_Fragments(fragments_emit);
            Destroy(gameObject);
            
        }

        // Tumbling faster than 2 radians per second on x or y raises angular drag by 0.2 per
        // second, and a fast spin about z alone is stopped.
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
                    // Window of under 1 degree; eulerAngles.z is 0 to 360, so it is read as -180 to
                    // 180 for the tests below.
                    float roll = this.transform.eulerAngles.z > 180 ? this.transform.eulerAngles.z - 360 : this.transform.eulerAngles.z;
                    // can_shot is set only once roll settles within 1 degree of level, so until
                    // then the turret never aims or fires. Any larger roll is corrected at 20
                    // degrees per second toward zero.
                    if(roll < 1 )
                    {
                        if(roll > -1)
                        {
                            animator.SetTrigger("open_trigger");
                            can_shot = true;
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

    void Shot()
    {
        GameObject instance = Instantiate(bullet_prefab, muzzle.transform.position, muzzle.transform.rotation);
        // Damage comes from Set_status and is copied into each bullet.
        instance.GetComponent<Bullet_E>().Set_attack_power(attack);
        shot_interval = Random.Range(-2f,2f) + 10;
    }
    /// <summary>
    /// Picks a goal up to move_range (5) away on x and z around the current position, at height 0.
    /// </summary>
    void Random_position_setting()
    {
        goal_position = new Vector3(
            Random.Range(this.transform.position.x + move_range, this.transform.position.x - move_range),
            0,
            Random.Range(this.transform.position.z + move_range, this.transform.position.z - move_range)
        );
    }

    /// <summary>
    /// Only levels 1 to 3 set values. Any other level leaves attack and attack_range at 0, so the
    /// player is never in range and the turret never fires, while speed keeps its inspector value.
    /// </summary>
    void Set_status(int level) //敵の強さを設定
    {
        switch(level)
        {
            case 1:
            speed = 3;
            attack = 10;
            attack_range = 50;
            break;
            case 2:
            speed = 4;
            attack = 20;
            attack_range = 70;
            break;
            case 3:
            speed = 5;
            attack = 30;
            attack_range = 100;
            break;
        }
    }

    /// <summary>
    /// Projects a position onto the ground plane, keeping x and z as a 2D point.
    /// </summary>
    Vector2 commanding_view_position(Vector3 position)
    {
        return new Vector2(position.x, position.z);
    }
    
}
