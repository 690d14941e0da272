/*
 * Shows the local player's bullet level on the battle panel's "BulletLevel" loader, and ignores
 * level changes reported for other players.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// 在战斗界面（GameMainPanel）的 "BulletLevel" 图标上显示本地玩家的子弹等级
/// </summary>
public class BulletLevelImage : MonoBehaviour
{
    public void ChangeImage(string id, string level)
    {
        // 每个客户端都会处理所有玩家吃道具，只显示本地玩家的
        if (id != GameMag._Instant._Id)
            return;
        // A level of "3", for example, loads "Textures/BulletLevel/3".
        GetComponent<UIPanel>().ui.GetChild("BulletLevel").asLoader.url = "Textures/BulletLevel/" + level;
    }
}
