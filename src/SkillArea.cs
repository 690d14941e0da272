/*
 * Turns the skill joystick into an aim. While it is held, each frame places the first child of the
 * player's "SkillArea" object from the stick position and the type given to SetAttribute, and
 * reports the drag to GameMainPanelManager. Releasing fires the player's super bullet unless the
 * panel reports a cancel. _Player must be set before the touch, or the press is ignored.
 */
using UnityEngine;

/// <summary>
/// 技能摇杆（"Skill Joystick"）：按住时按摇杆方向把玩家的 SkillArea 瞄准点（第0个子物体）放到武器的技能范围内，
/// 并通知战斗界面；松开时若没有取消则释放超级子弹
/// </summary>
public class SkillArea : MonoBehaviour
{
    public GameObject _Player;          //本地玩家（Player.SwitchSkillArea设置）
    private ETCJoystick _Joystick;
    private SkillAreaType _SkillAreaType;
    private float _DefultSize;          //圆形范围半径
    private float _InnerSize;           //方向型技能瞄准点离玩家的距离
    private bool _IsPress;
    private Transform _Area;

    void Start()
    {
        _Joystick = GetComponent<ETCJoystick>();
        _Joystick.onTouchStart.AddListener(() => { OnSkillTouchStart(); });
        _Joystick.onTouchUp.AddListener(() => { OnSkillTouchUp(); });
    }

    public void SetAttribute(SkillAreaType skillAreaType, float defultSize, float innerSize, float angle)
    {
        _SkillAreaType = skillAreaType;
        _DefultSize = defultSize;
        _InnerSize = innerSize;
    }

    void Update()
    {
        if (!_IsPress)
            return;
        Vector3 dir = new Vector3(_Joystick.axisX.axisValue, 0, _Joystick.axisY.axisValue);
        if (dir != Vector3.zero)
        {
            // Capping the stick at length 1 keeps the aim point inside the range.
            if (dir.magnitude > 1)
                dir = dir.normalized;
            // For a circle type with radius 6, a half-tilted stick (length 0.5) puts the point 3
            // units from the player; every other type puts it _InnerSize away, in the stick's
            // direction.
            Transform point = _Area.GetChild(0);
            // 圆形类：瞄准点随摇杆在半径内移动；其余（箭头、扇形、矩形）只定方向
            if (_SkillAreaType.ToString().StartsWith("Circle"))
                point.position = _Player.transform.position + dir * _DefultSize;
            else
                point.position = _Player.transform.position + dir.normalized * _InnerSize;
            point.rotation = Quaternion.LookRotation(dir);
        }
        // This runs on every pressed frame, even when the stick is centred.
        GameMainPanelManager._Instance.OnSuperButtonTouchMove();
    }

    private void OnSkillTouchStart()
    {
        if (_Player == null)
            return;
        _IsPress = true;
        _Area = _Player.transform.Find("SkillArea");
        // With SkillAreaType.None the area stays hidden, but the press still counts and can still
        // fire on release.
        _Area.gameObject.SetActive(_SkillAreaType != SkillAreaType.None);
        GameMainPanelManager._Instance.OnSuperButtonTouchBegin();
    }

    private void OnSkillTouchUp()
    {
        // A release with no recorded press, such as one where no player was set at touch start,
        // does nothing.
        if (!_IsPress)
            return;
        _IsPress = false;
        GameMainPanelManager._Instance.OnSuperButtonTouchEnd();
        if (!GameMainPanelManager._Instance.IsCancelBool())
            _Player.GetComponent<Player>().PlayerSuperBulletShoot();
        _Area.gameObject.SetActive(false);
    }
}
