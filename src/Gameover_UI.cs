/*
 * Once gameover is set from outside, fades a black overlay in to half opacity over about a second,
 * shows the game-over text and frees the cursor. Buttons can call the public methods to load the
 * title scene or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gameover_UI : MonoBehaviour
{
    Image m_image;
    public GameObject text_obj;
    public bool gameover;
    float t;

    // Start is called before the first frame update
    void Start()
    {
        m_image = transform.GetComponent<Image>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (gameover == true)
        {
            if (t < 1)
            {
                // Inside FixedUpdate, deltaTime is the fixed step, so t can end up to one step
                // above 1 and give an alpha just over 0.5.
                t += Time.deltaTime;
            }
            text_obj.SetActive(true);
            m_image.color = new Color(0, 0, 0, 0.5f * t);
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
        }
    }

    public void Go_to_title()
    {
        SceneManager.LoadScene("title");
    }

    public void GameEnd()
    {
        Application.Quit();
    }
}
