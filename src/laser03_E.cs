/*
 * Straight enemy laser aimed at the player's position once at Start. It then moves forward at
 * move_speed while spinning about its travel axis, damages the player on contact, and is removed
 * on the player, terrain or after 10 seconds.
 */
using UnityEngine;

public class laser03_E : MonoBehaviour
{
    public float move_speed = 30;
    public float rot_speed = 50;
    public float attack = 20;
    float t;
    float life_time = 10;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        this.transform.LookAt(player.transform.position);
    }

    void FixedUpdate()
    {
        t += Time.deltaTime;
        if(t >= life_time)
        {
            Destroy(this.gameObject);
        }
        this.transform.Translate(0,0,move_speed * Time.deltaTime);
        // Rolling about z leaves the forward direction unchanged, so the spin does not bend its
        // path.
        this.transform.Rotate(0,0,rot_speed*Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.GetComponent<Player>())
        {
            Player player_script = other.transform.GetComponent<Player>();
            player_script.Hit_enemy_bullet(attack);
            Destroy(this.gameObject);
        }
        if(other.tag == "Terrain")
        {
            Destroy(gameObject);
        }
    }
}
