/*
 * Fires the AWP. Start plugs the three level shooters and the super-bullet shooter into the
 * Weapon's delegate slots, so Weapon picks the level and these methods only ask BulletManager to
 * spawn the bullet over the network and play the attack animation. The three levels share one
 * _ShootTime, so a shot at any level restarts the cooldown for all of them. The super shot skips
 * the cooldown and leaves it unchanged. Update passes the skill-confirm state to the main panel.
 */
using UnityEngine;

public class AWPShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;

    // Use this for initialization
    void Start()
    {
        _Weapon = GetComponent<Weapon>();

        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;

        _PlayerAM = GetComponent<AnimatorManager>();
    }

    private void Update()
    {
        // Only the weapon whose data ID matches the local player's ID drives the panel, so other
        // players' copies of this component do nothing here.
        if (_Weapon._WeaponData._ID == GameMag._Instant._Id)
        {
            if (GameMainPanelManager._Instance != null && GameMainPanelManager._Instance.IsClickSkillBool())
            {
                if (GameMainPanelManager._Instance._IndexConform == 2)
                {
                    GameMainPanelManager._Instance.IsConform(true);
                }
                else
                {
                    GameMainPanelManager._Instance.IsConform(false);
                }
            }
        }
    }

    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // Cooldown check: with _ShootSpeed 0.5 and a last shot at 10.0, a call at 10.4 is ignored
        // and one at 10.6 fires; the strict > means a call at exactly 10.5 is also ignored.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);

        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
