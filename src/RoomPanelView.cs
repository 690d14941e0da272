/*
 * Looks up, by name, every widget and controller the room panel uses from the FairyGUI component
 * _This, and keeps them in public fields for RoomPanelManager. All lookups happen in Awake. Some
 * widgets and the ShowTeamNumber controller sit inside the "Room" child component rather than at
 * the panel root.
 */
using FairyGUI;
using UnityEngine;

public class RoomPanelView : UIBaseView
{
    public GButton
       _PrepareBtn,
       _BtnLastWeapon,
       _BtnNextWeapon,
       _QuitRoomBtn,
       _QuitRoomThreeBtn,
       _StartGameBtn,
       _ToMainMenuBtn
       ;

    /// <summary>
    /// Six part toggles named PartBtn_0 to PartBtn_5. Each array index equals the part category
    /// number used by RoomPanelLogic.
    /// </summary>
    public GButton[] _PartNextBtn = new GButton[6];

    public GTextField _LevelT;

    /// <summary>
    /// Four skill-level buttons; the fourth also shows the centred weapon's icon.
    /// </summary>
    public GButton[] _LevelBtn = new GButton[4];

    public Controller
        _ShowCon,
        _ShowTeamCon,
        _ShowSkillTextCon,
        _ShowWeaponCon,
        _ShowTeamNumberCon,
        _ShowModelFriendCon,
        _ShowPiPei;

    public GLabel _ThreeValueLab;
    //weapon list
    public GList
        _WeaponList,
        _PartList;

    public GComponent _Team;
    /// <summary>
    /// Three name slots per team, filled through HandleMsg.
    /// </summary>
    public GTextField[] _OwnNameText = new GTextField[3];

    public GTextField[] _OtherNameText = new GTextField[3];

    public void Awake()
    {
        for (int i = 0; i < _PartNextBtn.Length; i++)
        {
            _PartNextBtn[i] = _This.GetChild("PartBtn_" + i).asButton;
        }

        _PrepareBtn = _This.GetChild("PrepareBtn").asButton;
        _BtnLastWeapon = _This.GetChild("WeaponLastBtn").asButton;
        _BtnNextWeapon = _This.GetChild("WeaponNextBtn").asButton;
        // _Team is resolved first because several lookups below search inside it.
        _Team = _This.GetChild("Room").asCom;
        _StartGameBtn = _Team.GetChild("StratButton").asButton;
        _QuitRoomThreeBtn = _Team.GetChild("QuitRoomButton").asButton;
        // The root's quit button and the one inside Room are both bound to leaving the room.
        _QuitRoomBtn = _This.GetChild("QuitRoomButton").asButton;

        for (int i = 0; i < 3; i++)
        {
            _OwnNameText[i] = _Team.GetChild("MyName" + i).asTextField;
        }
        for (int i = 0; i < 3; i++)
        {
            _OtherNameText[i] = _Team.GetChild("OtherName" + i).asTextField;
        }
        _ShowTeamCon = _This.GetController("ShowTeam");
        _WeaponList = _This.GetChild("WeaponList").asList;
        _PartList = _This.GetChild("PartList").asList;
        _ShowCon = _This.GetController("Show");
        _ShowSkillTextCon = _This.GetController("ShowSkillText");
        _LevelT = _This.GetChild("LevelT").asTextField;
        for (int i = 0; i < _LevelBtn.Length; i++)
        {
            // Child names are 1-based (LevelBtn1 to LevelBtn4), while array indices start at 0.
            _LevelBtn[i] = _This.GetChild("LevelBtn" + (i + 1)).asButton;
        }
        _ToMainMenuBtn = _This.GetChild("ReturnButton").asButton;
        _ShowWeaponCon = _This.GetController("ShowWeapon");
        _ShowTeamNumberCon = _Team.GetController("ShowTeamNumber");
        _ShowModelFriendCon = _This.GetController("ShowModelFriend");
        _ShowPiPei = _This.GetController("ShowPiPei");
        _ThreeValueLab = _This.GetChild("ThreeValue").asLabel;
    }
}
