using UnityEngine;

/// <summary>
/// 通用工具
/// </summary>
public class Sys
{
    public static Sys _Instance = new Sys();

    //按概率掉落，probability 在 0~1 之间
    public bool IsDropItem(float probability)
    {
        return Random.Range(0f, 1f) < probability;
    }
}
