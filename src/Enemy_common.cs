/*
 * Holds an enemy's health and death flag and keeps it in the camera's lock-on list. Start records
 * the starting hp as max_hp and registers the object when enable_lockon is set. FixedUpdate marks
 * it dying and unregisters it once hp reaches zero, and other scripts poll dying to react.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_common : MonoBehaviour
{
    public float hp = 100.0f;
    private Camera_aim aim_script;
    public float max_hp;
    public bool dying;
    public bool enable_lockon = true;
    GameObject player_obj;
    Player player_sc;
    // Start is called before the first frame update
    void Start()
    {
        max_hp = hp;
        aim_script = Camera.main.GetComponent<Camera_aim>();
        if(enable_lockon)
        {
            aim_script.enemy_list.Add(this.gameObject);
        }
        player_obj = GameObject.FindGameObjectWithTag("Player");
        player_sc = player_obj.GetComponent<Player>();
        
    }

    void FixedUpdate()
    {
        if(hp <= 0)
        {
            if(enable_lockon)
            {
                aim_script.enemy_list.Remove(this.gameObject);
            }
            dying = true;
        }
    }

    public void Emit_Fragments(float amount_input)
    {
        if(player_sc != null)
        {
            player_sc.amount_fragments += amount_input;
        }
    }

    public void Remove_On_List()
    {
        aim_script.enemy_list.Remove(this.gameObject);
    }

    public void Add_On_list()
    {
        // List.Add keeps duplicates, so calling this while already listed adds a second entry.
        aim_script.enemy_list.Add(this.gameObject);
    }
}
