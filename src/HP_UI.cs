using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's health as a number and a quarter-circle gauge.
/// </summary>
public class HP_UI : MonoBehaviour
{
    Text thisText;
    Player player_script;
    float max_hp;
    float hp_now;
    public Image gauge;

    // Start is called before the first frame update
    void Start()
    {
        thisText = GetComponent<Text>();
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        max_hp = player_script.max_hp;
    }

    // Update is called once per frame
    void Update()
    {
        hp_now = player_script.amount_hp;
        thisText.text = "" + Mathf.Floor(hp_now);

        // Same quarter scale as the energy gauge: full health fills 0.25.
        gauge.fillAmount = (hp_now / max_hp) * 0.25f;
    }
}
