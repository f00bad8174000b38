/*
 * Each frame, sets this object's Text to "Ready" or "Wait" from the can_shot flag of the assigned
 * weapon scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skil_text : MonoBehaviour {

	Text m_text;

	Player player_sc;
	public Missile_Launcher M_L_sc;
	public Use_ringblade U_R_sc;
    public Use_Megablade U_M_sc;

    // Use this for initialization
    void Start () {
        // The Text must sit on this same GameObject.
        m_text = GetComponent< Text >();
	}
	
	// Update is called once per frame
	void Update () {
        // Checks run in order, so when several are assigned, the last non-null one (Megablade)
        // decides the label.
        if (M_L_sc != null)
        {
            if (M_L_sc.can_shot)
            {
                m_text.text = "Ready";
            }
            else
            {
                m_text.text = "Wait";
            }

        }
        if (U_R_sc != null)
        {
            if ( U_R_sc.can_shot)
            {
                m_text.text = "Ready";
            }
            else
            {
                m_text.text = "Wait";
            }

        }
        // With none assigned, the text keeps its previous value.
        if (U_M_sc != null) {
            if (U_M_sc.can_shot) {
                m_text.text = "Ready";
            } else {
                m_text.text = "Wait";
            }

        }
	}
}
