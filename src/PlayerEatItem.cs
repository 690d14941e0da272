/*
 * Handles what the player touches. Items on layer 13 raise the bullet level, add move speed, or go
 * into the single item slot. When an object named OneToOne exists, bumping into another player
 * sends that player's pushed-back position over the network. Pickups share SetItemLoader, which
 * updates the slot, the UI and the Player._ShootItem delegate. They also share DestroyItem, which
 * removes the item and plays a pickup sound for the local player.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerEatItem : MonoBehaviour
{

    private Player _Player;
    Rigidbody _rigidbody;
    Vector3 _preVelocity = Vector3.one;

    void Start()
    {
        _Player = this.GetComponent<Player>();
        _rigidbody = this.GetComponent<Rigidbody>();
    }

    // 玩家碰撞道具系统
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 13)
        {
            ItemData data = other.transform.GetComponent<ItemData>();
            switch (data.ItemType)
            {
                case "PItem_0":
                    ItemEatLevelUp(other.gameObject);
                    break;
                case "SItem_0":
                    ItemEatSpeedUp(other.gameObject);
                    break;
                default:
                    ItemEat(other.gameObject, data.ItemType);
                    break;
            }
        }
    }

    //玩家碰撞相关
    private void OnCollisionEnter(Collision collision)
    {
        // Does nothing unless a GameObject named "OneToOne" exists in the scene, and only the
        // local player's instance sends anything.
        if (GameObject.Find("OneToOne") == null) return;
        if (collision.gameObject.tag == "Player")
        {
            if (this.GetComponent<Player>()._Id == GameMag._Instant._Id)
            {
                #region 位置转化
                float normalZ = collision.contacts[0].normal.z;
                float normalX = collision.contacts[0].normal.x;

                Vector3 posChange = Vector3.zero;
                // The other player is moved 2 units along whichever of x or z dominates the
                // contact normal, against the normal's sign. Example: normal (0.3, 0, -0.9) has
                // the larger |z| and a negative z, so the position becomes z + 2.
                if (Mathf.Abs(normalZ) > Mathf.Abs(normalX))
                {
                    if (normalZ > 0)
                    {
                        posChange = new Vector3(collision.transform.position.x, collision.transform.position.y, collision.transform.position.z - 2f);
                    }
                    else
                    {
                        posChange = new Vector3(collision.transform.position.x, collision.transform.position.y, collision.transform.position.z + 2f);
                    }
                }
                else
                {
                    if (normalX > 0)
                    {
                        posChange = new Vector3(collision.transform.position.x - 2f, collision.transform.position.y, collision.transform.position.z);
                    }
                    else
                    {
                        posChange = new Vector3(collision.transform.position.x + 2f, collision.transform.position.y, collision.transform.position.z);
                    }
                }
                #endregion
                // Horizontal distance from the world origin picks the message: (30, 0, 25) gives
                // about 39.05, which is not under 38, so "OneCollidePos" is sent with (-30, 0,
                // -25).
                if (Mathf.Sqrt(posChange.x*posChange.x+posChange.z*posChange.z) < 38)
                {
                    NetEvent._Instant.SendData("OneCollidePosition", collision.gameObject.GetComponent<Player>()._Id, posChange.x, posChange.y, posChange.z);
                }
                else
                {
                    NetEvent._Instant.SendData("OneCollidePos", collision.gameObject.GetComponent<Player>()._Id, -posChange.x, posChange.y, -posChange.z);
                }
            }
        }
    }




    // 速度道具逻辑
    private void ItemEatSpeedUp(GameObject desGo)
    {
        // Speed of 18 or more is what PlayerSpeedLimit reports as over speed at the map border.
        _Player._MoveSpeed += 2;
        DestroyItem(desGo);
    }

    // 等级道具逻辑
    private void ItemEatLevelUp(GameObject desGo)
    {

        // Level1 and Level2 advance one step and consume the item; at Level3 the item stays in the
        // scene and only a tip is shown.
        switch (_Player._Level)
        {
            case Level.Level1:
                DestroyItem(desGo);
                _Player._Level = Level.Level2;
                FindObjectOfType<BulletLevelImage>().ChangeImage(_Player._Id, "2");
                break;
            case Level.Level2:
                DestroyItem(desGo);
                _Player._Level = Level.Level3;
                FindObjectOfType<BulletLevelImage>().ChangeImage(_Player._Id, "3");
                break;
            case Level.Level3:
                TipUIPanel._Instance.ShowGameTip(_Player._Id, "子弹等级已满");
                Debug.LogError("子弹等级已满");
                break;
        }
    }

    /// <summary>
    /// Bound to _ShootItem for "TItem_0". In "OneSampleScene" it always empties the slot and sends
    /// AddHp. Elsewhere it does so only while current HP is at most the weapon data's HP value;
    /// otherwise it shows a tip and keeps the item.
    /// </summary>
    private void ItemHpUp(Transform pos, Quaternion qua)
    {
        if (GameMag._Instant._ModelSceneName == "OneSampleScene")
        {
            SetItemLoader("NULL");
            NetEvent._Instant.SendData("AddHp", 3, 0);
        }
        else
        {
            if (_Player._PlayerHp <= _Player._Weapon._WeaponData._PlayerHp)
            {
                SetItemLoader("NULL");
                NetEvent._Instant.SendData("AddHp", 3, 0);
            }
            else
            {
                TipUIPanel._Instance.ShowGameTip(_Player._Id, "血量还满");
            }
        }

    }


    private void SelectMethod(string itemType)
    {
        switch (itemType)
        {
            case "TItem_0":
                _Player._ShootItem = ItemHpUp;
                break;
        }
    }
    // 道具栏道具逻辑
    private void ItemEat(GameObject desGo, string itemType)
    {
        // The slot is free when it holds "NULL" or nothing; a full slot leaves the item in the
        // scene.
        if (_Player._Item == "NULL" || _Player._Item == string.Empty)
        {
            _Player._ItemNum++;
            SetItemLoader(itemType);
            DestroyItem(desGo);
        }
        else
        {
            Debug.LogError("道具栏不为Null;" + _Player._Item);
            TipUIPanel._Instance.ShowGameTip(_Player._Id, "道具栏已满");
        }
    }

    private void SetItemLoader(string iconPath)
    {
        // Only a Player of control type playerRo updates the slot, UI and delegate; for other
        // players the count still rises and the item is still destroyed.
        if (_Player._CtrlType != Player.CtrlType.playerRo) return;
        if (iconPath == "NULL" || iconPath == string.Empty)
        {
            // Clearing the slot also unbinds the item action, since SelectMethod binds nothing for
            // "NULL".
            _Player._ShootItem = null;
        }
        _Player._Item = iconPath;
        GameMainPanelManager._Instance.SetItemLoader(iconPath);
        SelectMethod(iconPath);
    }

    private void DestroyItem(GameObject go)
    {
        // Only the local player's instance plays the pickup sound, at this player's position; the
        // item is destroyed on every instance.
        if (_Player._Id == GameMag._Instant._Id)
        {
            GameObject pickUpSound = AudioManager._Instance.BattleSoundEffect("PickUp");
            pickUpSound.transform.position = this.transform.position;
        }
        Destroy(go);
    }
}
