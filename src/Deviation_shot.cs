/*
 * Computes a lead point for aiming at a moving target. Each physics step it estimates the target's
 * velocity from its previous position and predicts where a bullet of bullet_speed would meet it,
 * exposing the result as after_position. Set_parameter or Change_target must run first so the
 * first estimate starts from the target's real position.
 */
using UnityEngine;

public class Deviation_shot : MonoBehaviour
{
    public GameObject own_object;
    public GameObject target_object;
    public float bullet_speed;
    public float correction_value = 0.1f;
    Vector3 before_position;
    public Vector3 after_position;
    Vector3 now_velocity;
    float distance;
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(own_object && target_object)
        {
            now_velocity = (target_object.transform.position - before_position) / Time.deltaTime;

            distance = Vector3.Distance(own_object.transform.position, target_object.transform.position);

            // Example: a target that moved 0.5 in a 0.02 s step gives a velocity of 25. A distance
            // of 60 with correction 0.1 gives 66, and 66 over a bullet speed of 60 gives 1.1 s, so
            // the point lies 27.5 ahead.
            after_position = target_object.transform.position + now_velocity * (distance + distance * correction_value) / bullet_speed ;

            before_position = target_object.transform.position;
        }
        else
        {
            // Without both objects, the aim point is one unit straight ahead of this object.
            after_position = this.transform.position + this.transform.forward;
        }
    }

    public void Set_parameter(GameObject i_own_object, GameObject i_target_object, float i_bullet_speed)
    {
        own_object = i_own_object;
        target_object = i_target_object;
        bullet_speed = i_bullet_speed;
        before_position = target_object.transform.position;
    }

    public void Change_target(GameObject next_target)
    {
        before_position = next_target.transform.position;
        now_velocity = Vector3.zero;
        target_object = next_target;
    }
}
