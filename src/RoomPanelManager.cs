/*
 * Binds the room panel's FairyGUI widgets, gathered by RoomPanelView, to RoomPanelLogic; all three
 * are components on the same GameObject. Button and list events play a click sound and then call
 * the logic. Each weapon change is followed by OnClickWeapon, which closes the part panel. The
 * logic calls back through Unity SendMessage to EnterRoom and LeaveRoom here, and through the
 * ClientEvent "SetInfo" message to HandleMsg, which writes the team name slots. OnEnable resets
 * the panel and picks the layout for the current mode.
 */
using FairyGUI;
using UnityEngine;

public class RoomPanelManager : MonoBehaviour
{

    private RoomPanelView _View;

    private RoomPanelLogic _Logic;

    private void Awake()
    {
        _View = GetComponent<RoomPanelView>();
        _Logic = GetComponent<RoomPanelLogic>();

        // Registered in Awake and removed in OnDestroy, so name updates are handled for the
        // component's whole lifetime.
        ClientEvent.AddListener("SetInfo", HandleMsg);
    }

    private void OnEnable()
    {
        ReSetPanel();
        switch (GameMag._Instant._ModelSceneName)
        {
            case "OneAndOneScene":
                _View._ShowWeaponCon.selectedIndex = 0;
                _View._ShowTeamNumberCon.selectedIndex = 1;
                _View._ShowModelFriendCon.selectedIndex = 1;
                // Re-centres the weapon list and re-equips a weapon. OneSampleScene skips this and
                // shows a different weapon page.
                DoSpecialEffect();
                break;
            case "OneSampleScene":
                _View._ShowWeaponCon.selectedIndex = 1;
                _View._ShowTeamNumberCon.selectedIndex = 1;
                _View._ShowModelFriendCon.selectedIndex = 1;
                break;
            default:
                _View._ShowWeaponCon.selectedIndex = 0;
                _View._ShowTeamNumberCon.selectedIndex = 0;
                _View._ShowModelFriendCon.selectedIndex = 0;
                DoSpecialEffect();
                break;
        }

    }

    private void Start()
    {
        _View._BtnLastWeapon.onClick.Add(OnClickLastWeaponButton);
        _View._BtnNextWeapon.onClick.Add(OnClickNextWeaponButton);
        _View._PrepareBtn.onClick.Add(OnClickSureButton);
        _View._QuitRoomBtn.onClick.Add(OnClickQuitRoom);
        _View._QuitRoomThreeBtn.onClick.Add(OnClickQuitRoom);
        _View._StartGameBtn.onClick.Add(OnClickStartGame);
        SetWeaponList();
        _View._PartList.SetVirtual();
        for (int i = 0; i < _View._PartNextBtn.Length; i++)
        {
            // Copies the loop variable so each lambda keeps its own index; a for-loop variable is
            // shared by all closures.
            int num = i;
            _View._PartNextBtn[i].onClick.Add(() => { OnClickNext(num); });
        }
        _View._PartList.onClickItem.Add(OnClickPartItem);
        for (int i = 0; i < _View._LevelBtn.Length; i++)
        {
            // Level buttons are 1-based for the logic, so button 0 shows level 1. Touch begin
            // shows the text and touch end hides it.
            int num = i + 1;
            _View._LevelBtn[i].onTouchBegin.Add(() => { ShowSkillText(num); });
            _View._LevelBtn[i].onTouchEnd.Add(QuitSkillText);
        }
        _View._ToMainMenuBtn.onClick.Add(_Logic.OnClickReturnBtn);
        _View._ToMainMenuBtn.onClick.Add(OnClickAudio);
    }

    private void SetWeaponList()
    {
        // Assigning itemRenderer before numItems lets the first render use WeaponItemRenderer.
        // onScroll keeps the scale and equipped weapon in step while scrolling.
        _View._WeaponList.SetVirtualAndLoop();
        _View._WeaponList.itemRenderer = _Logic.WeaponItemRenderer;
        _View._WeaponList.numItems = ObjectsList._Instance._WeaponPrefab.Count;
        _View._WeaponList.onClickItem.Add(OnClickItem);
        _View._WeaponList.scrollPane.onScroll.Add(DoSpecialEffect);
        DoSpecialEffect();
        // Turned off so that OnClickItem's DoScrollStep does the centring instead of the list's
        // own scroll-to-view. DoScrollStep overwrites scrollStep on each call.
        _View._WeaponList.scrollItemToViewOnClick = false;
        _View._WeaponList.scrollPane.scrollStep = 155;
    }

