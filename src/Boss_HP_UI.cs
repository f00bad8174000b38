/*
 * Fills a Slider with the boss's remaining health. At Start it finds the object tagged "Boss02"
 * and deactivates itself if there is none. Each frame it then sets the slider to hp over max_hp,
 * e.g. 5000 of 20000 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Boss_HP_UI : MonoBehaviour
{
    GameObject boss02;
    Boss02 boss02_sc;
    Slider slider;
    public float now_hp;
    public float max_hp;
    float per = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        slider = transform.GetComponent<Slider>();
        boss02 = GameObject.FindGameObjectWithTag("Boss02");
        if(boss02 != null)
        {
            boss02_sc = boss02.transform.GetComponent<Boss02>();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's boolean test on the object turns false once it is destroyed, so the slider then
        // stops updating.
        if(boss02)
        {
            per = boss02_sc.hp / boss02_sc.max_hp;
            slider.value = per;
        }
    }
}
