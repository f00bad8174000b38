/*
 * Breaks rubble once its Enemy_common reports dying: it spawns an unrotated break effect, leaves
 * the lock-on list and destroys itself.
 */
using UnityEngine;

public class rubble : MonoBehaviour
{
    Enemy_common E_C_sc;
    public GameObject break_effect_prefab;
    // Start is called before the first frame update
    void Start()
    {
        E_C_sc = this.transform.GetComponent<Enemy_common>();
    }

    void FixedUpdate()
    {
        if(E_C_sc.dying)
        {
            Instantiate(break_effect_prefab, this.transform.position, Quaternion.identity);
            E_C_sc.Remove_On_List();
            Destroy(gameObject);
        }
    }
}
