/*
 * Enemy bullet that is launched once at a fixed speed and damages the player it touches. It
 * disappears on contact with the player or terrain, or after five seconds.
 */
using UnityEngine;

public class Bullet_E : MonoBehaviour
{
    public float speed = 60.0f;
    public float attack;
    float t;
    float life_time = 5.0f;
    Rigidbody rb;
    GameObject own_object;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Velocity is set only here, so changing speed after Start does not change the flight.
        rb.velocity = this.transform.forward * speed;
    }

    void FixedUpdate()
    {
        t += Time.deltaTime;
        if(t >= life_time)
        {
            Destroy(gameObject);
        }
    }

    public void Set_attack_power(float input)
    {
        attack = input;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.GetComponent<Player>())
        {
            Player player_script = other.transform.GetComponent<Player>();
            player_script.Hit_enemy_bullet(attack);
            Destroy(gameObject);
        }
        if(other.tag == "Terrain")
        {
            Destroy(gameObject);
        }
    }
    
}
