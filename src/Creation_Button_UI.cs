/*
 * Button that buys the weapon currently chosen in the creation dropdown. The field value holds the
 * dropdown index most recently passed to Change_Text. OnClick compares the player's fragments with
 * cost_list at that index, deducts the cost, and asks Creation_DropDown_UI to create and equip the
 * weapon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Creation_Button_UI : MonoBehaviour
{
    public Text my_text;
    public Creation_DropDown_UI C_D_UI_sc;
    //0の時は、machinegun
    //1の時は、sniperrifle
    //2の時は、grenadelauncher
    int value;

    public bool created;
    public int selected_weapon_number;

    /// <summary>
    /// Indexed by the dropdown value, so it needs one entry for each dropdown option.
    /// </summary>
    public List<float> cost_list;
    Player player_sc;

    // Start is called before the first frame update
    void Start()
    {
        player_sc = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClick()
    {
        
        // Equal fragments are enough: with 300 fragments and a cost of 300, the purchase goes
        // through and leaves 0.
        if(created == false && player_sc.amount_fragments >= cost_list[value])
        {
            player_sc.amount_fragments -= cost_list[value];
            C_D_UI_sc.Creation_Weapon(value);
            Change_Text(true, value);

        }
    }

    /// <summary>
    /// The only place that sets created and value; the dropdown calls it on every selection change,
    /// and OnClick calls it after a purchase.
    /// </summary>
    public void Change_Text(bool input, int dd_value)
    {
        //ドロップダウンの値が決まったら、boolの値を入力してあげてtrueなら"Crected"、
          //falseなら"Creation(コスト)"とする。
        if(input == true)
        {
            created = true;
            my_text.text = "Crected";
            value = dd_value;
        }
        else
        {
            created = false;
            my_text.text = "Creation(" + cost_list[dd_value] + ")";
            value = dd_value;
        }
    }



}
