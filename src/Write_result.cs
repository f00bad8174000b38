/*
 * Reads the run's time, fragments and damage from Manager's static getters. It then reveals them
 * one line every half second, ending with a letter grade, two buttons and a freed cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Write_result : MonoBehaviour
{
    public Text time_text, fragments_text, damage_text, total_text;
    float result_time, result_fragments, result_damage;
    public GameObject button1, button2;

    // Start is called before the first frame update
    void Start()
    {
        result_time = Manager.get_total_time();
        result_fragments = Manager.get_total_fragments();
        result_damage = Manager.get_total_damage();

        StartCoroutine(open_result());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Every wait uses scaled time, so the reveal pacing follows whatever time scale is active when
    /// this scene runs.
    /// </summary>
    IEnumerator open_result()
    {
        yield return new WaitForSeconds(0.5f);
        // Minutes, then whole leftover seconds in two digits, e.g. 125.4 gives "2:05".
        time_text.text = "" + Mathf.Floor(result_time/60) + ":" + Mathf.Floor(result_time - (Mathf.Floor(result_time / 60) * 60)).ToString("00");
        yield return new WaitForSeconds(0.5f);
        fragments_text.text = "" + result_fragments;
        yield return new WaitForSeconds(0.5f);
        damage_text.text = "" + result_damage;
        yield return new WaitForSeconds(0.5f);
        total_text.text = total_score();
        yield return new WaitForSeconds(0.5f);
        button1.SetActive(true);
        button2.SetActive(true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }

    /// <summary>
    /// Adds up three sub-scores, each from 0 to 1 and falling linearly between two thresholds. The
    /// sum maps to S at 3, A at 2 or more, B at 1 or more, C at 0.5 or more, and D below that.
    /// </summary>
    string total_score()
    {
        float result_score = 0;

        //時間評価　240秒以下ならプラス
        float time_bairitu;
        // Time scores 1 up to 240 s and 0 from 480 s; for example, 360 s gives 2 - 1.5 = 0.5.
        time_bairitu = result_time - 240;
        if (time_bairitu <= 0)
        {
            result_score += 1;
        }else if (time_bairitu < 240)
        {
            result_score += 2 - (result_time / 240);
        }

        Debug.Log(2 - (result_time / 240));

        //フラグメント評価　5000超えたらプラス
        if (result_fragments >= 15000)
        {
            result_score += 1;
        }else if(result_fragments >= 5000)
        {
            result_score += (result_fragments / 10000) - 0.5f ;
        }
        Debug.Log((result_fragments / 10000) - 0.5f);

        //被弾評価　600以下ならプラス
        if (result_damage <= 600)
        {
            result_score += 1;
        }
        else if (result_damage < 3000)
        {
            result_score += 1.25f - (result_damage / 2400);
        }

        Debug.Log(1.25f - (result_damage / 2400));

        // An S needs all three sub-scores at their maximum of 1.
        if (result_score >= 3)
        {
            return "S";
        }else if (result_score >= 2)
        {
            return "A";
        }else if(result_score >= 1)
        {
            return "B";
        }else if(result_score >= 0.5)
        {
            return "C";
        }else
        {
            return "D";
        }
    }


}
