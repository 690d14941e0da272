using UnityEngine;

/// <summary>
/// 道具预设上的道具类型："PItem_0" 升级，"SItem_0" 加速，"TItem_0" 回血（放入道具栏）
/// </summary>
public class ItemData : MonoBehaviour
{
    public string ItemType;
}
