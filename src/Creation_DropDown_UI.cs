/*
 * Links the weapon dropdown to the holder's Use_Weapon and to the creation button. When the
 * selection changes, the button is updated from the chosen weapon's Weapon_Status.created flag,
 * and a weapon that already exists is equipped and its UI panel shown. Creation_Weapon is called
 * by the button after payment; it marks the weapon created, equips it and switches the panel.
 * Dropdown indices are used directly as indexes into all_weapons.
 */
using UnityEngine;
using UnityEngine.UI;

//更に追加する武器は、オブジェクト名と同じ武器名にすること
//名前が違う場合は、具体的には"Creation_DropDown_UI"というオブジェクトの
//"- DD_weaponname"と"Use_Weapon"という2つのスクリプト内の"all_weapons"に追加する
//Use_Weaponスクリプト内の変数は完全にオブジェクトに、Creation_DropDown_UIの変数は生成する武器と同じ位置にいなければならない
public class Creation_DropDown_UI : MonoBehaviour
{
    public GameObject creation_menu_UI_obj;
    Use_Weapon use_weapon_sc;
    public GameObject creation_button_UI;
    Creation_Button_UI C_B_UI_sc;
    public GameObject holder_obj;
    Dropdown dd;
    public GameObject machinegun_UI;
    public GameObject sniperrifle_UI;
    public GameObject grenadelauncher_UI;

    // Start is called before the first frame update
    void Start()
    {
        //1.武器を装備させるオブジェクトにアタッチされている"Use_Weapon"スクリプトを"use_weapon_sc"に代入する
        use_weapon_sc = holder_obj.GetComponent<Use_Weapon>();
        //2.ボタンにアタッチされている"Creation_Button_UI"スクリプトを"C_B_UI_sc"に代入する
        C_B_UI_sc = creation_button_UI.GetComponent<Creation_Button_UI>();
        //3.ドロップダウンリストを"dd"に代入する
        dd = this.gameObject.GetComponent<Dropdown>();
        //4.ドロップダウンが番号0の時のCreation_Button_UIを適切に表示させる
        C_B_UI_sc.Change_Text(true, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reads dd.value itself, so it works when wired as a parameterless change callback.
    /// </summary>
    public void OnValueChanged()
    {
        //いちばんはじめのドロップダウンの値を取得する
        int dd_value = dd.value;
        //その値を"created"にboolの値に返還して代入する
        bool created = use_weapon_sc.all_weapons[dd_value].GetComponent<Weapon_Status>().created;
        // The button is updated before anything is equipped, so it shows either the created state
        // or the cost for the new index.
        C_B_UI_sc.Change_Text(created, dd_value);
        if(created == true)
        {
            // A weapon that is not yet created is not equipped, so the previously held weapon and
            // its panel stay in place.
            use_weapon_sc.Change_Weapon(dd_value);
            change_UI();
        }
    }

    public void Creation_Weapon(int value)
    {
        // The created flag lives on the weapon object, so selecting this index again later reads
        // true in OnValueChanged.
        use_weapon_sc.all_weapons[value].GetComponent<Weapon_Status>().created = true;
        use_weapon_sc.Change_Weapon(value);
        change_UI();
    }

    private void change_UI()
    {
        
        
        // Uses dd.value rather than a passed index: 0, 1 and 2 select the machinegun, sniper rifle
        // and grenade launcher panels, and any other value leaves all panels unchanged.
        if(dd.value == 0)
        {
            machinegun_UI.SetActive(true);
            sniperrifle_UI.SetActive(false);
            grenadelauncher_UI.SetActive(false);
        }

        if(dd.value == 1)
        {
            machinegun_UI.SetActive(false);
            sniperrifle_UI.SetActive(true);
            grenadelauncher_UI.SetActive(false);
        }

        if(dd.value == 2)
        {
            machinegun_UI.SetActive(false);
            sniperrifle_UI.SetActive(false);
            grenadelauncher_UI.SetActive(true);
        }
        
    }
}
