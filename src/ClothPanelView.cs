/*
 * Looks up the outfit panel's UI elements by name in Awake. It fills the five category buttons
 * "Btn_0" to "Btn_4", the three sub-part buttons "PartBtn_0" to "PartBtn_2", the return button,
 * the "Select" controller, the intro transition and the part list.
 */
using FairyGUI;
using UnityEngine;

public class ClothPanelView : UIBaseView {

    public GButton _ReturnBtn;
    public GButton[] _Btn = new GButton[5];
    public GButton[] _PartBtn = new GButton[3];
    public Controller _SelectCon;
    public Transition _ShowIn;
    public GList _PartList;

    private void Awake() {
        for(int i=0;i<_Btn.Length;i++)
        {
            _Btn[i] = _This.GetChild("Btn_"+i).asButton;
        }
        for(int i=0;i<_PartBtn.Length;i++)
        {
            _PartBtn[i] = _This.GetChild("PartBtn_"+i).asButton;
        }
        _ReturnBtn = _This.GetChild("ReturnButton").asButton;
        _SelectCon = _This.GetController("Select");
        _ShowIn = _This.GetTransition("ShowIn");
        _PartList = _This.GetChild("PartList").asList;
    }
}
