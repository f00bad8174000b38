/*
 * Pressing Q toggles a creation menu. Opening it slows time to a tenth, shows the menu object,
 * freezes camera rotation and clears enable_use_weapon, which Weapon_Status polls to block
 * weapons. Closing restores all of these. The toggle is ignored after the player has lost or won,
 * and while the manager disallows movement.
 */
using UnityEngine;

public class Creation_Menu_UI : MonoBehaviour
{
    public GameObject creation_menu_UI_obj;
    public GameObject lefthand_obj, righthand_obj, leftshoulder_obj, rightshoulder_obj;
    Camera_rotation camera_rotation_sc;
    Use_Weapon righthand_sc;
    public bool enable_use_weapon = true;
    public bool opening_menu = false;
    /// <summary>
    /// The fixed time step is captured in Start, before any slowdown, so that closing the menu can
    /// restore it exactly.
    /// </summary>
    float fix_defalt;
    Player player_sc;
    Manager manager_sc;

    // Start is called before the first frame update
    void Start()
    {
        camera_rotation_sc = Camera.main.GetComponent<Camera_rotation>();
        righthand_sc = righthand_obj.GetComponent<Use_Weapon>();
        fix_defalt = Time.fixedDeltaTime;
        player_sc = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        manager_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && !player_sc.gameover && !player_sc.gameclear && manager_sc.enable_move)
        {
            if(opening_menu == true)
            {
                opening_menu = false;
                enable_use_weapon = true;
                Time.timeScale = 1.0f;
                Time.fixedDeltaTime = fix_defalt;
                creation_menu_UI_obj.SetActive(false);
                camera_rotation_sc.can_move = true;
                StartCoroutine(manager_sc.Set_Mouse_Move(false));
            }else
            {
                opening_menu = true;
                enable_use_weapon = false;
                Time.timeScale = 0.1f;
                // The fixed step is scaled by the same 0.1 as timeScale. This keeps the number of
                // physics steps per real second unchanged while time is slowed.
                Time.fixedDeltaTime = fix_defalt * 0.1f;
                creation_menu_UI_obj.SetActive(true);
                camera_rotation_sc.can_move = false;
                StartCoroutine(manager_sc.Set_Mouse_Move(true));
            }
        }
    }
}
