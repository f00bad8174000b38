using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a UI image from the cooldown of whichever skill is assigned.
/// </summary>
public class Skil_gauge : MonoBehaviour
{
    //status
    private Image m_image;

    //object
    public Missile_Launcher M_L_sc;
    public Use_ringblade U_r_SC;
    public Use_Megablade U_M_sc;

    // Start is called before the first frame update
    void Start()
    {
        m_image = this.gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // If more than one source is assigned, the last non-null one wins: megablade, then ring
        // blade, then missiles.
        if(M_L_sc != null)
        {
            m_image.fillAmount = M_L_sc.shot_time;
        }

        if(U_r_SC != null)
        {
            m_image.fillAmount = U_r_SC.shot_time;
        }

        if(U_M_sc != null)
        {
            m_image.fillAmount = U_M_sc.shot_time;
        }
    }
}
