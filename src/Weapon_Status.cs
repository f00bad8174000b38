/*
 * Each frame, turns the creation menu's enable_use_weapon and the manager's enable_move into the
 * can_use_weapon and can_shot flags that Gun01 checks before firing.
 */
using UnityEngine;

public class Weapon_Status : MonoBehaviour
{
    Creation_Menu_UI C_M_UI_sc;
    public bool created;
    public float m_bullet_speed;
    Manager manager_sc;
    public bool can_use_weapon = true, can_shot = true;

    

    // Start is called before the first frame update
    void Start()
    {
        C_M_UI_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Creation_Menu_UI>();
        manager_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        // With the menu closed but movement disabled, the weapon stays usable and only shooting is
        // blocked. With the menu open, both are blocked.
        if (C_M_UI_sc.enable_use_weapon == true)
        {
            if(manager_sc.enable_move == true)
            {
                can_use_weapon = true;
            }else
            {
                can_use_weapon = true;
                can_shot = false;
            }
        }else
        {
            can_use_weapon = false;
            can_shot = false;
        }
    }
}
