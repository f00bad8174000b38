/*
 * Sets its velocity once in Start along its forward axis. It explodes on the first trigger contact
 * with terrain or an enemy part, spawning the explosion prefab and removing itself. If it never
 * explodes, it is removed after 20 seconds of game time.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public float speed;
    Rigidbody rb;
    public GameObject explosion_prefab;
    float t;

    // Start is called before the first frame update
    void Start()
    {
        rb = transform.GetComponent<Rigidbody>();
        rb.velocity = transform.forward * speed;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        t += Time.deltaTime;
        if(t > 20)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Trigger contacts with anything else are ignored, and the grenade keeps flying.
        if(other.transform.tag == "Terrain" || other.transform.GetComponent<Enemy_common>() || other.transform.GetComponent<Enemy_collider>())
        {
            Instantiate(explosion_prefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

}
