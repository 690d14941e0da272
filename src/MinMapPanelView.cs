/*
 * Finds the minimap loader and, for each slot, the Friend or Enemy child, its HeadLoader and the
 * matching ShowFriend or ShowEnemy controller; the array lengths fix two friend slots and three
 * enemy slots.
 */
using UnityEngine;
using FairyGUI;
public class MinMapPanelView : UIBaseView {

    public GLoader _MinMapLoader;
    public NTexture _MinMapTexture;
    public  GObject[] _FriendCom = new GObject[2];
    public GObject[] _EnemyCom = new GObject[3];

    public GLoader[] _FriendLoader = new GLoader[2];
    public GLoader[] _EnemyLoader = new GLoader[3];

    public Controller[] _ShowFriendContro=new Controller[2];
    public Controller[] _ShowEnemyContro = new Controller[3];



    public void Awake()
    {
        _MinMapLoader = _This.GetChild("MinMapLoader").asLoader;

        for (int i=0;i< _FriendCom.Length; i++)
        {
            _FriendCom[i]=_This.GetChild("Friend"+i.ToString());
            // asCom requires each Friend child to be a component, and HeadLoader is found inside
            // that child rather than on the panel.
            _FriendLoader[i] = _FriendCom[i].asCom.GetChild("HeadLoader").asLoader;
            _ShowFriendContro[i] = _This.GetController("ShowFriend"+i.ToString());
        }
        for (int i = 0; i < _EnemyCom.Length; i++)
        {
            _EnemyCom[i] = _This.GetChild("Enemy" + i.ToString());
            _EnemyLoader[i] = _EnemyCom[i].asCom.GetChild("HeadLoader").asLoader;
            _ShowEnemyContro[i] = _This.GetController("ShowEnemy" + i.ToString());

        }
    }

}
