/*
 * While the left mouse button is held, spawns a bullet at the muzzle every interval seconds and
 * plays the muzzle flash. It fires only when Weapon_Status allows both using the weapon and
 * shooting.
 */
using UnityEngine;

public class Gun01 : MonoBehaviour
{
    GameObject right_hand_object, muzzle;
    public GameObject bullet_prefab;
    public bool reinforced;
    public float interval = 0.15f;
    float t;
    public GameObject debug_pyramid;
    Weapon_Status weapon_status_sc;
    public GameObject muzzle_flash;
    ParticleSystem P_S_sc;

    // Start is called before the first frame update
    void Start()
    {
        muzzle = transform.Find("muzzle").gameObject;
        // The timer starts at interval so that the first click fires at once.
        t = interval;
        weapon_status_sc = gameObject.GetComponent<Weapon_Status>();
        P_S_sc = muzzle_flash.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps debug_pyramid three units ahead of the gun, facing the way the muzzle points.
        debug_pyramid.transform.position = gameObject.transform.position + gameObject.transform.forward * 3;
        debug_pyramid.transform.rotation = muzzle.transform.rotation;

        if (Input.GetMouseButton(0))
        {
            if (t >= interval)
            {
                if (weapon_status_sc.can_shot == true && weapon_status_sc.can_use_weapon == true)
                {
                    Instantiate(bullet_prefab, muzzle.transform.position, muzzle.transform.rotation);
                    t = 0;
                    P_S_sc.Play();
                }
            }
            // The timer keeps growing whether or not a shot fired, so after a pause the next press
            // fires immediately. At most one bullet spawns per frame, so a low frame rate lowers
            // the fire rate.
            t += Time.deltaTime;
        }
        else
        {
            t += Time.deltaTime;
        }
    }
}
