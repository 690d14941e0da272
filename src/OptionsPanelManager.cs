/*
 * Binds the options view's buttons and sliders to OptionPanelLogic and plays a click sound for
 * each button action. Both leave-battle buttons reset the controller without animation before the
 * logic starts leaving. The plain close button closes through the out transition instead.
 */
using FairyGUI;
using UnityEngine;


public class OptionsPanelManager : MonoBehaviour {

    private OptionsPanelView _View;
    private OptionPanelLogic _Logic;

    private void Awake()
    {
        _View = GetComponent<OptionsPanelView>();
        _Logic = GetComponent<OptionPanelLogic>();
    }

    private void Start()
    {
        _View._QuitBattleButton.onClick.Add(OnQuitBattleClick);
        _View._QuitPanelButton.onClick.Add(QuitOptionsPanel);
        _View._NewBattleButton.onClick.Add(OnLeaveNewFirght);

        for (int i = 0; i < _View._VolumeSlider.Length; i++)
        {
            int j = i;
            // Each slider's index also selects its volume channel and its label.
            _View._VolumeSlider[i].onChanged.Add(() => { OnChangeSlider(j); });
        }
    }

    public void OnQuitBattleClick()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitOptionsPanel(_View._ShowOptionsCon);
        _Logic.OnQuitBattleClick();
    }

    public void OnLeaveNewFirght()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitOptionsPanel(_View._ShowOptionsCon);
        _Logic.OnLeaveNewFirght();
    }

    public void ShowOptionsPanel(int index)
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        // The caller picks the controller page, which the main menu sets to 4 or 0.
        _Logic.ShowOptionsPanel(_View._ShowOptionsCon, index);

    }

    public void QuitOptionsPanel()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitOptionsPanel(_View._ShowOut, _View._ShowOptionsCon);
    }

    public void OnChangeSlider(int index)
    {
        _Logic.OnChangeSlider(_View._VolumeSlider[index], index, _View._SliderVText[index]);

    }
}
