/*
 * At spawn, looks up the bullet's owner in whichever battle manager is in use. If that owner's
 * PlayerBuff lists ChickenPan_SuperBullet, it doubles the bullet's scale and damage once, so a
 * damage of 20 becomes 40.
 */
using UnityEngine;

public class BulletBuff : MonoBehaviour
{
    private BulletData _BD;
    private GameObject _SameIDPlayer;
    private PlayerBuff _PlayerBuff;

    private void Start()
    {
        _BD = GetComponent<BulletData>();

        if (GameMag._Instant.IsUseOneBattleManager())
        {
            _SameIDPlayer = OneBattleManager._Instance.GetSameIDPlayer(_BD._ID);
        }
        else
        {
            _SameIDPlayer = BattleManager._Instance.GetSameIDPlayer(_BD._ID);
        }

        // With no owner found, _PlayerBuff stays null and the bullet keeps its normal size and
        // damage.
        if (_SameIDPlayer != null)
        {
            _PlayerBuff = _SameIDPlayer.GetComponent<PlayerBuff>();
        }

        JudgeBuff();
    }

    /// <summary>
    /// 判断Buff 是否气缸
    /// </summary>
    private void JudgeBuff()
    {
        if (_PlayerBuff != null && _PlayerBuff._SkillBuffList.Contains("ChickenPan_SuperBullet"))
        {
            transform.localScale *= 2;
            _BD._Damage *= 2;
        }
    }

}
