/*
 * Moves a spawned bullet forward each frame while its BulletData allows it, and plays its shoot
 * sound once on start. When it touches a player model, it gives that player a 5-second
 * "ChickenPan_SuperBullet" buff through BulletManager, plays the hit sound at the player and
 * destroys itself. A player who already holds that skill buff is ignored, and the bullet keeps
 * flying. Leaving the plane collider moves the bullet to the mirrored point on the other side and
 * adds one to its loop count.
 */
using UnityEngine;

public class ChickPanSuperBullet : MonoBehaviour
{
    /// <summary>
    /// 子弹数据
    /// </summary>
    private BulletData _BulletData;
    // Use this for initialization
    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        transform.SetParent(GameObject.Find("BulletParent").transform);
        SetShootAudio();
    }
    /// <summary>
    /// 发射音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }
    /// <summary>
    /// 触发器
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            // The player's components sit on the parent of the tagged model collider, so both the
            // buff check and the buff target read other.transform.parent.
            if (other.transform.parent.GetComponent<PlayerBuff>()._SkillBuffList.Contains("ChickenPan_SuperBullet"))
            {
                return;
            }
            BulletManager._Instance.ChickenPanSuperBulletBuff(other.transform.parent.GetComponent<Player>(), "ChickenPan_SuperBullet", 5f);
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = other.transform.parent.transform.position;
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// 出界检测
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlanelModel")
        {
            // Negating x and z mirrors the bullet through the world's vertical axis: leaving at
            // (5, 1, -3) puts it at (-5, 1, 3).
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount++;
        }
    }
}
