/*
 * Holds the battle panel's logic: a running clock, the local player's HP, team head icons, skill
 * and item icons, cooldown displays, the super-skill cancel state and the result pages. Button
 * handlers pass the player's input to the local role's Player component or to the options panels.
 * The touch handlers set the skill flags, and IsCancelBool and IsClickSkillBool read them back.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
/// <summary>
/// 战斗界面逻辑：计时器、血量、头像、技能与道具图标、冷却、技能取消、结果，以及按钮要做的事
/// </summary>
public class GameMainPanelLogic : MonoBehaviour {
    public int hour;                    //公共计时器 时
    public int minute;                  //分
    public int second;                  //秒
    public bool _IsTime = true;         //本局计时器是否在走（死亡时由Player停下）
    public int _CountTime;              //本局用时（秒）
    private float _TimeSpend;
    private bool _IsClickSkill;         //技能摇杆按下中
    private bool _IsCancel;             //技能取消

    void Update() {
        // After 3725.4 s the clock reads 1:02:05. Once _IsTime is false, _CountTime stops at its
        // last value while hour, minute and second keep running.
        _TimeSpend += Time.deltaTime;
        int time = (int)_TimeSpend;
        hour = time / 3600;
        minute = time % 3600 / 60;
        second = time % 60;
        if (_IsTime)
            _CountTime = time;
    }

    //把技能摇杆放到技能按键的圆圈上（FairyGUI坐标原点在左上，屏幕坐标在左下）
    public void SetSkillJoyPosition(GButton superSkillButton, Transform skillJoy) {
        Vector2 pos = superSkillButton.LocalToGlobal(new Vector2(superSkillButton.width / 2, superSkillButton.height / 2));
        // FairyGUI measures y from the top and screen space measures it from the bottom, so on a
        // 1080-pixel-high screen a button centre at y 900 maps to 180.
        skillJoy.position = new Vector3(pos.x, Screen.height - pos.y, 0);
    }

    //只显示本地玩家的血量
    public void SetCurrentHp(GTextField hpText, Player player) {
        if (player._Id != GameMag._Instant._Id)
            return;
        hpText.text = string.Format("{0}/{1}", player._PlayerHp, player._Weapon._WeaponData._PlayerHp);
    }

    public void SetFriendHead(GButton[] friendHBtn, List<GameObject> friendList) {
        SetHead(friendHBtn, friendList);
    }

    public void SetEnemyHead(GButton[] enemyHBtn, List<GameObject> enemyList) {
        SetHead(enemyHBtn, enemyList);
    }

    //头像：武器图标和玩家id，多余的头像隐藏
    private void SetHead(GButton[] heads, List<GameObject> list) {
        for (int i = 0; i < heads.Length; i++) {
            // With three head buttons and two players, the third button is hidden and only the
            // first two get an icon and an id.
            heads[i].visible = i < list.Count;
            if (i < list.Count) {
                Player player = list[i].GetComponent<Player>();
                heads[i].icon = string.Format("Textures/WeaponIcon/{0}", player._Weapon._WeaponData._WeaponType);
                heads[i].title = player._Id;
            }
        }
    }

    public void SetSuperSkillLoader(GButton superSkillButton, GLoader coolingLoader, Player player) {
        // The button and the cooldown loader share one icon, so the fill that CoolingDown sets
        // covers the same picture.
        string icon = "Textures/SuperBulletIcon/" + player._Weapon._WeaponData._WeaponType;
        superSkillButton.icon = icon;
        coolingLoader.url = icon;
    }

    //道具栏为 "NULL" 或空时显示空图标
    public void SetItemLoader(GButton itemButton, string iconPath) {
        if (iconPath == "NULL" || iconPath == string.Empty)
            itemButton.icon = "Textures/Other/EmptyIcon";
        else
            itemButton.icon = "Textures/ItemIcon/" + iconPath;
    }

    //index 1 冷却中，0 冷却结束；value 为剩余比例
    public void CoolingDown(Controller coolingCon, GLoader coolingLoader, GTextField coolingText, int index, float value, string valueStr) {
        coolingCon.selectedIndex = index;
        coolingLoader.fillAmount = value;
        coolingText.text = valueStr;
    }

    public void CoolingDownDash(GButton dashBtn, int index, float value, string valueStr) {
        // The dash button shows the remaining time only while cooling (index 1) and shows an empty
        // title otherwise.
        dashBtn.title = index == 1 ? valueStr : string.Empty;
    }

    public void OnItemClick() {
        // This handler and OnClickSquat do nothing when there is no local role.
        if (GameMag._Instant._RoleObj != null)
            GameMag._Instant._RoleObj.GetComponent<Player>().PlayerItem();
    }

    public void OnClickSquat() {
        if (GameMag._Instant._RoleObj != null)
            GameMag._Instant._RoleObj.GetComponent<Player>().PlayerDash();
    }

    //选项面板：新手场景页2（NewBattleButton），战斗页1（QuitBattleButton）
    public void OnOptionsClick() {
        FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(GameMag._Instant._ModelSceneName == "NewPlayerScene" ? 2 : 1);
    }

    public void OnBackMenuClick() {
        FindObjectOfType<OptionPanelLogic>().OnQuitBattleClick();
    }

    //技能摇杆按下：显示取消按钮
    public void OnSuperButtonTouchBegin(Controller showCancelCon) {
        showCancelCon.selectedIndex = 1;
        _IsClickSkill = true;
        // Each new press clears the cancel flag, so a cancel from an earlier drag does not carry
        // over.
        _IsCancel = false;
    }

    //拖动中：取消按钮处于 over(2) 时为取消
    public void OnSuperButtonTouchMove(Controller cancelConButton) {
        // The cancel button's current page is also copied into GameMainPanelManager's
        // _IndexConform.
        GetComponent<GameMainPanelManager>()._IndexConform = cancelConButton.selectedIndex;
        _IsCancel = cancelConButton.selectedIndex == 2;
    }

    public void OnSuperButtonTouchEnd(Controller showCancelCon) {
        showCancelCon.selectedIndex = 0;
        _IsClickSkill = false;
    }

    //选中的头像按键名（FH_i / EH_i），没有则为空
    public string ReturnHeadIndex(GButton[] friendHBtn, GButton[] enemyHBtn) {
        // Friendly heads are checked first, so if heads on both sides are selected, the friendly
        // head's name is returned.
        foreach (GButton head in friendHBtn)
            if (head.selected) return head.name;
        foreach (GButton head in enemyHBtn)
            if (head.selected) return head.name;
        return string.Empty;
    }

    public bool IsCancelBool() {
        return _IsCancel;
    }

    public bool IsClickSkillBool() {
        return _IsClickSkill;
    }

    //确认 - false，取消 - true
    public void IsConform(bool isCancel) {
        // Lets a caller overwrite the cancel flag that dragging set.
        _IsCancel = isCancel;
    }

    //1 胜利，2 失败
    public void ShowResult(Controller showResultCon, int index) {
        showResultCon.selectedIndex = index;
    }

    //关闭结果，显示计时结算页（有 backMenuBtn）
    public void OnShowResultClick() {
        GameMainPanelView view = GetComponent<GameMainPanelView>();
        // Hides the result page, then switches the time controller to page 1.
        view._ShowResultCon.selectedIndex = 0;
        view._CtrlTime.selectedIndex = 1;
    }
}
