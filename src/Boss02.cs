/*
 * Drives a boss that cruises in curves around its starting point, rolls its tail segments and runs
 * attack coroutines one at a time. Each physics step the boss turns at rot_speed and moves
 * forward, and rot_speed is re-rolled whenever it crosses the edge of a rectangular arena around
 * the start, with sharper turns outside. Attacks are gated by choose_attack: FixedUpdate clears it
 * when it launches a coroutine, and that coroutine sets it again after its cooldown. Dropping
 * below half HP starts repair_parts, which sets repaired for good, speeding movement and switching
 * several attacks to other prefabs; only after that can zero HP start the death sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss02 : MonoBehaviour
{
    /// <summary>
    /// private Parameters
    /// </summary>
    Vector3 start_position;
    float t;
    float before_angle;
    bool change_sign;
    float missile_t;
    GameObject player;

    
    /// <summary>
    /// public prefabs
    /// </summary>
    public GameObject laser_prefab;
    public GameObject laser_prefab_R;
    public GameObject missile_prefab;
    public GameObject laser02_prefab;
    public GameObject laser03_prefab;
    public GameObject laser03_prefab_R;
    public GameObject tank_prefab;
    public GameObject drone_prefab;
    /// <summary>
    /// public parameters
    /// </summary>
    public float speed = 10.0f;
    public float rot_speed = 10.0f;
    public float max_position_x = 50.0f;
    public float max_position_z = 50.0f;
    public float max_rot_inside = 15.0f;
    public float max_rot_out = 45.0f;
    float change_goal_time = 5.0f;
    float laser_interval = 0.4f;
    float laser_t = 0.8f; ///Timer for laser shooting
    float attack_interval = 1.2f;
    float wait_time_missile = 3.0f;
    public float hp = 20000f;
    /// <summary>
    /// Set to the starting hp in Start; repair heals back to it and Boss_HP_UI divides by it.
    /// </summary>
    public float max_hp;
    /// <summary>
    /// repaired stays true once the repair begins; repairing is true only while it runs and blocks
    /// new attacks.
    /// </summary>
    bool repaired;
    bool repairing;
    /// <summary>
    /// public GameObjects
    /// </summary>
    public List<GameObject> tails = new List<GameObject>();
    public List<GameObject> pods = new List<GameObject>();
    public List<GameObject> hatches = new List<GameObject>();
    public GameObject parent_obj;
    public GameObject muzzle;
    /// <summary>
    /// public bool values
    /// </summary>
    public bool can_move = true;
    bool choose_attack = true;
    ///Rotates inside of his battlefield
    public bool is_out;
    bool before_judge;
    public GameObject barrier;
    public Material start_material;
    public Material m_material;
    public Material new_material;
    public Material dead_material;

    /// <summary>
    /// Seconds that must pass since the last six-round salvo, or since Start, before another can be
    /// chosen.
    /// </summary>
    float missile_interval = 120f;

    public GameObject main_camera;
    public GameObject dead_camera;
    public GameObject dead_effect1;
    public GameObject dead_effect2;
    public bool is_dead;
    // Start is called before the first frame update
    void Start()
    {
        // CopyPropertiesFromMaterial changes m_material in place, so the look changes on every
        // renderer using that material; repair and death swap it the same way.
        m_material.CopyPropertiesFromMaterial(start_material);
        start_position = this.transform.position;
        // GetRandomRotation also resets t, before_angle and change_sign; the next line then
        // records the rolled rate as before_angle.
        rot_speed = GetRandomRotation(is_out);
        before_angle = rot_speed;
        player = GameObject.FindGameObjectWithTag("Player");
        max_hp = hp;

    }

    void FixedUpdate()
    {
        // The arena is centred on the start. With start x = 10 and a limit of 50, the boss is out
        // when x > 60 or x < -40.
        if(Mathf.Abs(transform.position.x - start_position.x) > max_position_x || Mathf.Abs(transform.position.z - start_position.z) > max_position_z)
        {
            is_out = true;
        }
        else
        {
            is_out = false;
        }

        // Re-rolls the turn rate only on the step where the boss crosses the arena edge, comparing
        // with the previous step's result kept in before_judge.
        if(is_out != before_judge)
        {
            rot_speed = GetRandomRotation(is_out);
        }
        Rotate_Tails();
        if(can_move)
        {
            if(repaired)
            {
                // After repair both turn and forward speed are 1.4 times higher, e.g. speed 10
                // becomes 14 units per second.
                transform.Rotate(0f, rot_speed * Time.deltaTime * 1.4f, 0f);
                transform.Translate(0f, 0f, speed * Time.deltaTime * 1.4f);
            }
            else
            {
                transform.Rotate(0f, rot_speed * Time.deltaTime, 0f);
                transform.Translate(0f, 0f, speed * Time.deltaTime);
            }
        }
        before_judge = is_out;
        // choose_attack is cleared here and set again only when the chosen coroutine finishes. No
        // attack is chosen while the repair runs.
        if(choose_attack && !repairing)
        {
            choose_attack = false;
            // Above 0.2 with no "Enemy"-tagged objects left, turrets drop; any other roll above
            // 0.1 runs lasers, e.g. 0.15, or 0.5 with two enemies present. A roll of 0.1 or less
            // fires missiles: six rounds if repaired and missile_t has passed missile_interval,
            // otherwise one.
            float rand = Random.Range(0.0f,1.0f);
            if(rand > 0.1f)
            {
                if(rand > 0.2f && number_of_Enemy() < 1)
                {
                    StartCoroutine(drop_turrets());
                }
                else
                {
                    StartCoroutine(Randamize_laser());
                }
            }
            else if(repaired && missile_t > missile_interval)
            {
                StartCoroutine(Shot_missile(6));
            }
            else
            {
                StartCoroutine(Shot_missile(1));
            }
        }
        laser_t += Time.deltaTime;
        missile_t += Time.deltaTime;

        
        // StartCoroutine runs repair_parts up to its first yield at once, so repaired is already
        // true on return and the repair starts only once; with max_hp 20000 it starts below 10000.
        if(!repaired)
        {
            if(hp < max_hp/2)
            {
                StartCoroutine(repair_parts());
            }
        }
        else if(hp <= 0 && !is_dead)
        {
            // This branch is reached only once repaired is set; is_dead is set before the
            // coroutine starts so later steps at zero hp do not start the death sequence again.
            is_dead = true;
            StartCoroutine(dead());
        }   
    }

    /// <summary>
    /// Returns a new yaw rate in degrees per second that is never positive, so the boss keeps
    /// turning the same way: between -max_rot_inside and 0 inside the arena, between -max_rot_out
    /// and -max_rot_inside outside, so -15..0 and -45..-15 with the defaults. change_sign is set
    /// when the new rate is greater than the current rot_speed, e.g. going from -30 to -5.
    /// </summary>
    float GetRandomRotation(bool is_out)
    {
        t = 0.0f;
        before_angle = rot_speed;
        
        if(is_out) ///when outside
        {
            float angle = Random.Range(-max_rot_out,-max_rot_inside);
            if(before_angle < angle) 
            {
                change_sign = true;
            }
            else
            {
                change_sign = false;
            }
            return angle;
        }
        else ///when inside
        { 
            
            float angle = Random.Range(-max_rot_inside,0f);
            if(before_angle < angle) 
            {
                change_sign = true;
            }
            else
            {
                change_sign = false;
            }
            return angle;
        }
    }

    void Rotate_Tails()
    {
        // eulerAngles.z is reported between 0 and 360, so the parent keeps rolling at half
        // rot_speed only while that reading is below 10.
        if(Mathf.Abs(parent_obj.transform.eulerAngles.z) < 10)
        {
            parent_obj.transform.Rotate(0,0,rot_speed * Time.deltaTime * 0.5f);
        }
        foreach(GameObject tail in tails)
        {
            float roll = tail.transform.localEulerAngles.z;
            // With change_sign set only tails with a positive roll reading move, using roll minus
            // rot_speed; otherwise every tail uses roll plus rot_speed. The step is 3 percent per
            // second of that amount, and a roll reading above 20 applies the opposite amount right
            // after, so the tail stays put that step.
            if(change_sign)
            {
                if(roll > 0)
                {
                    tail.transform.Rotate(0,0,-(roll-rot_speed) * Time.deltaTime * 0.03f);
                    if(Mathf.Abs(roll) > 20)
                    {
                        tail.transform.Rotate(0,0,(roll-rot_speed) * Time.deltaTime * 0.03f);
                    }
                }
            }
            else
            {
                tail.transform.Rotate(0,0,-(roll+rot_speed) * Time.deltaTime * 0.03f);
                if(Mathf.Abs(roll) > 20)
                {
                    tail.transform.Rotate(0,0,(roll+rot_speed) * Time.deltaTime * 0.03f);
                }
            }
            
        }
    }
    
    /// <summary>
    /// Fires from every second tail (count starts at 1, so the second, fourth and so on) whose
    /// Enemy_common in its children still has hp, all in the same frame, then waits one frame;
    /// after repair the _R prefab is used.
    /// </summary>
    IEnumerator Shot_laser()
    {
        float count = 1.0f;
        foreach(GameObject tail in tails)
        {
            if(count % 2.0f == 0)
            {
                Enemy_common E_C_sc = tail.transform.GetComponentInChildren<Enemy_common>();
                if(E_C_sc.hp > 0)
                {
                    laser_t = 0f;
                    if(repaired)
                    {
                        Instantiate(laser_prefab_R, tail.transform.position, tail.transform.rotation);
                    }
                    else
                    {
                        Instantiate(laser_prefab, tail.transform.position, tail.transform.rotation);
                    }
                }
            }
            count ++;
        }
        yield return null;
    }

    /// <summary>
    /// With n of 1, makes two passes over the pods, one missile per live pod and 0.2 s after each;
    /// otherwise n passes with four missiles per live pod, 0.2 s apart. With 3 live pods, n = 1
    /// gives 6 missiles over 1.2 s and n = 6 gives 72. Only the multi-round branch resets
    /// missile_t, and 4.2 s pass before the next attack can be chosen.
    /// </summary>
    IEnumerator Shot_missile(int n)
    {
        choose_attack = false;
        if(n == 1)
        {
            for(int i = 0; i < 2; i++)
            {
                foreach(GameObject pod in pods)
                {
                    Enemy_common E_C_sc = pod.transform.GetComponent<Enemy_common>();
                    if(E_C_sc.hp > 0)
                    {
                        Instantiate(missile_prefab, pod.transform.position, pod.transform.rotation);
                        yield return new WaitForSeconds(0.2f);
                    }
                    
                    
                }
            }
        }
        else
        {
            for(int i = 0; i < n; i++)
            {
                foreach(GameObject pod in pods)
                {
                    Enemy_common E_C_sc = pod.transform.GetComponent<Enemy_common>();
                    if(E_C_sc.hp > 0)
                    {
                        Instantiate(missile_prefab, pod.transform.position, pod.transform.rotation);
                        yield return new WaitForSeconds(0.2f);
                        Instantiate(missile_prefab, pod.transform.position, pod.transform.rotation);
                        yield return new WaitForSeconds(0.2f);
                        Instantiate(missile_prefab, pod.transform.position, pod.transform.rotation);
                        yield return new WaitForSeconds(0.2f);
                        Instantiate(missile_prefab, pod.transform.position, pod.transform.rotation);
                    }
                    
                }
            }
            missile_t = 0f;
        }
        yield return new WaitForSeconds(4.2f);
        choose_attack = true;
        
    }

    /// <summary>
    /// Fires from the first child of every second tail whose Enemy_common hp is above zero, 0.2 s
    /// apart. It leaves choose_attack alone; Randamize_laser waits for it to finish.
    /// </summary>
    public IEnumerator laser_02()
    {
        float count = 1;
        foreach(GameObject tail in tails)
        {
            if(count % 2.0f == 0)
            {
                Transform laser_pos = tail.transform.GetChild(0);
                Enemy_common E_C_sc = laser_pos.GetComponent<Enemy_common>();
                if(E_C_sc.hp > 0)
                {
                    if(repaired)
                    {
                        Instantiate(laser_prefab_R, laser_pos.position, laser_pos.rotation);
                        yield return new WaitForSeconds(0.2f);
                    }
                    else
                    {
                        Instantiate(laser_prefab, laser_pos.position, laser_pos.rotation);
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }
            count++;
        }
    }
    
    /// <summary>
    /// Same pattern as laser_02 with the laser03 prefabs and 0.3 s between shots.
    /// </summary>
    public IEnumerator laser03()
    {
        float count = 1.0f;
        foreach(GameObject tail in tails)
        {
            if(count % 2 == 0)
            {
                Transform laser_pos = tail.transform.GetChild(0);
                Enemy_common E_C_sc = laser_pos.GetComponent<Enemy_common>();
                if(E_C_sc.hp > 0)
                {
                    if(repaired)
                    {
                        Instantiate(laser03_prefab_R, laser_pos.position, laser_pos.rotation);
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        Instantiate(laser03_prefab, laser_pos.position, laser_pos.rotation);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            count ++;
        }
    }

    /// <summary>
    /// One pass: each hatch with hp above zero spawns a tank or a drone with equal odds, since the
    /// integer Random.Range excludes its upper bound 2. The cooldown before the next attack is 1.8
    /// + 2.1 = 3.9 s.
    /// </summary>
    IEnumerator drop_turrets()
    {
        choose_attack = false;
        for(int n = 0;n < 1; n++)
        {
            foreach(GameObject hatch in hatches)
            {
                Enemy_common E_C_sc = hatch.transform.GetComponent<Enemy_common>();
                if(E_C_sc.hp > 0)
                {
                    int rand = Random.Range(0,2);
                    if(rand == 0)
                    {
                        Instantiate(tank_prefab, hatch.transform.position, hatch.transform.rotation);
                    }
                    if(rand == 1)
                    {
                         Instantiate(drone_prefab, hatch.transform.position, hatch.transform.rotation);
                     }                   
                }
            }
            yield return new WaitForSeconds(1.8f);
        }
        yield return new WaitForSeconds(2.1f);
        choose_attack = true;
    }

    IEnumerator Waiting(float time)
    {
        choose_attack = true;
        yield return new WaitForSeconds(time);
        choose_attack = false;
    }

    /// <summary>
    /// Runs one to three volleys (Range(1,4) yields 1, 2 or 3), each one of three laser patterns
    /// with equal odds; yielding on StartCoroutine waits for each volley to finish before the next,
    /// then a 2.1 s cooldown follows.
    /// </summary>
    IEnumerator Randamize_laser()
    {
        choose_attack = false;
        int times = Random.Range(1,4);
        for(int i = 0; i < times; i++)
        {

            int rand = Random.Range(0,3);
            if(rand == 0)
            {
                yield return StartCoroutine(Shot_laser());
            }
            if(rand == 1)
            {
                yield return StartCoroutine(laser_02());
            }
            if(rand == 2)
            {
                yield return StartCoroutine(laser03());
            }
        }
        yield return new WaitForSeconds(2.1f);
        choose_attack = true;
    }

    /// <summary>
    /// Sets repaired and repairing, shows the barrier and swaps m_material, then calls Repair_parts
    /// with particle2 on for each Breakable_parts on a tail's first child, a pod or a hatch. It
    /// then heals a tenth of the missing hp per second, about ten seconds in all, and repeats
    /// Repair_parts with particle2 off before lifting the barrier and freeing attack choice.
    /// </summary>
    IEnumerator repair_parts()
    {
        repaired = true;
        repairing = true;
        barrier.SetActive(true);

        choose_attack = false;
        Debug.Log("repairing");
        m_material.CopyPropertiesFromMaterial(new_material);
        foreach(GameObject tail in tails)
        {
            Transform parts = tail.transform.GetChild(0);
            if(parts.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = parts.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(true);
            }
        }
        foreach(GameObject pod in pods)
        {
            if(pod.transform.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = pod.transform.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(true);
            }
        }
        foreach(GameObject hatch in hatches)
        {
            if(hatch.transform.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = hatch.transform.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(true);
            }
        }
        
        
        float now_hp = this.hp;
        // The counter n, not hp, decides when healing ends, so the amount added is the gap at the
        // start whatever else changes hp meanwhile; e.g. hp 9000 of 20000 heals 1100 per second
        // until n reaches 20000.
        for(float n = hp ; n < max_hp;n += ((max_hp - now_hp)/10)*Time.deltaTime)
        {
            this.hp += ((max_hp - now_hp)/10)*Time.deltaTime;
            yield return null;
        }
        foreach(GameObject tail in tails)
        {
            Transform parts = tail.transform.GetChild(0);
            if(parts.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = parts.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(false);
            }
        }
        foreach(GameObject pod in pods)
        {
            if(pod.transform.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = pod.transform.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(false);
            }
        }
        foreach(GameObject hatch in hatches)
        {
            if(hatch.transform.GetComponent<Breakable_parts>())
            {
                Breakable_parts B_p_sc = hatch.transform.GetComponent<Breakable_parts>();
                B_p_sc.Repair_parts();
                B_p_sc.particle2.SetActive(false);
            }
        }
        barrier.SetActive(false);
        repairing = false;
        choose_attack = true;
        
        
    }
    /// <summary>
    /// Counts active objects tagged "Enemy"; turrets drop only when this is zero.
    /// </summary>
    int number_of_Enemy()
    {
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        return enemys.Length;
    }

    /// <summary>
    /// Sets stop_count on the Manager-tagged object, switches to dead_camera, swaps in the dead
    /// material and shows the first effect. Five seconds later the second effect and the whiteout
    /// start, and one second after that go_to_result is called.
    /// </summary>
    IEnumerator dead()
    {
        stage_clear s_c_sc  = GameObject.FindGameObjectWithTag("Manager").GetComponent<stage_clear>();
        GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>().stop_count = true;
        main_camera.SetActive(false);
        dead_camera.SetActive(true);
        m_material.CopyPropertiesFromMaterial(dead_material);
        dead_effect1.SetActive(true);
        yield return new WaitForSeconds(5f);
        dead_effect2.SetActive(true);
        s_c_sc.whiteout = true;
        yield return new WaitForSeconds(1f);
        s_c_sc.go_to_result();
    }


}
