/*
 * Wires the in-match HUD. Awake caches the view and logic components on the same GameObject and
 * publishes itself as the static _Instance, and Start hooks the view's buttons to handlers. Most
 * public methods pass the matching view widgets into a logic call, so callers drive the HUD
 * through this one instance without touching the view directly. Update refreshes the timer texts
 * every frame from the logic's hour, minute and second fields. The rematch flow keeps its own
 * state in _IsComeAgain, which IsOnClickAgain sets and OnAgainClick reads.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
public class GameMainPanelManager : MonoBehaviour {
    private GameMainPanelView _View;
    private GameMainPanelLogic _Logic;
    /// <summary>
    /// Assigned in Awake, so callers reach whichever panel woke most recently.
    /// </summary>
    public static GameMainPanelManager _Instance;
    float timeSpend=0;
    /// <summary>
    /// Gates OnAgainClick; it becomes true only after IsOnClickAgain receives a value other than 1.
    /// </summary>
    public bool _IsComeAgain = false;
    public int _IndexConform;
    private void Awake() {
        // Only component references are taken here; the view's widget fields are first read in
        // Start, after every Awake has run.
        _View = GetComponent<GameMainPanelView>();
        _Logic = GetComponent<GameMainPanelLogic>();
        _Instance = this;
    }
    void Start() {
        _View._ItemButton.onClick.Add(OnItemClick);
        _View._ResultBG.onClick.Add(OnShowResultClick);
        _View._OptionsButton.onClick.Add(OnOptionsClick);
        _View._BackMenuBtn.onClick.Add(OnBackMenuClick);
        _View._ComeAgainBtn.onClick.Add(OnAgainClick);
        
        //获取技能键中圆圈位置
        _Logic.SetSkillJoyPosition(_View._SuperSkillButton, GameObject.Find("Skill Joystick").transform);
        _View._DashBtn.onClick.Add(OnClickSquat);
    }

    // Update is called once per frame
    void Update() {
        //实时公共计时器
        _View._TextOtherTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _Logic.hour, _Logic.minute, _Logic.second);

        // The shared clock above updates every frame, but the own timer below updates only while
        // the logic's _IsTime is set, so it holds its last text otherwise.
        if (!_Logic._IsTime)
            return;

        //实时计时器
        _View._TextTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}",_Logic.hour,_Logic.minute,_Logic.second);
    }
    public void IsShowAgainGame(int i,int bulletNum,int itemNum,int otherWin,int ownWin)//进去是好,已接受 1   未比赛  未接受 2   对方离开 3
    {
        Debug.LogError("i= "+i);
        // The same index i goes to both the background and the rematch-button controllers, so the
        // two always switch together; the four counters are then written as plain integer text.
        _View._CtrlBg.selectedIndex = i;
        _View._CtrlShowAgainBtn.selectedIndex = i;
        _View._TxtBulletNum.text = bulletNum.ToString();
        _View._TxtItemNum.text = itemNum.ToString();
        _View._TxtOtherWin.text = otherWin.ToString();
        _View._TxtOwnWin.text = ownWin.ToString();
    }
    public void IsOnClickAgain(int i)//是否点击继续比赛  1接受  2不接受
    {
        // Value 1 shows the again button as selected and blocks sending; any other value clears
        // the selection and lets the next click send the rematch request.
        if(i == 1)
        {
            _IsComeAgain = false;
            _View._ComeAgainBtn.selected = true;
        }
        else
        {
            _IsComeAgain = true;
            _View._ComeAgainBtn.selected = false;
        }
    }
    public void OnAgainClick()
    {
        // The flag is not reset after sending, so each click sends the message again until
        // IsOnClickAgain(1) is called.
        if(_IsComeAgain)
        NetEvent._Instant.SendData("OneAgainGame");
    }
    //设置当前血量
    public void SetCurrentHp(Player player) {
        _Logic.SetCurrentHp(_View._HpText, player);
    }

    //玩家（左，右）头像
    public void SetPlayersInitialize(List<GameObject> friendList, List<GameObject> enemyList) {
        _Logic.SetFriendHead(_View._FriendHBtn, friendList);
        _Logic.SetEnemyHead(_View._EnemyHBtn, enemyList);
    }

    //当前玩家技能按钮初始化
    public void SetCurrentPlayerInitialize(Player player) {
        _Logic.SetSuperSkillLoader(_View._SuperSkillButton, _View._CoolingLoader, player);
    }

    //设置道具图标
    public void SetItemLoader(string iconPath) {
        _Logic.SetItemLoader(_View._ItemButton, iconPath);
    }

    //设置技能，道具冷却时间
    public void CoolingDown(int index, float value,string valueStr) {
        // Passes the cooldown controller, loader and text together with the caller's index, fill
        // value and display string; the logic decides how these map onto the widgets.
        _Logic.CoolingDown(_View._CoolingCon, _View._CoolingLoader, _View._CoolingText, index, value, valueStr);
    }
    public void CoolingDownDash(int index, float value, string valueStr)
    {
        _Logic.CoolingDownDash(_View._DashBtn, index, value, valueStr);
    }
    //道具点击
    private void OnItemClick() {
        _Logic.OnItemClick();
    }

    //技能按钮按下Begin
    public void OnSuperButtonTouchBegin() {
        _Logic.OnSuperButtonTouchBegin(_View._ShowCancelCon);
    }

    //技能按钮按下中Move
    public void OnSuperButtonTouchMove() {
        _Logic.OnSuperButtonTouchMove(_View._CancelConButton);
    }

    //技能按钮抬起End
    public void OnSuperButtonTouchEnd() {
        _Logic.OnSuperButtonTouchEnd(_View._ShowCancelCon);
    }

    //返回头像编号
    public string ReturnHeadIndex() {
        return _Logic.ReturnHeadIndex(_View._FriendHBtn, _View._EnemyHBtn);
    }

    //返回取消为真
    public bool IsCancelBool() {
        return _Logic.IsCancelBool();
    }

    public bool IsClickSkillBool() {
        return _Logic.IsClickSkillBool();
    }

    //点击发射技能 , 确认  -  false， 取消 - true
    public void IsConform(bool isCancel) {
        _Logic.IsConform(isCancel);
    }

    //显示结果
    public void ShowResult(int index) {
        _Logic.ShowResult(_View._ShowResultCon, index);
        
    }

    //点击ShowResult，开始动画。动画结束显示计时器
    public void OnShowResultClick() {
        _Logic.OnShowResultClick();
    }

    private void OnOptionsClick() {
        // Only the options handler plays the click sound here; the other handlers in this class
        // play none themselves.
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.OnOptionsClick();
    }
    private void OnBackMenuClick()
    {
        _Logic.OnBackMenuClick();
    }
    private void OnClickSquat()
    {
        _Logic.OnClickSquat();
    }
}
