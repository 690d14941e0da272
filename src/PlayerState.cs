/*
 * Plain serializable flag set shared by the player's components, written by PlayerBuff and
 * PlayerSpeedLimit; moving, rotating and shooting start allowed, and a _BuffMoveSpeed of 1 means
 * no speed change.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using FairyGUI;

[System.Serializable]
public class PlayerState    // 玩家模型状态
{
    public bool _IsDie;     // 玩家死亡
    public bool _IsInvincible;   // 玩家无敌
    public bool _IsCollisionBullet;  // 玩家是否是碰撞子弹
    public bool _IsShowMiniMap;      // 玩家是否在迷雾区
    public bool _IsMapBorder;        // 玩家是否在地图边缘
    public bool _IsOverSpeed;        // 玩家是否超速

    public bool _IsCanMove = true;      // 玩家可移动
    public bool _IsCanRotation = true;  // 玩家可旋转
    public bool _IsCanShoot = true;     // 玩家可射击

    public float _BuffMoveSpeed = 1;      // 玩家速度加成
}
