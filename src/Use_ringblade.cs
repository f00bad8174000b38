/*
 * Throws ring blades on key 2, alternating between two offset spawn points. t counts down the 0.8
 * s throw interval, and while it is not below zero, shot_time reports the remaining fraction. Once
 * t drops below zero, a throw is allowed if the player can shoot and has more than 100 fragments;
 * each throw costs 100 fragments.
 */
using UnityEngine;

public class Use_ringblade : MonoBehaviour
{
    private GameObject player;
    private Player player_sc;
    private int next_offset;
    public GameObject[] offsets;
    public GameObject ringblade_prefab;
    private float t;
    private float throw_span = 0.8f;
    public float shot_time;

    public bool can_shot = true;
    private Fixed_step_press key2_press = new Fixed_step_press(KeyCode.Alpha2);
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        player_sc = player.transform.GetComponent<Player>();
    }

    void Update()
    {
        key2_press.Update();
    }

    void FixedUpdate()
    {
        // t starts at 0 and goes negative on the first step, so the first throw is available at
        // once.
        t -= Time.deltaTime;
        bool key2_pressed = key2_press.Read();
        
        if(t < 0)
        {
            can_shot = true;

        
            // The check is strict: a player with exactly 100 fragments cannot throw.
            if(key2_pressed && player_sc.can_shot == true && player_sc.amount_fragments > 100)
            {
                // offsets must hold at least two entries; next_offset switches between index 0
                // and 1.
                if(next_offset == 0)
                {
                    Instantiate(ringblade_prefab, offsets[0].transform.position, offsets[0].transform.rotation);
                    player_sc.amount_fragments -= 100f;
                    next_offset = 1;
                    t = throw_span;
                }
                else
                {
                    Instantiate(ringblade_prefab, offsets[1].transform.position, offsets[1].transform.rotation);
                    player_sc.amount_fragments -= 100f;
                    next_offset = 0;
                    t = throw_span;
                }
            }
        }
        else
        {
            can_shot = false;
            // For example, 0.2 s after a throw, t is 0.6 and shot_time is 0.75. The value is not
            // reset when the throw becomes ready, so it keeps its last small value.
            shot_time = t / throw_span;
        }
        
    }
}
