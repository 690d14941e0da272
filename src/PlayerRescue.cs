/*
 * Runs a dead player's rescue. Awake widens the capsule into a 5-unit trigger, shows the DieRange
 * object and creates a slider UI. While a living teammate stands in range with no enemy present,
 * the local instance counts up and sends the count over the network. The slider shows the received
 * count, and once it passes 600 the player revives, the collider is restored and this component
 * removes itself. A heartbeat sound plays on each instance while rescue conditions hold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using FairyGUI;
using UnityEngine.UI;

public class PlayerRescue : MonoBehaviour      // 玩家救援
{

    private CapsuleCollider _InitCapCder;          // 玩家碰撞体
    private GameObject _Audio;                 // 急救声音

    private Player _Player;             // 玩家
    private int _RescueCount;           // 救援计数
    /// <summary>
    /// Enemies currently inside the trigger; any entry stops counting until they leave through
    /// OnTriggerExit.
    /// </summary>
    private List<Player> _EnemyList = new List<Player>();
    private GameObject _DieRange;       // 死亡范围

    private GameObject _RescueSlider;   // 复活滑块
    private GComponent _This;
    public GSlider _RescueS;

    void Awake()
    {
        _RescueCount = 0;
        _Player = this.GetComponent<Player>();

        _InitCapCder = this.GetComponent<CapsuleCollider>();
        _InitCapCder.isTrigger = true;
        _InitCapCder.radius = 5f;

        _RescueSlider = Instantiate(PrefableManager._Instance.LoadPrefabsUI("PlayerRescueSlider"));
        _This = _RescueSlider.GetComponent<UIPanel>().ui;
        _RescueS = _This.GetChild("Player_S").asSlider;

        _DieRange = transform.Find("DieRange").gameObject;

        _DieRange.SetActive(true);

        _Player.ChangeMiniMapHead(true);
    }


    void Update()
    {
        _RescueSlider.transform.position = this.transform.position + new Vector3(-2.5f, 0.2f, 0);
        Revive();
    }

    // 救援范围检测
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            Player otherPlayer = other.GetComponent<Player>();

            if (otherPlayer._Team == _Player._Team && _EnemyList.Count <= 0 && !otherPlayer._PlayerState._IsDie)
            {
                if (_Audio == null)
                {
                    Debug.LogError("心跳，复活");
                    _Audio = AudioManager._Instance.BattleSoundEffect("heartbeat");
                    _Audio.transform.SetParent(this.transform);
                    _Audio.transform.localPosition = Vector3.zero;
                }
                else if (!_Audio.GetComponent<AudioSource>().isPlaying)
                {
                    _Audio.GetComponent<AudioSource>().Play();

                }
            }
            else
            {
                if (_Audio != null)
                {
                    Debug.LogError("心跳，停止");
                    _Audio.GetComponent<AudioSource>().Stop();
                }
            }

            // The heartbeat above runs on every instance, but only the local player's instance
            // counts and sends.
            if (_Player._Id != GameMag._Instant._Id) return;

            if (otherPlayer._Team == _Player._Team)
            {
                if (_EnemyList.Count <= 0 && !otherPlayer._PlayerState._IsDie)
                {
                    // Adds one per OnTriggerStay call, which Unity makes per physics step for each
                    // collider in range, so two helping teammates count twice as fast.
                    _RescueCount++;
                }
            }
            else
            {
                if (!_EnemyList.Contains(otherPlayer))
                {
                    _EnemyList.Add(otherPlayer);
                }
            }

            // Sent even when nothing changed, such as while an enemy is present.
            SendRescueCount(_RescueCount);

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            _EnemyList.Remove(other.GetComponent<Player>());
        }
    }
    // 复活
    private void Revive()
    {
        // The count reaches the slider only through ReceiveRescueCount, so revival waits for that
        // value to exceed 600; at least 601 counted steps are needed.
        if (_RescueS.value > 600)
        {
            _Player.PlayerRevive();
            _DieRange.SetActive(false);
            // Restores the normal solid collider size after the 5-unit rescue trigger.
            _InitCapCder.isTrigger = false;
            _InitCapCder.radius = 0.5f;

            Destroy(_RescueSlider);
            // Removes this component, so the rescue logic stops after one revival.
            Destroy(this);
        }
    }

    // 数据发送
    public void SendRescueCount(int count)
    {
        NetEvent._Instant.SendData("SheduleRevive", count);
    }
    // 数据接收
    public void ReceiveRescueCount(int count)
    {
        _RescueS.value = count;
    }
}
