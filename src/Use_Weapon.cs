/*
 * Holds the set of weapon objects and tracks which one is active. Each frame it writes whether
 * shooting is allowed into the selected weapon's Weapon_Status; this requires both the player's
 * can_shot and Manager.enable_move to be true. Change_Weapon deactivates the current weapon and
 * activates the one at the given index.
 */
using UnityEngine;

public class Use_Weapon : MonoBehaviour
{
    public GameObject[] all_weapons;
    public GameObject selected_weapon;
    public bool can_use_weapon = true;
    public bool is_blade;
    Player player_sc;
    Manager manager_sc;
    public bool can_shot = true;

    // Start is called before the first frame update
    void Start()
    {
        player_sc = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        // The starting weapon is marked as created, so the dropdown treats it as already built.
        selected_weapon.GetComponent<Weapon_Status>().created = true;
        manager_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(selected_weapon)
        {
            Weapon_Status w = selected_weapon.GetComponent<Weapon_Status>();
            if(player_sc.can_shot == true && manager_sc.enable_move == true)
            {
                w.can_shot = true;
            }

            else
            {
                w.can_shot = false;
            }
        }
        
    }

    /// <summary>
    /// The index comes from the dropdown and must be within all_weapons. Choosing the index that is
    /// already selected deactivates that weapon and then reactivates it.
    /// </summary>
    public void Change_Weapon(int dropdown_return)
    {
        Debug.Log("ChangeWeapon");
        selected_weapon.SetActive(false);
        selected_weapon = all_weapons[dropdown_return];
        all_weapons[dropdown_return].SetActive(true);
    }


}
