/*
 * Keeps run-wide totals and the pause menu. The totals are static, so they outlive this object and
 * are read through the static getters. FixedUpdate adds elapsed time while measure is set and
 * stop_count is clear, and clears all three totals each step while measure is off. Escape toggles
 * the menu, which pauses by setting timeScale to 0 and frees the cursor; closing restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public static float total_time = 0;
    public static float total_fragments;
    public static float total_damege;
    public bool measure = true;
    public bool stop_count;
    float before_timescale = 1.0f;
    public GameObject exit_menu_ui;
    bool menu_opened;
    public bool enable_move = true;
    public bool enable_move_mouse;
    Camera_rotation camera_rot_sc;

    Creation_Menu_UI C_M_UI_sc;

    public bool do_not_lock = false;
    // Start is called before the first frame update
    void Start()
    {
        camera_rot_sc = Camera.main.GetComponent<Camera_rotation>();
        C_M_UI_sc = this.gameObject.GetComponent<Creation_Menu_UI>();
        if(!do_not_lock)
        {
            StartCoroutine(Set_Mouse_Move(false));
        }
        
    }

    void FixedUpdate()
    {
        if(measure)
        {
            if(!stop_count)
            {
                // FixedUpdate does not run at timeScale 0, so time stops counting while the menu
                // is open.
                total_time += Time.deltaTime;
            }
        }
        else
        {
            total_time = 0;
            total_fragments = 0;
            total_damege = 0;
        }
        
    }

    void Update()
    {
        if(!menu_opened)
        {
            // Captured only while the menu is closed, so closing restores the scale from before
            // the pause, for example 0.5, rather than 0.
            before_timescale = Time.timeScale;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) 
		{ //UIを表示する
            if(!menu_opened)
            {
                StartCoroutine(Open_Menu());
            }
            else
            {
                StartCoroutine(Close_Menu());
            }
		}
    }

    public IEnumerator Open_Menu()
    {
                exit_menu_ui.SetActive(true);
                menu_opened = true;
                 Time.timeScale = 0;
                StartCoroutine(Set_Mouse_Move(true));
                enable_move = false;
                yield return null;
    }

    public IEnumerator Close_Menu()
    {
                exit_menu_ui.SetActive(false);
                menu_opened = false;
                 Time.timeScale = before_timescale;
                // The cursor is locked again only when the Creation_Menu_UI on this object exists
                // and its own menu is closed, so that menu keeps a free cursor.
                if(C_M_UI_sc != null && C_M_UI_sc.opening_menu == false)
                {
                    StartCoroutine(Set_Mouse_Move(false));
                }
                enable_move = true;
                yield return null;
    }

    public IEnumerator Set_Mouse_Move(bool enable)
    {
        // true shows and confines the cursor and stops camera rotation; false hides and locks the
        // cursor and lets the camera move.
        if(enable)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.Confined;
            if(camera_rot_sc != null)
            {
                camera_rot_sc.can_move = false;
            }
            
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            camera_rot_sc.can_move = true;
            
        }
        yield return null;
    }

    public static float get_total_time()
    {
        return total_time;
    }

    public static float get_total_fragments()
    {
        return total_fragments;
    }

    public static float get_total_damage()
    {
        return total_damege;
    }

    public void Push_Cancel()
    {
        StartCoroutine(Close_Menu());
    }

    public void Push_Quit()
    {
        Application.Quit();
    }
}
