/*
 * Absorbs bullets and releases them later. While its collider exists, every non-super bullet that
 * enters is recorded by its type name and destroyed. After _KeepTime, DestroySelf removes the
 * collider and sets _IsTime. Update then re-fires the recorded types from the current position at
 * random yaws and empties the list, and the coroutine destroys the object once the list is empty.
 * The object keeps moving forward throughout while _IsCanMove is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AntimatterGunSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    private bool _IsTime;

    public float _KeepTime = 6f;
    public List<string> _InBullet = new List<string>();

    private void Start()
    {
        _BulletData = GetComponent<BulletData>();

        transform.SetParent(GameObject.Find("BulletParent").transform);

        Invoke("DestroySelf", _KeepTime);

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

    private void Update()
    {
        if (_IsTime && _InBullet.Count > 0)
        {
            for (int i = 0; i < _InBullet.Count; i++)
            {
                // Only the owner's client sends the spawn requests, but every client clears its
                // list so its own coroutine can finish.
                if (_BulletData._ID == GameMag._Instant._Id)
                {
                    // The int overload of Random.Range gives a whole-number yaw from 0 to 359.
                    BulletManager._Instance.SendNetCreateObtject(_InBullet[i], transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
                }

                _InBullet.Remove(_InBullet[i]);
            }
        }

        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            BulletData otherBulletData = other.GetComponent<BulletData>();
            if (otherBulletData._BulletLevelType != BulletLevelType.LevelSuper)
            {
                _InBullet.Add(otherBulletData._BulletType);
                Destroy(other.gameObject); 
            }
        }
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    private void DestroySelf()
    {
        StartCoroutine(DestroySelfIE());
    }

    IEnumerator DestroySelfIE()
    {
        Destroy(GetComponent<Collider>());

        _IsTime = true;

        yield return new WaitUntil(() =>
        {
            return _InBullet.Count <= 0;
        });

        Destroy(gameObject);
    }
}
