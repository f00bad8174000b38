using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the list of weapon prefabs and looks up the player at start; FixedUpdate does nothing yet.
/// </summary>
public class Creation_Weapons : MonoBehaviour
{
    public List<GameObject> weapons_prefabs = new List<GameObject>();

    //スクリプト

    GameObject player_obj;
    Player player_sc;

    // Start is called before the first frame update
    void Start()
    {
        // Needs exactly one object tagged "Player" in the scene, or Start throws on the null
        // result.
        player_obj = GameObject.FindGameObjectWithTag("Player");
        player_sc = player_obj.GetComponent<Player>();
    }

    void FixedUpdate()
    {
        
    }

    
}
