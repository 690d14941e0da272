/*
 * Acts as the scene-wide hub that bullet and shooter scripts call to apply effects. Awake stores
 * the instance in _Instance, so the last one to wake is the one used. Player damage, the
 * big-monkey hit and spawn requests become network messages through NetEvent. Building damage,
 * miss range, speed buffs, debuffs and skill buffs are forwarded directly to the target's own
 * methods.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    public static BulletManager _Instance;

    private void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// 普通攻击 玩家受伤
    /// </summary>
    /// <param name="bulletData">子弹自身属性</param>
    /// <param name="beAttackPlayer">被攻击的目标</param>
    public void PlayerDamage(BulletData bulletData, Player beAttackPlayer, float damage)
    {
        // Only the client whose local ID matches the bullet's ID reports the hit, and invincible
        // targets get no message.
        if (bulletData._ID == GameMag._Instant._Id)
        {
            if (!beAttackPlayer._PlayerState._IsInvincible)
            {
                NetEvent._Instant.SendData("Hit", beAttackPlayer._Id, damage);
            }
        }
    }

    /// <summary>
    /// 建筑被攻击
    /// </summary>
    /// <param name="bulletData"></param>
    /// <param name="buildingAction"></param>
    public void BuildDamage(BulletData bulletData, BuildingAction buildingAction, string id)
    {
        // Unlike PlayerDamage there is no owner check here, so GetHurt runs on every client that
        // calls it.
        buildingAction.GetHurt(bulletData._Damage, id);
    }

    /// <summary>
    /// 建筑受伤
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="buildingAction"></param>
    /// <param name="id"></param>
    public void BuildDamage(float damage, BuildingAction buildingAction, string id)
    {
        buildingAction.GetHurt(damage, id);
    }

    /// <summary>
    /// 子弹其他伤害
    /// </summary>
    public void BulletExtraDamage(BulletData bulletData, Transform other)
    {
        // Bullets without an extra effect leave _OtherDamage null, and then nothing happens.
        if (bulletData._OtherDamage != null)
        {
            bulletData._OtherDamage(other);
        }
    }

    /// <summary>
    /// 失明
    /// </summary>
    public void MissRange(Player player)
    {
        player.MissRange();
    }

    /// <summary>
    /// 速度╮
    /// </summary>
    public void SpeedBuff(Player otherPlayer, string keyDic, float valueDic, float keepTime)
    {
        otherPlayer.BuffSpeedList(keyDic, valueDic, keepTime);
    }

    public void SpeedBuff(Player otherPlayer, bool isadd, string keyDic, float valueDic)
    {
        otherPlayer.BuffSpeedList(isadd, keyDic, valueDic);
    }

    /// <summary>
    /// 大麦克伤害
    /// </summary>
    public void MKBDiaup(Player beAttackPlayer, Vector3 pos, BulletData bulletData)
    {
        if (bulletData._ID == GameMag._Instant._Id)
        {
            if (!beAttackPlayer._PlayerState._IsInvincible)
            {
                // Sends the BigMonkey message with the hit position, then a Hit message with the
                // bullet's full damage, then plays the attack sound at the target.
                NetEvent._Instant.SendData("BigMonkey", beAttackPlayer._Id, pos.x, pos.y, pos.z);
                NetEvent._Instant.SendData("Hit", beAttackPlayer._Id, bulletData._Damage);
                AudioManager._Instance.BattleSoundEffect(bulletData._AudioAttackName).transform.position = beAttackPlayer.transform.position;
            }
        }
    }

    /// <summary>
    /// 冰法超级子弹 debuff
    /// </summary>
    public void IceWandSuperBulletDebuff(Player otherPlayer, bool isCanRotation, bool isCanShoot, string type)
    {
        // The flags are negated before forwarding: passing isCanRotation false calls
        // CanRotationList(true, type).
        otherPlayer.CanRotationList(!isCanRotation, type);
        otherPlayer.CanShootList(!isCanShoot, type);
    }

    /// <summary>
    /// 冰法召唤物子弹 减速
    /// </summary>
    public void IceWandBullet3Speed(GameObject obj, Vector3 pos, Quaternion qua)
    {
        SendNetCreateObtject(obj, pos, qua);
    }

    /// <summary>
    /// 鸡盘枪超级子弹 buff
    /// </summary>
    /// <param name="player"></param>
    public void ChickenPanSuperBulletBuff(Player player, string type, float keeptime)
    {
        player.SkillBuffList(keeptime, type);
    }

    /// <summary>
    /// 激光枪超级子弹 debuff
    /// </summary>
    /// <param name="keeptime"></param>
    public void LaserGunSuperBulletEffect(string id, float keeptime)
    {
        NetEvent._Instant.SendData("LaserGun", id, keeptime);
    }

    /// <summary>
    /// 机甲 冲刺效果
    /// </summary>
    /// <param name="keeptime"></param>
    public void Dash(float keeptime)
    {
        NetEvent._Instant.SendData("PlayerDash", keeptime);
    }

    /// <summary>
    /// 给服务器发送创建子弹消息
    /// </summary>
    public void SendNetCreateObtject(GameObject obj, Vector3 pos, Quaternion qua)
    {
        Vector3 qua_eul = qua.eulerAngles;
        // The prefab path is the text before the first underscore as a folder, followed by the
        // full name: Arrow_Level2 gives Arrow/Arrow_Level2, and a name with no underscore such as
        // Bomb gives Bomb/Bomb.
        string prefabs_path = string.Format("{0}/{1}", obj.name.Split(new char[] { '_' })[0], obj.name);
        // Position and rotation travel as six floats, with the rotation sent as euler angles in
        // degrees.
        NetEvent._Instant.SendData("Shooting", pos.x, pos.y, pos.z, qua_eul.x, qua_eul.y, qua_eul.z, prefabs_path);
    }

    public void SendNetCreateObtject(string objstr, Vector3 pos, Quaternion qua)
    {
        Vector3 qua_eul = qua.eulerAngles;
        // Sends the same message as the GameObject overload, for callers that hold only a bullet
        // type name, such as a reflected or released bullet.
        string prefabs_path = string.Format("{0}/{1}", objstr.Split(new char[] { '_' })[0], objstr);
        NetEvent._Instant.SendData("Shooting", pos.x, pos.y, pos.z, qua_eul.x, qua_eul.y, qua_eul.z, prefabs_path);
    }
}
