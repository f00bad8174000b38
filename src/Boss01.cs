/*
 * Runs a boss that, on each physics step while can_decision is set, either fires the tackle
 * animation trigger or starts a gunbit volley. The chance of a volley grows with the number of
 * entries in gunbit_objects. A volley fires one bullet from each gunbit at the object tagged
 * "Player", which is found once at Start. can_decision is the shared gate: the volley coroutine
 * clears it and sets it again when it ends, and StartTackle and EndTackle do the same around the
 * tackle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss01 : MonoBehaviour
{
    Rigidbody rb;
    GameObject target_object;
    List<GameObject> leg_objects;
    public List<GameObject> gunbit_objects;
    public GameObject bullet_prefab;
    Animator animator;
    int count_debug;
    public bool can_decision = true;
    float probability_of_gunbit = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        // Start assigns a fresh empty list, so anything set on gunbit_objects beforehand is
        // discarded and gunbits must be added afterwards.
        gunbit_objects = new List<GameObject>();
        target_object = GameObject.FindGameObjectWithTag("Player");
        Debug.Log("Finished Start");
        
    }

    void FixedUpdate() 
    {
        Debug.Log("<Started Update> can_decision: " + can_decision);
        int gunbits = gunbit_objects.Count;

        // Ten percent per gunbit: with 3 gunbits this is 0.3, so a roll above 0.3 (about 70
        // percent) tackles; with 10 or more it reaches 1.0, which Random.value never exceeds, so
        // every decision is a volley.
        probability_of_gunbit = gunbits*0.1f;
        
        // While can_decision is true, each fixed step either sets the tackle trigger (rand above
        // probability_of_gunbit) or starts the gunbit attack, which clears the flag until it ends.
        // StartTackle clears the flag and EndTackle restores it.
        if(can_decision)
        {
            count_debug++;
            float rand = Random.value;
            Debug.Log(rand + " , " + gunbits);
            if(rand > probability_of_gunbit)
            {
                Debug.Log("Tackle " + count_debug);
                animator.SetTrigger("tackle_trigger");
            }
            else
            {
                StartCoroutine(Gunbit_Attack_01());
            }
        }
        
    }

    IEnumerator Gunbit_Attack_01()
    {
        Debug.Log("<<Gunbit Coroutine Start>>");
        can_decision = false;
        int number_of_gunbits = gunbit_objects.Count;
        // The shot count is fixed when the volley starts, but the list is read again on each pass;
        // if it has shrunk to i or fewer, the volley ends early and can_decision is restored
        // there.
        for(int i = 0;i< number_of_gunbits; i++)
        {
            int gunbits = gunbit_objects.Count;
            Debug.Log("m = " + gunbits);
            if(i < gunbits)
            {
                Debug.Log("Shot " + i);
                gunbit_objects[i].transform.LookAt(target_object.transform.position);
                Instantiate(bullet_prefab, gunbit_objects[i].transform.position, gunbit_objects[i].transform.rotation);
            }
            else
            {
                Debug.Log("i < m = " + gunbits);
                can_decision = true;
                yield break;
            }
            // One second follows each shot, so n gunbits keep can_decision cleared for about n
            // seconds.
            yield return new WaitForSeconds(1.0f);
        }
        can_decision = true;
        Debug.Log("<<Coroutine Finish>>");
    }

    void StartTackle() 
    {
        Debug.Log("Called function");
        can_decision = false;
    }

    void EndTackle()
    {
        Debug.Log("Animation End");
        can_decision = true;
    }
}
