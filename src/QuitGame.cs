using UnityEngine;

/// <summary>
/// Button handler that quits the application.
/// </summary>
public class QuitGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Quit_Game()
    {
        Application.Quit();
    }
}
