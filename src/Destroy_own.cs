using UnityEngine;

/// <summary>
/// Removes its object two seconds of game time after it starts.
/// </summary>
public class Destroy_own : MonoBehaviour
{
    float t;
    float life_time = 2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        t += Time.deltaTime;
        if(t >= life_time)
        {
            Destroy(this.gameObject);
        }
    }
}
