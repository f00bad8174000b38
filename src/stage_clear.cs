/*
 * Ends the stage once the Boss02 found at Start is dead. It hides the UI, marks the player
 * cleared, stops shooting and, if whiteout is set, fades in a white image; go_to_result loads the
 * scene named result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class stage_clear : MonoBehaviour
{
    float t;
    public GameObject UI;
    Boss02 boss02_sc;
    Player player_sc;
    public Image image_white;
    public bool whiteout;
    // Start is called before the first frame update
    void Start()
    {
        boss02_sc = GameObject.FindGameObjectWithTag("Boss02").GetComponent<Boss02>();
        player_sc = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void FixedUpdate()
    {
        if(boss02_sc != null && boss02_sc.is_dead)
        {
            UI.SetActive(false);
            player_sc.gameclear = true;
            player_sc.can_shot = false;
            if(whiteout)
            {
                t += Time.deltaTime;
                // Alpha grows by the step length each physics step, reaching full white after one
                // second.
                image_white.color = new Color(1,1,1,t);
            } 
        }     
    }

    public void go_to_result()
    {
        SceneManager.LoadScene("result");
    }
}
