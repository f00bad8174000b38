/*
 * Fires a bullet from the muzzle every 0.3 seconds while the left mouse button is held, without
 * checking any weapon status.
 */
using UnityEngine;

public class Gun02t : MonoBehaviour
{

    GameObject right_hand_object, muzzle;
    public GameObject bullet_prefab;
    float interval = 0.3f;
    float t;
    public GameObject debug_pyramid;

    // Start is called before the first frame update
    void Start()
    {
        muzzle = transform.Find("muzzle").gameObject;
        t = interval;
    }

    // Update is called once per frame
    void Update()
    {
        // Places the debug marker three units ahead of the gun, using the muzzle's rotation.
        debug_pyramid.transform.position = gameObject.transform.position + gameObject.transform.forward * 3;
        debug_pyramid.transform.rotation = muzzle.transform.rotation;

        if (Input.GetMouseButton(0))
        {
            if (t >= interval)
            {
                Instantiate(bullet_prefab, muzzle.transform.position, muzzle.transform.rotation);
                t = 0;
            }
            t += Time.deltaTime;
        }
        else
        {
            // Releasing the button resets the timer to interval, so each new press fires on its
            // first frame.
            t = interval;
        }
    }
}
