/*
 * Each frame keeps the camera stand one unit to the player's right, and while can_move is set
 * turns the stand about y with horizontal mouse movement and pitches the main camera with vertical
 * movement. lookPos is then placed 10 units along the camera's forward direction.
 */
using UnityEngine.PostProcessing;
using UnityEngine;

public class Camera_rotation : MonoBehaviour
{
    public GameObject camerastand;
    public Transform standPos;
    private Transform cameraTRF;
    public GameObject lookPos;
    public GameObject player;
    private Vector2 velocity = Vector2.zero;
    public float volume = 10.0f;
    Vector3 position_offset = Vector3.zero;
    public bool can_move = true;
    // Start is called before the first frame update
    void Start()
    {
        // standPos is replaced by the stand's own transform at Start.
        standPos = camerastand.GetComponent<Transform>();
        cameraTRF = Camera.main.GetComponent<Transform>();
    }

    void Update()
    {
        position_offset = player.transform.right*1f;
        camerastand.transform.position = player.transform.position + position_offset;
        velocity = new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));
        if(can_move)
        {
            // Mouse axes already report per-frame movement, so the rotation is not scaled by
            // Time.deltaTime.
            camerastand.transform.Rotate(new Vector3(0,velocity.x,0));
            Camera.main.transform.Rotate(new Vector3(-velocity.y,0,0));

        }
        lookPos.transform.position = Camera.main.transform.position + (Camera.main.transform.forward)*10;

    }
}
