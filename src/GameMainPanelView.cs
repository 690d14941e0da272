/*
 * Looks up every HUD widget by its FairyGUI child or controller name in Awake and exposes them as
 * public fields for the manager and logic. The lookups go through _This from UIBaseView, so that
 * field must be set before this Awake runs, and every name string must match the UI package
 * exactly. Start switches the friend display when a GameObject named OneToOne exists in the scene.
 */
using UnityEngine;
using FairyGUI;
public class GameMainPanelView : UIBaseView {
    public GButton _OptionsButton;              //选项按键
    public GButton _CancelButton;               //取消按键
    public GButton _SuperSkillButton;           //大招按键
    public GButton _ItemButton;                 //道具按键
    public GButton _DashBtn;                    //下蹲按键
	
	public  GLoader _CoolingLoader;             //cd图片
    public GTextField _HpText;                  //血条

    public GTextField _CoolingText;             //cd倒计
    public GTextField _TextTimer;               //计时器
	public GTextField _TextOtherTime;           //公共计时器
    
    public  Controller _CtrlTime;               //计时器开关
    public  Controller _CtrlNewRecord;          //新纪录开关
    public GObject _ResultBG;                   //结果背景按钮

    public Controller _CancelConButton;         //取消按钮状态
	public Controller _SuperSkillConButton;     //技能按键cd状态
	public Controller _CoolingCon;              //cd倒计状态
	public Controller _ShowCancelCon;           //显示取消按钮cd状态
	public Controller _ShowResultCon;           //结果显示状态   
    public  Controller _ShowFriendCon;          //队友显示状态

    /// <summary>
    /// Its length of two sets how many friend head children are looked up in Awake: FH_0 and FH_1.
    /// </summary>
    public GButton[] _FriendHBtn = new GButton[2];   //队友头像按键
    /// <summary>
    /// Three enemy heads, EH_0 to EH_2, filled by the same loop pattern.
    /// </summary>
    public GButton[] _EnemyHBtn = new GButton[3];    //敌人头像按键


    public  Controller _CtrlBg;                 //背景状态
    public GTextField _TxtBulletNum;
    public GTextField _TxtItemNum;
    public GTextField _TxtOwnWin;
    public GButton _ComeAgainBtn;               //继续比赛按钮
    public GButton _BackMenuBtn;                //退出比赛按钮
    public Controller _CtrlShowAgainBtn;        //是否显示继续按钮
    public GTextField _TxtOtherWin;             //对方胜利数


    private void Awake() {
        _OptionsButton = _This.GetChild("OptionsButton").asButton;
        _CancelButton = _This.GetChild("CancelButton").asButton;
        // This is the cancel button's own "button" controller, not the panel's, so it must come
        // after _CancelButton is assigned.
        _CancelConButton = _CancelButton.GetController("button");
        _CtrlNewRecord = _This.GetController("ctrlNewRecord");


        _ShowFriendCon = _This.GetController("ShowFriend");
        _TextTimer = _This.GetChild("ownTime").asTextField;
        _TextOtherTime = _This.GetChild("otherTime").asTextField;
        _CtrlTime = _This.GetController("CtrlTime");
        for (int i = 0; i < _FriendHBtn.Length; i++) {
            _FriendHBtn[i] = _This.GetChild("FH_"+i.ToString()).asButton;
        }
        for(int i = 0; i < _EnemyHBtn.Length; i++) {
            _EnemyHBtn[i] = _This.GetChild("EH_" + i.ToString()).asButton;
        }
        _TxtOwnWin = _This.GetChild("txtOwnWin").asTextField;
        _TxtOtherWin = _This.GetChild("txtOtherWin").asTextField;

        _SuperSkillButton = _This.GetChild("SuperBulletButton").asButton;


        _CoolingLoader = _This.GetChild("CoolingLoader").asLoader;
        _ItemButton = _This.GetChild("ItemButton").asButton;
        _HpText = _This.GetChild("Hp").asTextField;

        _CoolingCon = _This.GetController("Cooling");
        _CoolingText = _This.GetChild("CoolingText").asTextField;
        _ShowCancelCon = _This.GetController("ShowCancel");
        // Likewise read from the skill button itself, so it depends on the lookup at
        // SuperBulletButton above.
        _SuperSkillConButton = _SuperSkillButton.GetController("button");
        _ShowResultCon = _This.GetController("ShowResult");
        _ResultBG = _This.GetChild("ResultBG");
        _DashBtn = _This.GetChild("DashBtn").asButton;

        _CtrlBg = _This.GetController("CtrlBg");
        _CtrlShowAgainBtn = _This.GetController("ctrlComeAgain");
        _ComeAgainBtn = _This.GetChild("againBtn").asButton;
        _BackMenuBtn = _This.GetChild("backMenuBtn").asButton;
        _TxtBulletNum = _This.GetChild("txtBulletNum").asTextField;
        _TxtItemNum = _This.GetChild("txtItemNum").asTextField;


    }
    void Start()
    {
        // Index 1 of ShowFriend is selected only when a OneToOne object exists; otherwise the
        // controller keeps the index the package starts with.
        if(GameObject.Find("OneToOne") != null)
        {
            _ShowFriendCon.selectedIndex = 1;
        }
    }
}
