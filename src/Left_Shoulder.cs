using UnityEngine;

/// <summary>
/// Holds parallel arrays for carried weapons, their state and endurance, all indexed by the same
/// weapon number, plus the currently held weapon.
/// </summary>
public class Left_Shoulder : MonoBehaviour
{

    //現在持っている武器リスト
    public GameObject[] weapon_prefabs;

    //武器の状態(0：破棄可能　1：破棄不可能)
    public int[] weapons_state;

    //武器の耐久力
    public int[] weapons_endurance;

    //現在手に持っている武器の番号
    public int current_selected_weapon_number;

    //現在手に持っているオブジェクト
    public GameObject current_selected_weapon_obj;

    //現在手に持っている武器の耐久力
    public float current_selected_weapon_endurance;

    //現在の武器の状態を格納する
    public int current_selected_weapon_state;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        
    }

    /// <summary>
    /// Empty handler; changing the dropdown value has no effect here.
    /// </summary>
    public void OnValueChainged(int result)
    {
    }

    private void Check_Selected_Weapon()
    {
    }
}
