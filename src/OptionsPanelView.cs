/*
 * Looks up the options panel's buttons, the "ShowOptions" controller, the in and out transitions,
 * and three volume sliders with their percentage labels by name in Awake. Slider i pairs with text
 * field i, named "Slider"+i and "SliderVText"+i, and OptionsPanelManager relies on that pairing.
 */
using FairyGUI;
using UnityEngine;

public class OptionsPanelView : UIBaseView
{

    public GButton _QuitBattleButton;
    public GButton _QuitPanelButton;
    public GButton _NewBattleButton;
    public Controller _ShowOptionsCon;
    public Transition _ShowIn;
    public Transition _ShowOut;
    /// <summary>
    /// Both arrays hold three entries, and their lengths drive the lookup loops.
    /// </summary>
    public GSlider[] _VolumeSlider = new GSlider[3];

    public GTextField[] _SliderVText = new GTextField[3];

    private void Awake()
    {
        _QuitBattleButton = _This.GetChild("QuitBattleButton").asButton;
        _ShowOptionsCon = _This.GetController("ShowOptions");
        _QuitPanelButton = _This.GetChild("QuitPanelButton").asButton;
        _NewBattleButton = _This.GetChild("NewBattleButton").asButton;
        _ShowIn = _This.GetTransition("ShowIn");
        _ShowOut = _This.GetTransition("ShowOut");
        for (int i = 0; i < _VolumeSlider.Length; i++)
        {
            _VolumeSlider[i] = _This.GetChild("Slider" + i).asSlider;
        }

        for (int i = 0; i < _SliderVText.Length; i++)
        {
            _SliderVText[i] = _This.GetChild("SliderVText" + i).asTextField;
        }
    }
}