    private void ReSetPanel()
    {
        _View._ShowCon.selectedIndex = 0;
        _View._ShowWeaponCon.selectedIndex = 0;
        _View._ShowSkillTextCon.selectedIndex = 0;
        _View._ShowTeamCon.selectedIndex = 0;
        // Both lists jump back to the start without animation.
        _View._WeaponList.scrollPane.SetPercX(0, false);
        _View._PartList.scrollPane.SetPercY(0, false);
    }

    private void ShowSkillText(int level)
    {
        _Logic.ShowSkillText(_View._ShowSkillTextCon, _View._LevelT, level);
    }

    private void QuitSkillText()
    {
        _Logic.QuitSkillText(_View._ShowSkillTextCon, _View._LevelT);
    }

    private void OnClickPartItem(EventContext eventContext)
    {
        _Logic.OnClickPartItem(eventContext, _View._PartList);
    }

    private void OnClickNext(int i)
    {
        OnClickAudio();
        _Logic.OnClickPart(i, _View._PartList, _View._ShowCon, _View._PartNextBtn[i]);
    }

    private void OnClickItem(EventContext eventContext)
    {
        OnClickAudio();
        _Logic.OnClickItem(eventContext, _View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    private void DoSpecialEffect()
    {
        // The fourth level button and the ThreeValue label receive the centred weapon's icons.
        _Logic.DoSpecialEffect(_View._WeaponList, _View._LevelBtn[3], _View._ThreeValueLab);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    private void OnClickLastWeaponButton()
    {
        OnClickAudio();
        _Logic.OnClickLastWeaponButton(_View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    private void OnClickNextWeaponButton()
    {
        OnClickAudio();
        _Logic.OnClickNextWeaponButton(_View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    private void OnClickSureButton()
    {
        OnClickAudio();
        _Logic.OnClickSureEnterRoom();
    }

    private void OnClickQuitRoom()
    {
        OnClickAudio();
        _Logic.OnLeaveRoom();
    }

    private void OnClickStartGame()
    {
        OnClickAudio();
        _Logic.StartGame();
    }

    private void OnClickAudio()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
    }

    /// <summary>
    /// Called by name through SendMessage from RoomPanelLogic after a successful join or create.
    /// The single-player modes show the ShowPiPei page, and team mode shows the team page.
    /// </summary>
    private void EnterRoom()
    {
        if (GameMag._Instant._ModelSceneName == "OneSampleScene" || GameMag._Instant._ModelSceneName == "OneAndOneScene")
        {
            _View._ShowPiPei.selectedIndex = 1;
        }
        else
        {
            _View._ShowTeamCon.selectedIndex = 1;
        }
        MainMneuUIManager._Instance.ShowPlayer(false, 3, 0);
    }

    /// <summary>
    /// Called by name through SendMessage from RoomPanelLogic.OnLeaveRoomBack.
    /// </summary>
    private void LeaveRoom()
    {
        if (GameMag._Instant._ModelSceneName == "OneSampleScene" || GameMag._Instant._ModelSceneName == "OneAndOneScene")
        {
            _View._ShowPiPei.selectedIndex = 0;
        }
        else
        {
            _View._ShowTeamCon.selectedIndex = 0;
        }
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }

    /// <summary>
    /// msg.Value[0] is the slot index (0 to 2) and msg.Value[1] is the text shown in that slot.
    /// </summary>
    private void HandleMsg(Msg msg)
    {
        switch (msg.Key)
        {
            case "Own":
                _View._OwnNameText[(int)msg.Value[0]].text = msg.Value[1].ToString();
                break;
            case "Other":
                _View._OtherNameText[(int)msg.Value[0]].text = msg.Value[1].ToString();
                break;
        }
    }

    private void OnDestroy()
    {
        ClientEvent.RemoveListener("SetInfo", HandleMsg);
    }

    private void Update()
    {
        if (_Logic._IsSetOwn)
        {
        }
    }
}
