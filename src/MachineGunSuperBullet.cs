/*
 * Makes a timed zone that snaps colliding objects onto its Pos child. Start reparents it under the
 * BulletParent object and destroys it after _DestroyTime seconds. On trigger entry a player
 * model's parent is moved to Pos's x and z, keeping the model's height, and the shot sound plays.
 * Layer-11 colliders are moved the same way, keeping their own height.
 */
using UnityEngine;

public class MachineGunSuperBullet : MonoBehaviour {

    private Transform _Pos;

    public float _DestroyTime = 10f;

    // Use this for initialization
    void Start ()
    {
        _Pos = transform.Find("Pos").transform;
        transform.SetParent(GameObject.Find("BulletParent").transform);
        Destroy(this.gameObject, _DestroyTime);
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            other.transform.parent.position = new Vector3(_Pos.position.x, other.transform.position.y, _Pos.position.z);
            SetShootAudio();
        }
        if(other.gameObject.layer == 11)
        {
            other.transform.position = new Vector3(_Pos.position.x, other.transform.position.y, _Pos.position.z);
        }
    }
    /// <summary>
    /// 播放炮弹音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(this.GetComponent<BulletData>()._AudioShootName))//如果炮弹音效为空。就返回。不执行任何东西
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect(this.GetComponent<BulletData>()._AudioShootName).transform.position = this.transform.position;
    }
}
