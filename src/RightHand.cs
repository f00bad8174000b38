using UnityEngine;

/// <summary>
/// Aims the right hand at the locked target, or otherwise at the point returned by Line_of_sight.
/// </summary>
public class RightHand : MonoBehaviour
{
    Camera_aim camera_aim_script;
    // Start is called before the first frame update
    void Start()
    {
        camera_aim_script = Camera.main.GetComponent<Camera_aim>();
    }

    // Update is called once per frame
    void Update()
    {
        
        if(camera_aim_script.target_object)
        {
            this.transform.LookAt(camera_aim_script.target_object.transform.position);
        }
        else
        {
            //視線と交点を見るように
            this.transform.LookAt(camera_aim_script.Line_of_sight());
        }
    }

}
