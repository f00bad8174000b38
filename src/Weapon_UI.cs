using UnityEngine;

/// <summary>
/// Attached component whose methods are empty.
/// </summary>
public class Weapon_UI : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
