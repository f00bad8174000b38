using UnityEngine;
using UnityEngine.SceneManagement;

public class title : MonoBehaviour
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
    /// The title button always leads to the tutorial scene.
    /// </summary>
    public void OnClick()
    {
        SceneManager.LoadScene("tutorial");
    }
}
