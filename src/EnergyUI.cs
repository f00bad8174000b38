/*
 * Each frame, shows the player's current energy as a floored number and as a gauge, and turns both
 * red while the player reports an emergency charge.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyUI : MonoBehaviour
{
    Text thisText;
    Player script_player;
    float max_energy;
    float energy_now;
    public Image gauge;

    public Color m_green, m_red;

    // Start is called before the first frame update
    void Start()
    {
        thisText = GetComponent<Text>();
        script_player = GameObject.FindWithTag("Player").GetComponent<Player>();
        max_energy = script_player.max_energy;
    }

    // Update is called once per frame
    void Update()
    {
        energy_now = script_player.amount_energy;
        thisText.text = "" + Mathf.Floor(energy_now);

        // A full tank fills only a quarter of the image, so 50 of 100 energy gives 0.125.
        // max_energy is read once in Start, so later changes to the maximum are not reflected.
        gauge.fillAmount = (energy_now / max_energy) * 0.25f;

        if (script_player.is_emergency_charge == true)
        {
            thisText.color = Color.red;
            gauge.color = m_red;
        }else
        {
            thisText.color = Color.white;
            gauge.color = m_green;
        }
    }
}
