using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's current fragment count, rounded down.
/// </summary>
public class Fragments_UI : MonoBehaviour
{
    Text thisText;
    Player player_script;
    float fragments_now;

    // Start is called before the first frame update
    void Start()
    {
        thisText = GetComponent<Text>();
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        fragments_now = player_script.amount_fragments;
        thisText.text = "" + Mathf.Floor(fragments_now);
    }
}
