/*
 * Gives the FairyGUI root of this object's UIPanel, read again on each get.
 */
using UnityEngine;
using FairyGUI;
public class UIBaseView : MonoBehaviour {

    private GComponent _this;
    public GComponent _This { get => GetComponent<UIPanel>().ui; 
        set => _this = value; }

}
