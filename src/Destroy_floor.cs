/*
 * One stage in a chain of enemy waves. Enemies on a floor that does not start active are hidden at
 * Start. Each physics step the floor counts its enemies that are gone; once all are gone on an
 * active floor, it activates next_floor's enemies and destroys itself.
 */
using UnityEngine;

public class Destroy_floor : MonoBehaviour
{
    public GameObject[] enemies;
    int enemy_count;
    public GameObject next_floor;
    public bool start_up;

    
    // Start is called before the first frame update
    void Start()
    {
        // Fixed at Start; a destroyed Unity object compares equal to null, so an entry that
        // becomes null counts toward this total.
        enemy_count = enemies.Length;
        if(start_up == false)
        {
            foreach(GameObject g in enemies)
            {
                g.SetActive(false);
            }
        }

    }

    void FixedUpdate()
    {
        int destroyable_enemy_count = 0;

        foreach(GameObject g in enemies)
        {
            if(g == null)
            {
                destroyable_enemy_count += 1;
            }
        }

        // With an empty enemies array, 0 equals 0, so an active floor advances on its first
        // physics step.
        if(destroyable_enemy_count == enemy_count)
        {
            //次の床を起動する
            if(start_up)
            {
                if(next_floor != null)
                {
                    next_floor.GetComponent<Destroy_floor>().start_up_enemies();
                }
                
                Destroy(this.gameObject);
            }
            
            
        }
    }

    /// <summary>
    /// Called by the previous floor. It also sets start_up, which lets this floor hand over to its
    /// own next_floor later.
    /// </summary>
    public void start_up_enemies()
    {
        start_up = true;
        foreach(GameObject g in enemies)
        {
            g.SetActive(true);
        }
    }
}
