/*
 * Refills targets. Each physics step it looks up all objects tagged Enemy, and whenever none exist
 * it starts a coroutine that drops six box_prefab copies at its own position, half a second apart.
 * A new coroutine starts on every such step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class box_reset : MonoBehaviour
{
    public GameObject[] boxes;
    public GameObject box_prefab;
    // Start is called before the first frame update
    void Start()
    {
        boxes = GameObject.FindGameObjectsWithTag("Enemy");
    }

    void FixedUpdate()
    {
        boxes = GameObject.FindGameObjectsWithTag("Enemy");

        if(boxes.Length == 0)
        {
            StartCoroutine(drop_boxes());
        }
    }

    IEnumerator drop_boxes()
    {
        for(int i = 0; i < 6; i++)
        {
            Instantiate(box_prefab, this.transform.position, this.transform.rotation);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
