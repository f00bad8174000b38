using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handler that returns to the title scene.
/// </summary>
public class go_to_menu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Go_to_mainmenu()
    {
        SceneManager.LoadScene("title");
    }
}
