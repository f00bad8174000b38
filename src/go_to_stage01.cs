using UnityEngine;
using UnityEngine.SceneManagement;

public class go_to_stage01 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Touching this trigger as the Player loads stage01. The scene must be in the build settings.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            SceneManager.LoadScene("stage01");
        }
    }
}
