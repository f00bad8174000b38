using UnityEngine;

/// <summary>
/// Turns around local y at speed degrees per second.
/// </summary>
public class spin : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        gameObject.transform.Rotate(0,speed*Time.deltaTime,0);
    }
}
