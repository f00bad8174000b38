using UnityEngine;

/// <summary>
/// Points the arm at the locked target with lead, or along the line of sight when aiming manually
/// or without a target.
/// </summary>
public class Arm_aim : MonoBehaviour
{
    Camera_aim camera_aim_script;
    public Animator animator;
    Deviation_shot D_S_sc;
    GameObject manager;
    float current_bullet_speed;
    public bool is_active = true;
    Quaternion before_rotation;
    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager");
        camera_aim_script = Camera.main.GetComponent<Camera_aim>();
        D_S_sc = this.transform.GetComponent<Deviation_shot>();
        before_rotation = this.transform.rotation;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(is_active)
        {
            if(camera_aim_script.target_object)
            {
                if(Input.GetMouseButton(1))
                {
                    this.transform.LookAt(camera_aim_script.Line_of_sight());
                }
                else
                {
                    // Re-targeting every frame resets before_position, so the lead velocity counts
                    // only motion within the frame; at one fixed step a frame it is zero and aim goes
                    // to the target's current position.
                    D_S_sc.Change_target(camera_aim_script.target_object);
                    this.transform.LookAt(D_S_sc.after_position);
                }
            }
            else
            {
                this.transform.LookAt(camera_aim_script.Line_of_sight());
            }
            // Adds 90 degrees on x after LookAt, so the arm's length axis, not its forward axis,
            // points at the aim point.
            this.transform.Rotate(90,0,0);
        }

        if(Mathf.Abs(before_rotation.eulerAngles.y - this.transform.rotation.eulerAngles.y) > 30)
        {
        }
        // Kept for the rotation comparison above, which has no effect yet.
        before_rotation = this.transform.rotation;
    }
}
