/*
 * Tracks the player's named and timed status effects and turns them into flags and a speed factor
 * on the shared PlayerState. Each effect keeps a list of active sources. The public methods add a
 * named source once or remove it, while the coroutine versions add and later remove one fixed
 * token, so overlapping timers stack. After every change the matching PlayerState field is
 * recomputed from whether the list is empty. Speed sources multiply into _BuffMoveSpeed, and skill
 * sources switch Player abilities on their first add and last removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using FairyGUI;

public class PlayerBuff : MonoBehaviour      // 玩家BUFF
{

    private Player _Player;
    private PlayerState _PlayerState;

    /// <summary>
    /// Any entry makes the player invincible; entries are source names or the coroutine token.
    /// </summary>
    public List<string> _InvincibleList = new List<string>();      // 无敌的BUFF列表
    /// <summary>
    /// Any entry sets _IsCollisionBullet.
    /// </summary>
    public List<string> _CollisionBulletList = new List<string>();     // 子弹碰撞列表
    /// <summary>
    /// Unlike the invincible and bullet lists, an entry here blocks: movement is allowed only while
    /// the list is empty, and the same holds for rotation and shooting.
    /// </summary>
    public List<string> _CanMoveList = new List<string>();      // 是否可以移动
    public List<string> _CanRotationList = new List<string>();  // 是否可以旋转
    public List<string> _CanShootList = new List<string>();     // 是否可以射击

    /// <summary>
    /// Counts speed sources started by the coroutine; a type appears once per running timer, while
    /// _BuffSpeedDic holds one factor per type.
    /// </summary>
    public List<string> _BuffSpeedList = new List<string>();    // 玩家移动速度加成列表
    public Dictionary<string, float> _BuffSpeedDic = new Dictionary<string, float>();

    public List<string> _SkillBuffList = new List<string>();    // 玩家技能BUFF类型

    void Awake()
    {
        _Player = this.GetComponent<Player>();
        // _PlayerState is read from Player once; since PlayerState is a class, every method here
        // writes into that same shared object.
        _PlayerState = this.GetComponent<Player>()._PlayerState;
    }

    //玩家无敌
    #region Invincible
    public void InvincibleList(bool isAdd, string type)      // 无敌状态
    {
        // Named sources are added only once, so one removal undoes any number of adds of the same
        // type; removing an absent type changes nothing.
        if (isAdd)
        {
            if (!_InvincibleList.Contains(type))
            {
                _InvincibleList.Add(type);
            }
        }
        else
        {
            _InvincibleList.Remove(type);
        }
        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }
    /// <summary>
    /// Must run through StartCoroutine. Each running copy adds its own token, so with two
    /// overlapping 3-second timers, invincibility ends only when the later one finishes.
    /// </summary>
    public IEnumerator InvincibleListIE(float keeptime)    // 无敌状态协程
    {
        AddOrRemoveInvincibleList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveInvincibleList(false);
    }
    private void AddOrRemoveInvincibleList(bool isadd)    // 添加或者移除无敌列表
    {
        if (isadd)
        {
            _InvincibleList.Add("string");
        }
        else
        {
            _InvincibleList.Remove("string");
        }
        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }
    #endregion
    //子弹碰撞ToolTip
    #region CollisionBullet
    public void CollisionBulletList(bool isAdd, string type)       // 子弹碰撞状态
    {
        if (isAdd)
        {
            if (!_CollisionBulletList.Contains(type))
            {
                _CollisionBulletList.Add(type);
            }
        }
        else
        {
            _CollisionBulletList.Remove(type);
        }
        _PlayerState._IsCollisionBullet = ReturnListBool(_CollisionBulletList);
    }
    public IEnumerator CollisionBulletListIE(float keeptime)   // 子弹状态碰撞协程
    {
        AddOrRemoveCollisionBulletList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCollisionBulletList(false);
    }
    private void AddOrRemoveCollisionBulletList(bool isadd)   // 添加或者移除子弹碰撞列表
    {
        if (isadd)
        {
            _CollisionBulletList.Add("string");
        }
        else
        {
            _CollisionBulletList.Remove("string");
        }
        _PlayerState._IsCollisionBullet = ReturnListBool(_CollisionBulletList);
    }
    #endregion
    //可移动ToolTip
    #region CanMove
    public void CanMoveList(bool isAdd, string type)    // 可以移动
    {
        if (isAdd)
        {
            if (!_CanMoveList.Contains(type))
            {
                _CanMoveList.Add(type);
            }
        }
        else
        {
            _CanMoveList.Remove(type);
        }
        // Negated: a single blocking source in the list sets _IsCanMove to false.
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }
    public IEnumerator MoveListIE(float keeptime)    // 可移动协程
    {
        AddOrRemoveCanMoveList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanMoveList(false);
    }
    private void AddOrRemoveCanMoveList(bool isAdd)    // 添加或者移除列表
    {
        if (isAdd)
        {
            _CanMoveList.Add("string");
        }
        else
        {
            _CanMoveList.Remove("string");
        }
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }
    #endregion
    //可旋转ToolTip
    #region CanRotation
    public void CanRotationList(bool isAdd, string type)        // 可以旋转
    {
        if (isAdd)
        {
            if (!_CanRotationList.Contains(type))
            {
                _CanRotationList.Add(type);
            }
        }
        else
        {
            _CanRotationList.Remove(type);
        }
        _PlayerState._IsCanRotation = !ReturnListBool(_CanRotationList);
    }
    public IEnumerator RotationListIE(float keeptime)  // 可旋转协程
    {
        AddOrRemoveCanRotationList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanRotationList(false);
    }
    private void AddOrRemoveCanRotationList(bool isAdd)   // 添加或者移除列表
    {
        if (isAdd)
        {
            _CanRotationList.Add("string");
        }
        else
        {
            _CanRotationList.Remove("string");
        }
        _PlayerState._IsCanRotation = !ReturnListBool(_CanRotationList);
    }
    #endregion
    //可射击ToolTip
    #region CanShoot
    public void CanShootList(bool isAdd, string type)     // 可以射击
    {
        if (isAdd)
        {
            if (!_CanShootList.Contains(type))
            {
                _CanShootList.Add(type);
            }
        }
        else
        {
            _CanShootList.Remove(type);
        }
        _PlayerState._IsCanShoot = !ReturnListBool(_CanShootList);

    }
    public IEnumerator CanShootListIE(float keeptime) // 可射击协程
    {
        AddOrRemoveCanShootList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanShootList(false);
    }
    private void AddOrRemoveCanShootList(bool isAdd)// 添加或者移除可射击列表
    {
        if (isAdd)
        {
            _CanShootList.Add("string");
        }
        else
        {
            _CanShootList.Remove("string");
        }
        _PlayerState._IsCanShoot = !ReturnListBool(_CanShootList);
    }
    #endregion
    //速度提升ToolTip
    #region BuffSpeed
    public void BuffSpeedList(bool isAdd, string type, float speed)           // 运动速度加成
    {
        // Replaces any factor already stored for the type; removal drops the type even while
        // coroutine timers for it are still running.
        if (isAdd)
        {
            if (_BuffSpeedDic.ContainsKey(type))
            {
                _BuffSpeedDic[type] = speed;
            }
            else
            {
                _BuffSpeedDic.Add(type, speed);
            }
        }
        else
        {
            _BuffSpeedDic.Remove(type);
        }
        SpeedBuffValue();
    }
    public IEnumerator BuffSpeedListIE(string type, float speed, float keeptime)//运动速度加成协程
    {
        AddOrRemoveBuffSpeedList(true, type, speed);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveBuffSpeedList(false, type, speed);
    }
    private void AddOrRemoveBuffSpeedList(bool isadd, string type, float speed)   // 添加或者移除列表
    {
        // The first running timer of a type fixes its factor, later timers only add to the count,
        // and the factor is dropped when the last of them ends. Example: two "Haste" timers
        // started with 1.5 and then 2.0 keep 1.5 until both finish.
        if (isadd)
        {
            _BuffSpeedList.Add(type);
            if (!_BuffSpeedDic.ContainsKey(type))
            {
                _BuffSpeedDic.Add(type, speed);
            }
        }
        else
        {
            _BuffSpeedList.Remove(type);
            if (!_BuffSpeedList.Contains(type))
            {
                _BuffSpeedDic.Remove(type);
            }
        }
        SpeedBuffValue();
    }
    #endregion
    //速度BUFF加成
    private void SpeedBuffValue()
    {
        // Factors multiply: 1.5 and 0.8 give 1.2, and with no sources the factor stays 1, meaning
        // no change.
        float buff = 1;
        if (_BuffSpeedDic.Count > 0)
        {
            foreach (float item in _BuffSpeedDic.Values)
            {
                buff *= item;
            }
        }
        else
        {
            buff = 1;
        }
        _PlayerState._BuffMoveSpeed = buff;
    }
    //玩家技能BuffList
    #region SkillBuff
    public void SkillBuffList(bool isAdd,string type)
    {
        // Changes the list without calling JudgeSkillBuffList, so no Player ability is switched
        // from here.
        if (isAdd)
        {
            if (!_SkillBuffList.Contains(type))
            {
                _SkillBuffList.Add(type);
            }
        }
        else
        { 
            _SkillBuffList.Remove(type);
        }
    }
    public IEnumerator SkillBuffListIE(float keeptime,string type)
    {
        AddOrRemoveSkillBuffList(true,type);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveSkillBuffList(false,type);
    }
    private void AddOrRemoveSkillBuffList(bool isadd, string type)
    {
        if (isadd)
        {
            // JudgeSkillBuffList runs before the add and after the remove, so it fires only when a
            // type changes between absent and present. With two overlapping timers of one type,
            // the ability turns on at the first start and off at the last end.
            JudgeSkillBuffList(true,type);
            _SkillBuffList.Add(type);
        }
        else
        {
            _SkillBuffList.Remove(type);
            JudgeSkillBuffList(false,type);
        }
    }
    #endregion
    //返回List是否有值
    private bool ReturnListBool(List<string> strList)
    {
        // True when the list has any entry.
        bool isFlag;
        if (strList.Count <= 0)
        {
            isFlag = false;
        }
        else
        {
            isFlag = true;
        }
        return isFlag;
    }

    // 判断并且执行技能
    private void JudgeSkillBuffList(bool isadd,string type)
    {
        // Acts only while the type is absent from the list; "ChickenPan_SuperBullet" is the only
        // type that calls into Player.
        if (!_SkillBuffList.Contains(type))
        {
            switch (type)
            {
                case "ChickenPan_SuperBullet":
                    _Player.ChickenPanSuperBulletBuff(isadd);
                    break;
                default:
                    break;
            }
        }
    }
}
