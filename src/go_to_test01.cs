using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the test01 scene when the player enters the trigger.
/// </summary>
public class go_to_test01 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            SceneManager.LoadScene("test01");
        }
    }
}
