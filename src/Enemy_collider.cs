/*
 * Forwards hits and fragment rewards from an enemy part. Damage goes straight to the hp of the
 * Boss02 on the object tagged Boss02, and fragments go to the Player. Start needs both tagged
 * objects to exist.
 */
using UnityEngine;

public class Enemy_collider : MonoBehaviour
{
    GameObject boss02;
    Boss02 boss02_sc;
    GameObject player;
    Player player_sc;
    // Start is called before the first frame update
    void Start()
    {
        boss02 = GameObject.FindGameObjectWithTag("Boss02");
        boss02_sc = boss02.GetComponent<Boss02>();

        player = GameObject.FindGameObjectWithTag("Player");
        player_sc = player.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hit_bullet(float damage)
    {
        boss02_sc.hp -= damage;
    }

    public void Emit_Fragments(float amount_input)
    {
        if(player_sc != null)
        {
            player_sc.amount_fragments += amount_input;
        }
    }
}
