/*
 * Connects the main menu view to its logic. In Start, each main button gets a routing handler and
 * a click sound, the mode list becomes virtual and looping with four items, and the user name
 * label is filled from GameMag. Enabling the panel replays the intro transition when one exists.
 */
using UnityEngine;
using FairyGUI;

public class MainMenuPanelManager : MonoBehaviour {

    private MainMenuPanelView _View;
    private MainMenuPanelLogic _Logic;
    private GameObject _ClothPanel;


    private void Awake() {
        _View = GetComponent<MainMenuPanelView>();
        _Logic = GetComponent<MainMenuPanelLogic>();

    }

    private void Start()
    {

        for (int i=0;i<_View._MainBtn.Length;i++)
        {
            int index = i;
            _View._MainBtn[i].onClick.Add(() => { OnClickMainBtn(index); });
            // Adds a second handler per button, so the sound plays on every main button click.
            _View._MainBtn[i].onClick.Add(OnClickAudio);

        }



        _View._ModeList.SetVirtualAndLoop();
        _View._ModeList.itemRenderer = _Logic.RenderListItem;
        // Four items match the four cases in MainMenuPanelLogic.OnClickItem.
        _View._ModeList.numItems = 4;
        _View._ModeList.onClickItem.Add(OnClickItem);
        _View._UserName.text = GameMag._Instant._Id;

    }

    private void OnEnable()
    {
        if (_View._ShowIn != null)
        {
            _View._ShowIn.Play();
        }
    }


    private void OnClickItem(EventContext eventContext)
    {
        _Logic.OnClickItem(eventContext, _View._ModeList);
    }

    /// <summary>
    /// Only button 4 shows the options panel; every other button hides it, and button 1 opens the
    /// outfit panel first.
    /// </summary>
    private void OnClickMainBtn(int j)
    {
        switch(j)
        {
            case 0:
                OnClickOptions(false);
                break;
            case 1:
                OnClickCloth();
                OnClickOptions(false);
                break;
            case 2:
                OnClickOptions(false);
                break;
            case 3:
                OnClickOptions(false);
                break;
            case 4:
                OnClickOptions(true);
                break;
        }
    }

    private void OnClickCloth()
    {
        _Logic.ShowClothPanel(_View._Select);
    }

    private void OnClickOptions(bool isShow)
    {
        _Logic.ShowOptions(isShow);
    }

    private void OnClickAudio()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
    }
}
