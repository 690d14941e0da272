/*
 * Fetches the main menu's UI elements by name in Awake: five buttons "Btn_0" to "Btn_4", the
 * "Select" controller, the mode list, the intro transition and the user name text field.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuPanelView : UIBaseView
{

    public GButton[] _MainBtn = new GButton[5];
    public Controller _Select;
    public GList _ModeList;
    public GTextField _UserName;
    public Transition _ShowIn;

    private void Awake()
    {
        for (int i = 0; i < _MainBtn.Length; i++)
        {
            _MainBtn[i] = _This.GetChild("Btn_" + i).asButton;
        }
        _Select = _This.GetController("Select");
        _ModeList = _This.GetChild("ModeList").asList;
        _ShowIn = _This.GetTransition("ShowIn");
        _UserName = _This.GetChild("UserName").asTextField;

    }
}
