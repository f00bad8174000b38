/*
 * Player controller whose main work runs in FixedUpdate. It reads movement, thrust, boost and
 * weapon-swing input, manages an energy pool with drain, regeneration and an overheat lockout, and
 * tracks hp for game over. Shift thrust and Space boost spend energy, and reaching zero energy
 * starts EmergencyCharge, which blocks energy use for wait_overheat seconds. Pressing E swings the
 * held weapon with a forward lunge, and the Attack-tagged animator state locks movement and
 * shooting until the swing times out. can_shot is read by the weapon scripts, and
 * Manager.enable_move can switch off both movement and shooting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private Rigidbody rb;
    private Camera mainCam;
    
    
    private bool thrust_now;
    public float amount_energy;
    public float amount_hp;
    /// <summary>
    /// Units per second, scaled by the input axis and deltaTime; full input at a 0.02 s step moves
    /// 0.16 units.
    /// </summary>
    private float speed = 8.0f;
    private float thrust_force = 30;
    /// <summary>
    /// Energy per second of thrust; at this rate a full pool of 5000 lasts 5 s.
    /// </summary>
    private float consumption_energy_thrust = 1000f;
    private float thrust_speed_max = 7f;
    private bool boost_now;
    public float amount_fragments;
    public Animator animator;
    private Creation_Menu_UI C_M_UI_sc;
    private float attack_counter;

    public bool gameover;
    public bool gameclear;
    public GameObject gameover_UI;
    public GameObject break_effect;
    public GameObject smoke_effect;
    public GameObject damage_effect;
    private ParticleSystem damage_particle;

    private bool enable_use_energy = true;
    private bool enable_charge = true;
    public bool is_emergency_charge;
    public float max_energy = 5000f;
    public float max_hp = 5000f;
    /// <summary>
    /// Energy regained per second; refilling from 0 to 5000 takes 5 s once charging is allowed.
    /// </summary>
    private float generation_energy = 1000f;
    private float boost_power = 60f;
    private float consumption_energy_boost = 500f;
    private float boost_time = 0.2f;
    private float wait_overheat = 5f;
    Manager manager_sc;

    private bool can_move = true;
    /// <summary>
    /// Seconds the counter must reach in an Attack state before idle is forced.
    /// </summary>
    private float exit_time = 0.5f;

    public bool can_shot = true;
    /// <summary>
    /// Updated in Update and read in FixedUpdate.
    /// </summary>
    private Fixed_step_press space_press = new Fixed_step_press(KeyCode.Space);
    private Fixed_step_press e_press = new Fixed_step_press(KeyCode.E);
    // Start is called before the first frame update
    void Start()
    {   
        //amount_energy = 5000の状態ではじめる
        amount_energy = max_energy;
        amount_hp = max_hp;
        //スタート時のカメラ取得
        mainCam = Camera.main;
        rb = GetComponent<Rigidbody>();

        C_M_UI_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Creation_Menu_UI>();

        damage_particle = damage_effect.GetComponent<ParticleSystem>();

        manager_sc = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    void FixedUpdate()
    {
        //プレイヤーが入力した値を受け取る
        float input_x = Input.GetAxis("Horizontal");
        float input_y = Input.GetAxis("Vertical");
        bool thrust_flag = Input.GetKey(KeyCode.LeftShift);
        bool boost_pressed = space_press.Read();
        bool swing_pressed = e_press.Read();


        

        float move_x = input_x * speed * Time.deltaTime;
        float move_z = input_y * speed * Time.deltaTime;


        // Once the manager disables movement, both flags are set false here and stay false until
        // it enables movement again.
        if(manager_sc.enable_move == false)
            {
                can_move = false;
                can_shot = false;
            }


        //ゲームオーバーもゲームクリアしていないかの判定
        if(gameover == false && gameclear == false)
        {
        //左シフトが入力された時
            if(thrust_flag == true)
            {
            //エネルギーが0以下になっていなければ上昇する
                if(amount_energy > 0 && enable_use_energy == true)
                {
                    enable_charge = false;
                    thrust_now = true;
                    // Force is applied and energy drained only while upward speed is at most 7, so
                    // a climb held at the speed cap costs no energy.
                    if(rb.velocity.y <= thrust_speed_max)
                    {
                        rb.AddForce(Vector3.up * thrust_force);
                        amount_energy -= consumption_energy_thrust * Time.deltaTime;
                        enable_charge = false;
                    }
                }
                //上昇するのに必要なエネルギーがなくなると落ちてしまう
                else
                {
                    thrust_now = false;
                }
            }
            //左シフトが入力されていない時は上昇をオフにする
            else
            {
                thrust_now = false;
            }


            //プレイヤーが移動できるかの判定
            if(can_move == true)
            {
                // Translate works in local space, and the LookAt below keeps the player facing
                // along the camera, so movement is relative to the camera.
                this.transform.Translate(move_x,0,move_z);
            }
            

            //カメラの方に向かせる
            if(boost_now == false)
            {
                // Facing is left alone during a boost or lunge so that the tilt set by Boost
                // remains.
                transform.LookAt(this.gameObject.transform.position + mainCam.transform.forward);
            }

            //エネルギーが0以下になっておらず、スペースキーが入力された時
            if(amount_energy > 0 && enable_use_energy == true && boost_pressed)
            {
                // A boost needs a direction input; pressing Space while standing still does
                // nothing.
                if(input_x != 0 || input_y != 0)
                {
                    if(boost_now == false)
                    {
                        StartCoroutine(Boost(new Vector3(input_x, 0, input_y).normalized));
                    }
                }
            }

            // A single 500 boost can push energy below zero; EmergencyCharge then resets it to
            // exactly 0.
            if(amount_energy <= 0)
            {
                StartCoroutine(EmergencyCharge());
            }


            //boost中と上昇している時は回復をオフにし、それ以外はオンに
            if(boost_now == false && thrust_now == false)
            {
                enable_charge = true;
            }
            else
            {
                enable_charge = false;
            }

            // The clamp runs before regeneration, so a step that overshoots is corrected on the
            // next step: 4990 plus 20 gives 5010, which then becomes 5000.
            if(amount_energy >= max_energy)
            {
                amount_energy = max_energy;
            }
            else if(enable_charge == true)
            {
                amount_energy += generation_energy * Time.deltaTime;
            }



            //武器を使用
            Use_Weapon w = C_M_UI_sc.lefthand_obj.GetComponent<Use_Weapon>();
            // Uses the Use_Weapon component of the creation menu's lefthand_obj; a sword gets the
            // swipe animation and any other weapon gets the swing animation.
            if(swing_pressed &&  C_M_UI_sc.enable_use_weapon == true)
            {
                //メインウェポンのタイプに応じて、振るタイプを変える
                if(w.selected_weapon.name == "sword")
                {
                    animator.SetTrigger("swipe_trigger");
                }
                else
                {
                    animator.SetTrigger("swing_trigger");
                }

                // The lunge is an impulse of 60 × 0.6 = 36 along the facing direction and costs a
                // flat 500 energy. It sets boost_now, so the facing is not reset during the swing.
                if(amount_energy > 0 && enable_use_energy == true)
                {
                    rb.AddForce(transform.forward * boost_power * 0.6f, ForceMode.Impulse);
                    amount_energy -= consumption_energy_boost;
                    boost_now = true;
                }
                
                // The counter starts negative by the length of the next animator state. If that
                // length is 1, idle is forced after 1.5 s in the Attack state, given an exit_time
                // of 0.5.
                if(attack_counter == 0)
                {
                    attack_counter -= animator.GetNextAnimatorStateInfo(0).length;
                }
            }

            // While in any Attack-tagged state, movement and shooting are blocked and the counter
            // advances by the physics step.
            if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                can_move = false;
                can_shot = false;
                attack_counter += Time.deltaTime;

                if(attack_counter >= exit_time)
                {
                    // Forcing idle also stops the lunge and clears boost_now, so facing follows
                    // the camera again.
                    rb.velocity = Vector3.zero;
                    animator.SetTrigger("to_idle_trigger");
                    boost_now = false;
                }
            }
            else if(manager_sc.enable_move)
            {
                can_move = true;
                can_shot = true;
                attack_counter = 0;
            }

            // After gameover is set, this block is skipped on later steps, so input is no longer
            // processed.
            if(amount_hp <= 0)
            {
                gameover = true;
                can_shot = false;
            }
        }
        //ゲームオーバーした時
        else if(gameover)
        {
            // Runs on every step after game over, keeping the game-over UI flag, the effects and
            // the animator bool set.
            gameover_UI.GetComponent<Gameover_UI>().gameover = true;
            smoke_effect.SetActive(true);
            break_effect.SetActive(true);
            animator.SetBool("is_gameover", true);
        }
        
    }

    void Update()
    {
        space_press.Update();
        e_press.Update();
    }

    //コルーチンを使って挙動を記述
    //緊急装置作動コルーチン
    private IEnumerator EmergencyCharge()
    {
        // While this coroutine runs, thrust, boost and lunges are blocked, and regeneration is off
        // until wait_overheat seconds have passed.
        is_emergency_charge = true;
        enable_use_energy = false;
        enable_charge = false;
        amount_energy = 0;

        yield return new WaitForSeconds(wait_overheat);

        is_emergency_charge = false;
        enable_charge = true;
        enable_use_energy = true;
    }

    //ブーストコルーチン
    private IEnumerator Boost(Vector3 direction)
    {
        boost_now = true;
        // The cost is taken up front and can take energy below zero.
        amount_energy -= consumption_energy_boost;

        animator.SetBool("is_boost", true);
        // The direction is applied in local space, matching the input axes to the player's facing.
        rb.AddRelativeForce(direction * boost_power, ForceMode.Impulse);

        // Tilts the body toward the dash: full forward input gives Rotate(30, 0, 0) and full right
        // input rolls by -30 degrees. The LookAt in FixedUpdate undoes the tilt once boost_now is
        // false.
        this.transform.Rotate(30f * direction.z, 0, -30f * direction.x);

        yield return new WaitForSeconds(boost_time);

        animator.SetBool("is_boost", false);
        // Velocity is zeroed at the end, so the boost is a 0.2 s dash that stops dead, including
        // any vertical speed.
        rb.velocity = Vector3.zero;
        boost_now = false;
    }
    
    /// <summary>
    /// hp is clamped at 0, but the global damage total adds the full attack value.
    /// </summary>
    public void Hit_enemy_bullet(float attack)
    {
        amount_hp -= attack;
        Manager.total_damege += attack;
        if(amount_hp <= 0)
        {
            amount_hp = 0;
        }

        damage_particle.Play();
    }
}
