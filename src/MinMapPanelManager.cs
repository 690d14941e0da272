/*
 * Singleton front for the minimap: Awake caches the view and logic, Start loads the map texture,
 * and SetInitialize and PlayerDeath pass the view's widget arrays into the logic together with the
 * player lists.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class MinMapPanelManager : MonoBehaviour {
    private MinMapPanelView _View;
    private MinMapPanelLogic _Logic;
    public static MinMapPanelManager _Instance;
    private void Awake()
    {
        _Instance = this;
        _View = GetComponent<MinMapPanelView>();
        _Logic = GetComponent<MinMapPanelLogic>();
	}
	// Use this for initialization
	void Start () {
        LoaderMinMap();

    }

    void LoaderMinMap()
    {
        _Logic.LoaderMinMap(_View._MinMapLoader);
    }

    public void SetInitialize(List<GameObject> friendList, List<GameObject> enemyList)
    {
        // Runs only after the view's Awake has filled its arrays; icons are set before the follow
        // links.
        _Logic.SetFriendMiniMapHead(_View._FriendLoader, friendList);
        _Logic.SetEnemyMiniMapHead(_View._EnemyLoader, enemyList);
        _Logic.SetFriendFollowPlayer(_View._FriendCom, _View._ShowFriendContro, friendList);
        _Logic.SetEnemyFollowPlayer(_View._EnemyCom, _View._ShowEnemyContro, enemyList);
    }

    //玩家死亡修改头像
    public void PlayerDeath(int i, bool isdeath,bool isfriend, List<GameObject> friendList, List<GameObject> enemyList)
    {
        // isfriend picks which loader array and list i indexes; i is not range-checked here.
        if (isfriend)
        {
            _Logic.PlayerFriendDeath(i, isdeath, _View._FriendLoader, friendList);
        }
        else
        {
            _Logic.PlayerEnemyDeath(i, isdeath, _View._EnemyLoader, enemyList);
        }
    }
}
