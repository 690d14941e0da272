/*
 * Fills the minimap widgets. It loads the map texture from Resources at a fixed 317 by 317 size,
 * sets each head loader's url to an icon named after that player's weapon type, and links each
 * player's MiniMapHeadSign to its on-map object and show controller. Players are matched to
 * widgets by list index, so player i uses widget i and each list must be no longer than the arrays
 * passed with it.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
public class MinMapPanelLogic : MonoBehaviour {

    public void LoaderMinMap(GLoader minMapLoder)
    {
        minMapLoder.SetSize(317, 317);
        Texture texture = Resources.Load("Textures/MinMap/MinMapTexture",typeof(Texture) )as Texture;

        // Wraps the Unity texture in an NTexture for FairyGUI; Resources.Load gives null when
        // nothing exists at that path.
        minMapLoder.texture = new NTexture(texture);
    }

    public void SetFriendMiniMapHead(GLoader[] friend,List<GameObject> friendList)
    {
        if (friendList.Count > 0)
        {
            for (int i = 0; i < friendList.Count; i++)
            {
                string tempWType = friendList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                // A weapon type of Rifle, for example, gives the url Textures/WeaponIcon/Rifle.
                friend[i].url = string.Format("Textures/WeaponIcon/{0}",tempWType);
        }
        }
    }

    public void SetEnemyMiniMapHead(GLoader[] enemy, List<GameObject> enemyList)
    {
        if (enemyList.Count > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                string tempWType = enemyList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                enemy[i].url = string.Format("Textures/WeaponIcon/{0}", tempWType);
            }
        }
    }

    //设置队友跟随玩家
    public void SetFriendFollowPlayer(GObject[] friend,Controller[] showFriendContro,List<GameObject> friendList)
    {
        if (friendList.Count > 0)
        {
            for (int i = 0; i < friendList.Count; i++)
            {
                // The head sign gets the object and controller at the same index, so map marker i
                // follows friendList[i].
                friendList[i].GetComponent<MiniMapHeadSign>()._ThisPlayer = friend[i];
                friendList[i].GetComponent<MiniMapHeadSign>()._ShowContro = showFriendContro[i];
            }
        }
    }

    //设置敌人跟随玩家
    public void SetEnemyFollowPlayer(GObject[] enemy,Controller[] showenemyContro, List<GameObject> enemyList)
    {
        if (enemyList.Count > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].GetComponent<MiniMapHeadSign>()._ThisPlayer = enemy[i];
                enemyList[i].GetComponent<MiniMapHeadSign>()._ShowContro = showenemyContro[i];
            }
        }
    }

    //死亡时候修改头像
    public void PlayerFriendDeath(int i, bool isdeath, GLoader[] friend, List<GameObject> friendList)
    {
        if (isdeath)
            friend[i].url = string.Format("Textures/WeaponIcon/{0}", "Death");
        else
        {
            string tempWType = friendList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
            friend[i].url = string.Format("Textures/WeaponIcon/{0}", tempWType);
        }
    }

    public void PlayerEnemyDeath(int i, bool isdeath, GLoader[] enemy, List<GameObject> enemyList)
    {
        if (isdeath)
            enemy[i].url = string.Format("Textures/WeaponIcon/{0}", "Death");
        else
        {
            // Same revival rule as the friend version, indexing the enemy loaders and list.
            string tempWType = enemyList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
            enemy[i].url = string.Format("Textures/WeaponIcon/{0}", tempWType);
        }
    }

}
