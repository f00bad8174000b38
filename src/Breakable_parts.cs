/*
 * Makes an enemy part breakable and repairable. While its Enemy_common reports dying, the part
 * disables Enemy_common, enables Enemy_collider (whose Hit_bullet charges damage to the boss) and
 * shows particle1. Repair_parts restores full hp, clears dying and swaps the two components back.
 */
using UnityEngine;

public class Breakable_parts : MonoBehaviour
{
    public bool broken;
    Enemy_common E_C_sc;
    Enemy_collider E_col_sc;
    public GameObject particle1;
    public GameObject particle2;
    // Start is called before the first frame update
    void Start()
    {
        E_C_sc = this.transform.GetComponent<Enemy_common>();
        E_col_sc = this.transform.GetComponent<Enemy_collider>();
    }

    void FixedUpdate()
    {
        if (E_C_sc.dying)
        {
            E_col_sc.enabled = true;
            // With Enemy_common disabled, dying stays true until Repair_parts clears it, so
            // particle1 stays on.
            E_C_sc.enabled = false;
            particle1.SetActive(true);
        }
        else
        {
            particle1.SetActive(false);
        }
        
    }

    public void Repair_parts()
    {
        E_C_sc.hp = E_C_sc.max_hp;
        E_C_sc.dying = false;
        E_col_sc.enabled = false;
        E_C_sc.enabled = true;
    }
}
