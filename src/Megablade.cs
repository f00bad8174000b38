/*
 * A blade that moves upward each physics step until its bottom child reaches the height this
 * object had at Start, then becomes inert for good. While it is rising, its trigger deals a fixed
 * 500 damage to enemies it touches, adds fragments, and spawns effects at the closest point on the
 * hit collider. At Start, its own Enemy_common hp and the scale of both particle objects are set
 * from the root object's scale.
 */
using UnityEngine;

public class Megablade : MonoBehaviour
{
    private Vector3 start_position;

    private float attack = 500f;
    //スピード
    private float speed = 1000f;
    
    //バトルブレード用
    public GameObject bottom;

    private bool is_object;
    public GameObject hit_effect_prefab;
    public GameObject fragments_prefab;
    private float emit_fargments = 30f;
    private Enemy_common E_C_sc;

    private GameObject parent;

    public GameObject particle1;
    public GameObject particle2;
    // Start is called before the first frame update
    void Start()
    {
        //ここでstart_positionの高さを保存
        start_position = this.transform.position;
        E_C_sc = transform.GetComponent<Enemy_common>();
        parent = this.transform.root.gameObject;
        // hp scales with the root's x scale; a root scale of 2 gives 200 hp.
        E_C_sc.hp = 100f * parent.transform.localScale.x;

        particle1.transform.localScale = parent.transform.localScale;
        particle2.transform.localScale = parent.transform.localScale;
    }

    void FixedUpdate()
    {
        if(start_position.y > bottom.transform.position.y)
        {
            // When one full-speed step would carry bottom past the start height, the blade slows
            // to 100 units per second; at a 0.02 s step, full speed moves 20 units and the slow
            // speed moves 2. Translate moves along the object's local up axis.
            if(bottom.transform.position.y + speed * Time.deltaTime > start_position.y)
            {
                this.transform.Translate(0, 100f * Time.deltaTime, 0);
            }
            else
            {
                this.transform.Translate(0, speed * Time.deltaTime, 0);
            }
            
        }
        else
        {
            // is_object is never reset, so once the rise ends the blade stops dealing damage
            // permanently.
            is_object = true;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // There is no per-target cooldown; each new trigger entry during the rise deals damage
        // again.
        if(is_object == false)
        {
            if(other.transform.GetComponent<Enemy_common>() && other.transform.GetComponent<Enemy_common>().enabled)
            {
                Enemy_common other_script = other.transform.GetComponent<Enemy_common>();
                if(other_script.dying == false)
                {
                    other_script.hp -= attack;
                    other_script.Emit_Fragments(emit_fargments);
                    Manager.total_fragments += emit_fargments;
                    // ClosestPoint places the effects on the target's surface rather than at the
                    // blade's centre.
                    Instantiate(hit_effect_prefab, other.ClosestPoint(this.transform.position), this.transform.rotation);
                    Instantiate(fragments_prefab, other.ClosestPoint(this.transform.position), this.transform.rotation);
                }
                
            }
            else if(other.transform.GetComponent<Enemy_collider>())
            {
                Enemy_collider other_script = other.transform.GetComponent<Enemy_collider>();
                other_script.Hit_bullet(attack);
                other_script.Emit_Fragments(emit_fargments);
                Manager.total_fragments += emit_fargments;
                Instantiate(hit_effect_prefab, other.ClosestPoint(this.transform.position), this.transform.rotation);
                Instantiate(fragments_prefab, other.ClosestPoint(this.transform.position), this.transform.rotation);
            }
        }
    }
}
