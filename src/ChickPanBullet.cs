/*
 * Makes a brief melee cone that lives for _KeepTime seconds, attached at the owner's
 * ShootPosition. Anything it touches counts only if it lies within _Angle degrees of the cone's
 * forward direction. Enemy non-super bullets are reflected back. Enemy players and live buildings
 * take the bullet's damage, with an attack sound.
 */
using UnityEngine;

public class ChickPanBullet : MonoBehaviour
{
    private BulletData _BulletData;
    /// <summary>
    /// Half-angle of the cone. Vector3.Angle returns 0 to 180, so with a value of 60 a target 45
    /// degrees off forward is hit and one at 70 degrees is not.
    /// </summary>
    public float _Angle;
    private Transform _SameIDPlayerShootPos;

    public float _KeepTime = 0.1f;

    private void Start()
    {
        _BulletData = GetComponent<BulletData>();

        Destroy(gameObject, _KeepTime);

        _SameIDPlayerShootPos = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");

        if (_SameIDPlayerShootPos != null)
        {
            // Following the shoot position keeps the cone in front of the owner while the owner
            // turns during its short life.
            transform.SetParent(_SameIDPlayerShootPos);
            transform.localPosition = Vector3.zero;
        }

        SetShootAudio();
    }

    /// <summary>
    /// 设置射击音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName)) { return; }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = transform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            BulletData otherBulletData = other.GetComponent<BulletData>();
            if (otherBulletData != null)
            {
                if (otherBulletData._Team != _BulletData._Team && otherBulletData._BulletLevelType != BulletLevelType.LevelSuper)
                {
                    Vector3 toTarget = other.transform.position - transform.position;
                    float angle = Vector3.Angle(toTarget, transform.forward);
                    if (angle <= _Angle)
                    {
                        // The reflected bullet starts at the incoming bullet's position and faces
                        // the opposite way: an incoming yaw of 30 leaves at 210.
                        Quaternion qua = Quaternion.Euler(0, other.transform.localEulerAngles.y + 180, 0);
                        // Only the owner's client sends the new bullet, but every client destroys
                        // the incoming one.
                        if (_BulletData._ID == GameMag._Instant._Id)
                        {
                            BulletManager._Instance.SendNetCreateObtject(otherBulletData._BulletType, other.transform.position, qua);
                        }
                        Destroy(other.gameObject);
                    }
                }
            }
        }

        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();

            // The angle test comes after the team, death and _IsCollisionBullet checks;
            // PlayerDamage further limits sending to the owner's client.
            if (other_player._Team != _BulletData._Team && !other_player._PlayerState._IsDie && !other_player._PlayerState._IsCollisionBullet)
            {
                Vector3 toTarget = other.transform.position - transform.position;
                float angle = Vector3.Angle(toTarget, transform.forward);
                if (angle <= _Angle)
                {
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = other_player.transform.position;
                    BulletManager._Instance.PlayerDamage(_BulletData, other_player, _BulletData._Damage);
                }
            }
        }

        if (other.gameObject.layer == 10)
        {
            BuildingAction build = other.GetComponent<BuildingAction>();
            if (!build._IsDie)
            {
                Vector3 toTarget = other.transform.position - transform.position;
                float angle = Vector3.Angle(toTarget, transform.forward);
                if (angle <= _Angle)
                {
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = build.transform.position;
                    // Building damage goes through BuildDamage, which has no owner check.
                    BulletManager._Instance.BuildDamage(_BulletData, build, _BulletData._ID);
                }
            }
        }
    }
}
