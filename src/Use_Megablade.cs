/*
 * Positions and fires the Megablade skill. Each physics step it places itself on the ground below
 * the player, two units ahead of the player's facing. When Deviation_shot has a target it aims at
 * the predicted position; otherwise it faces the player's forward direction tilted upward. On key
 * 3, once the 5 s cooldown has passed and the player has at least 1000 fragments, it spawns a
 * megablade scaled by the player's height above ground. shot_time reports the remaining cooldown
 * as a gauge running from 1 to 0.
 */
using UnityEngine;

public class Use_Megablade : MonoBehaviour
{
    public GameObject megablade_prefab;
    Deviation_shot D_S_sc;
    GameObject player;
    Player player_sc;
    Manager manager_sc;
    Vector3 scale_per_height = new Vector3(0.5f, 0.5f, 0.5f);
    Vector3 position_offset = new Vector3(0, -1, 0);
    float shot_span = 5f;
    /// <summary>
    /// Starts at shot_span so the first use needs no wait.
    /// </summary>
    float t = 5f;
    public bool can_shot = true;
    public float shot_time;
    Fixed_step_press key3_press = new Fixed_step_press(KeyCode.Alpha3);

    // Start is called before the first frame update
    void Start()
    {
        D_S_sc = transform.GetComponent<Deviation_shot>();
        player = GameObject.FindGameObjectWithTag("Player");
        player_sc = player.transform.GetComponent<Player>();
        manager_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    void Update()
    {
        key3_press.Update();
    }

    void FixedUpdate()
    {
        t += Time.deltaTime;
        bool key3_pressed = key3_press.Read();

        if(t >= shot_span && player_sc.can_shot == true)
        {
            can_shot = true;
        }
        else
        {
            can_shot = false;
            // For example, 2 s after firing, shot_time is 1 - 2/5 = 0.6. shot_time is not updated
            // while the skill is ready.
            shot_time = 1 - (t / shot_span);
        }

        

        //プレイヤーからの垂直方向にrayを当てる
        RaycastHit hit;
        // If the ray hits nothing, the position keeps its previous value.
        if(Physics.Raycast(player.transform.position, -Vector3.up, out hit, Mathf.Infinity))
        {
            //floorに当たったときの場所から、プレイヤーの前方を自分の場所に設定
            this.transform.position = hit.point + player.transform.forward * 2f;
        }


        if(D_S_sc.target_object)
        {
            transform.LookAt(D_S_sc.after_position);
        }
        else
        {
            //noneだったら、プレイヤーと同じ旋回角度にする
            this.transform.LookAt(this.transform.position + player.transform.forward + Vector3.up);
        }

        
        //出す条件を記述(キー3、クールタイム、総燃料が1000以上、moveがtrue)
        if(key3_pressed && can_shot == true && player_sc.amount_fragments >= 1000 && manager_sc.enable_move == true)
        {
            GameObject m = Instantiate(megablade_prefab, this.transform.position, this.transform.rotation);
            // The scale grows with the player's height above the ground hit: a player 4 units up
            // gives a blade scale of 2 on each axis.
            m.transform.localScale = scale_per_height * (player.transform.position.y - hit.point.y);
            player_sc.amount_fragments -= 1000;
            t = 0;
        }
        
    }
}
