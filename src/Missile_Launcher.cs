/*
 * Drives the lock-on missile attack. Holding key 1 puts Camera_aim into multi mode, in which it
 * collects lock-on targets. Releasing the key starts Multishot, which fires one missile per locked
 * target at 0.05 s intervals while fragments exceed the cost, and drives shot_time as a gauge. Key
 * presses are updated every frame in Update and read once per physics step in FixedUpdate. Right
 * click cancels multi mode and clears the targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Missile_Launcher : MonoBehaviour
{
    private Player player_sc;
    private GameObject target_obj;
    private Camera_aim camera_aim_script;
    public GameObject missile_prefab;
    public float cost = 200f;
    private float t;
    private Vector3 offset;
    public float shot_time;
    private float n;
    private float shot_span = 0.05f;
    public bool can_shot = true;
    private int number_of_bullets = 8;
    /// <summary>
    /// Updated in Update and read in FixedUpdate.
    /// </summary>
    private Fixed_step_press key1_press = new Fixed_step_press(KeyCode.Alpha1);
    private Fixed_step_press right_click_press = new Fixed_step_press(KeyCode.Mouse1);

    // Start is called before the first frame update
    void Start()
    {
        player_sc = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        camera_aim_script = Camera.main.GetComponent<Camera_aim>();
    }

    void Update()
    {
        key1_press.Update();
        right_click_press.Update();
    }

    void FixedUpdate()
    {
        target_obj = camera_aim_script.target_object;
        bool key1_pressed = key1_press.Read();
        bool right_click = right_click_press.Read();

        // Multishot sets can_shot false, so the lock-on list is cleared on every step while it
        // runs. This does not affect the salvo, because Multishot copies the targets first.
        if(can_shot == true && player_sc.can_shot == true)
        {
            // GetKeyUp read in FixedUpdate can miss a release that falls between physics steps;
            // the check below releases multi mode anyway once the key is no longer held.
            if(key1_pressed)
            {
                camera_aim_script.multi_mode = true;
            }

            // Both release paths set multi_mode false before starting Multishot, so a single
            // release starts only one salvo.
            if(Input.GetKeyUp(KeyCode.Alpha1))
            {
                camera_aim_script.multi_mode = false;
                StartCoroutine(Multishot());
            }
        }
        else
        {
            camera_aim_script.ResetList();
        }
        

        //multi_modeの取消判定
        if(camera_aim_script.multi_mode == true)
        {
            if(!Input.GetKey(KeyCode.Alpha1))
            {
                camera_aim_script.multi_mode = false;
                StartCoroutine(Multishot());
            }
        }

        // Right click is handled after the release check, so it only cancels a lock-on that has
        // not yet been fired.
        if(right_click)
        {
            camera_aim_script.multi_mode = false;
            camera_aim_script.ResetList();
        }
        


        
    
    }

    //コルーチンShot()は11月14日をもって使用を取りやめています
    private IEnumerator Shot()
    {
        can_shot = false;
        player_sc.amount_fragments -= cost;
        number_of_bullets = 8;
        while(number_of_bullets > 0)
        {
            GameObject m = Instantiate(missile_prefab, transform.position, this.transform.rotation);
            m.GetComponent<Missile01>().target_obj = target_obj;
            yield return new WaitForSeconds(shot_span);
            number_of_bullets--;
        }

        can_shot = true;
    }

    private IEnumerator Multishot()
    {
        can_shot = false;

        List<GameObject> targets = new List<GameObject>();

        foreach(GameObject target in camera_aim_script.lockon_objects)
        {
            targets.Add(target);
        }

        // Kept as a float so the share per shot is fractional: 4 targets give 0.25 per shot, and
        // the gauge goes 1, 0.75, 0.5, 0.25. With no targets, the loop body never runs and
        // shot_time ends at 0.
        float number_of_targets = targets.Count;
        float gauge_per_shot = 1 / number_of_targets;
        shot_time = 1f;

        foreach(GameObject target in targets)
        {
            // The comparison is strict: with fragments exactly equal to the cost, that target is
            // skipped. Skipped targets add no delay.
            if(player_sc.amount_fragments > cost)
            {
                GameObject missile = Instantiate(missile_prefab, transform.position, this.transform.rotation);
                player_sc.amount_fragments -= cost;
                missile.GetComponent<Missile01>().target_obj = target;

                shot_time -= gauge_per_shot;
                yield return new WaitForSeconds(shot_span);
            }
        }

        // The list is cleared only after every queued missile has been launched.
        camera_aim_script.ResetList();

        shot_time = 0f;
        can_shot = true;
    }

    private IEnumerator wait_a_minuit()
    {
        yield return new WaitForSeconds(0.1f);
    }
}
