/*
 * Makes a shot that rides on its owner's shoot point and destroys other-team objects in front of
 * it. Start finds the player whose ID matches the bullet's and parents the object to that player's
 * shoot position at zero local offset. It then schedules its destruction after _KeepTime seconds
 * and plays the shot sound. The trigger handler destroys any layer-11 collider carrying another
 * team's BulletData that lies within _Angle of its forward.
 */
using UnityEngine;

public class MASASSuperBullet : MonoBehaviour {

	private BulletData _BulletData;
    private Transform _Parent;

    public float _Angle = 90;
    public float _KeepTime=5;

	// Use this for initialization
	void Start ()
    {
        _BulletData = GetComponent<BulletData>();
        if (BattleManager._Instance!=null)
        {
            //获得和炮弹ID相同的玩家游戏物体
            _Parent = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");
            //将此游戏物体放到玩家子物体中
            this.transform.SetParent(_Parent);
            //本地坐标设置为0
            this.transform.localPosition = Vector3.zero;
        }
        Destroy(this.gameObject,_KeepTime);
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

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            BulletData otherBulletData = other.GetComponent<BulletData>();

            if (otherBulletData != null && otherBulletData._Team != _BulletData._Team)
            {
                //碰撞点到自己的向量
                Vector3 a = other.transform.position - this.transform.position;
                //计算夹角
                float angle = Vector3.Angle(a,this.transform.forward);
                if (angle <= _Angle)
                {
                    AudioManager._Instance.BattleSoundEffect("ting").transform.position = this.transform.position;
                    Destroy(other.gameObject);
                }
            }

           

            
        }
    }


}
