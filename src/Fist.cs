using UnityEngine;

/// <summary>
/// Holds arm references and values only; it has no behaviour of its own.
/// </summary>
public class Fist : MonoBehaviour
{
    GameObject player_object;
    public GameObject back_arm;
    public GameObject front_arm;
    public float back_rotation;
    public float a;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
