/*
 * Enemy missile that flies forward at a fixed speed and steers toward the player only between
 * duration and locktime seconds after launch. It explodes with hit_particle on the player or
 * terrain, at lifetime, or when shot down through its Enemy_common.
 */
using UnityEngine;

public class Missile_E : MonoBehaviour
{
    public float speed = 10;
    public float duration = 10;
    public float rotation_speed = 30;
    public float attack = 40;
    float t;
    float locktime = 15;
    float lifetime = 20;
    GameObject player;
    Enemy_common E_C_sc;
    public GameObject hit_particle;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        E_C_sc = this.transform.GetComponent<Enemy_common>();
    }

    void FixedUpdate()
    {
       // With the defaults it homes from 10 to 15 s, turning at most rotation_speed degrees per
       // second, then flies straight until 20 s.
       if(t >= duration && t <= locktime)
       {
            Quaternion start_rotation = this.transform.rotation;
            Quaternion target_rotaton = Quaternion.LookRotation(player.transform.position - this.transform.position);
            Quaternion rotation_quaternion = Quaternion.RotateTowards(start_rotation, target_rotaton, rotation_speed * Time.deltaTime);

            this.transform.rotation = rotation_quaternion;
       }
       
       if(t >= lifetime)
       {
            E_C_sc.Remove_On_List();
            Instantiate(hit_particle, this.transform.position, this.transform.rotation);
           Destroy(this.gameObject);
       }

       this.transform.Translate(0,0,speed * Time.deltaTime);

        t += Time.deltaTime;

        // There is no list removal here, because Enemy_common already removes a lock-on object
        // once its hp falls to zero.
        if(E_C_sc.dying)
        {
            Instantiate(hit_particle, this.transform.position, this.transform.rotation);
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.GetComponent<Player>())
        {
            Player player_script = other.transform.GetComponent<Player>();
            player_script.Hit_enemy_bullet(attack);
            // Leaves the camera's lock-on list before destruction so the list holds no destroyed
            // object.
            E_C_sc.Remove_On_List();
            Instantiate(hit_particle, this.transform.position, this.transform.rotation);
            Destroy(this.gameObject);
        }
        if(other.tag == "Terrain")
        {
            E_C_sc.Remove_On_List();
            Instantiate(hit_particle, this.transform.position, this.transform.rotation);
            Destroy(gameObject);
        }
    }
}
