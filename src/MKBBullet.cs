/*
 * Drives an attack object that lives for one pass of its animation. Start finds the player with
 * the bullet's ID, hides that player's weapon object and parents itself to the player's shoot
 * point. Update watches the animator and, once the clip finishes, shows the weapon again and
 * destroys itself. While it lives, trigger contacts damage buildings and enemy players.
 */
using System.Collections.Generic;
using UnityEngine;

public class MKBBullet : MonoBehaviour
{
    private BulletData _BulletData;
    private GameObject _SameWeapon;//和炮弹ID相同的武器
    private Transform _SameIDPlayerShootPos;//和炮弹ID相同的游戏游戏物体的发射点
    private AnimatorStateInfo _Info;//当前动画器结束标识
    /// <summary>
    /// Players already damaged by this object; each player is hit at most once per lifetime.
    /// </summary>
    private List<Player> _InPlayer = new List<Player>();//存有在范围内的玩家
    // Use this for initialization
    void Start ()
    {
        _BulletData = GetComponent<BulletData>();
        _SameWeapon = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).GetComponent<PlayerOptions>()._PlayerParts._Weapon;
        _SameIDPlayerShootPos = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");//得到和炮弹ID相同的游戏物体的位置
        if (_SameIDPlayerShootPos != null)
        {
            //跟随和炮弹ID相同的球车
            transform.SetParent(_SameIDPlayerShootPos);
            transform.localPosition = Vector3.zero;
        }
        if (_SameWeapon != null)
        {
            _SameWeapon.SetActive(false);
        }
        SetShootAudio();
    }

    /// <summary>
    /// 播放炮弹音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))//如果炮弹音效为空。就返回。不执行任何东西
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = this.transform.position;
    }

    private void Update()
    {
        _Info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);//得到当前动画状态
        // normalizedTime reaches 1 at the end of the first play of the layer-0 state; the weapon
        // must be shown again here because Start hid it.
        if (_Info.normalizedTime >= 1)//当动画结束
        {
            if (_SameWeapon != null)
            {
                _SameWeapon.SetActive(true);
            }
            Destroy(gameObject);//销毁自己
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)//碰撞到的是建筑
        {
            BuildingAction ba = other.GetComponent<BuildingAction>();
            // Buildings are not remembered, so every new trigger entry with a living building
            // deals a fixed 100 damage.
            if (!ba._IsDie)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = ba.transform.position;
                BulletManager._Instance.BuildDamage(100, ba, _BulletData._ID);
            }

        }
        if (other.gameObject.tag == "PlayerModelTag")//碰撞到玩家物体
        {
            Player player = other.transform.parent.GetComponent<Player>();//碰撞到的玩家
            // Skips teammates, dead players, players flagged _IsCollisionBullet and anyone already
            // in _InPlayer.
            if (player._Team != _BulletData._Team && !player._PlayerState._IsDie && !player._PlayerState._IsCollisionBullet && !_InPlayer.Contains(player))//不是一个阵营并且也没在范围内
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = player.transform.position;
                BulletManager._Instance.PlayerDamage(_BulletData,player, _BulletData._Damage);
                _InPlayer.Add(player);
            }       
        }

            
     }

}
