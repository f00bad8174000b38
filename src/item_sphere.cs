using UnityEngine;

/// <summary>
/// Pickup sphere that looks up the Creation_DropDown_UI on menu at start. Its collision handler is
/// empty.
/// </summary>
public class item_sphere : MonoBehaviour
{
    public GameObject floor;
    public bool enable_touch;

    public GameObject effect_prefab;
    public int own_number;
    public GameObject menu;
    Creation_DropDown_UI C_D_UI_sc;

    // Start is called before the first frame update
    void Start()
    {
        // menu must be assigned in the inspector, or Start throws.
        C_D_UI_sc = menu.GetComponent<Creation_DropDown_UI>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
    }
}
