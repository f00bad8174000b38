/*
 * Registers this gun bit in the gunbit_objects list of the Boss01 on boss_object at Start. It
 * takes itself out again on each physics step while Enemy_common reports it dying.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gunbit : MonoBehaviour
{
    public GameObject boss_object;
    Boss01 boss01_sc;
    Enemy_common EC;
    // Start is called before the first frame update
    void Start()
    {
        boss01_sc = boss_object.GetComponent<Boss01>();
        boss01_sc.gunbit_objects.Add(this.gameObject);
        Debug.Log("Add ownself to list");
        EC = this.gameObject.GetComponent<Enemy_common>();
    }

    void FixedUpdate()
    {
        if(EC.dying)
        {
            boss01_sc.gunbit_objects.Remove(this.gameObject);
        }
    }
}
