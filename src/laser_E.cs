/*
 * Homing enemy laser. Each physics step it faces the player found at Start and pushes itself
 * forward with a force, so its speed builds over time. It damages that player on contact and is
 * removed on the player, terrain or after 6 seconds.
 */
using UnityEngine;

public class laser_E : MonoBehaviour
{
    public float speed = 10;
    float t;
    float lifetime = 6;
    public float attack = 20;
    public GameObject target;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        rb = this.gameObject.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rb.AddForce(this.transform.forward * speed);
        this.transform.LookAt(target.transform.position);
        t += Time.deltaTime;
        if(t >= lifetime)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.GetComponent<Player>())
        {
            Player player_script = target.transform.GetComponent<Player>();
            player_script.Hit_enemy_bullet(attack);
            Destroy(this.gameObject);
        }
        if(other.tag == "Terrain")
        {
            Destroy(gameObject);
        }
    }
}
