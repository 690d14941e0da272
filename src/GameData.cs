#region Enum

/// <summary>
/// 建筑物类型
/// </summary>
public enum BuildingType
{
    //普通墙
    Building_Normal,
    //贴墙复活星
    Building_ReviveTree,
    //贴墙加血星
    Building_NormalTree
}

/// <summary>
/// LevelSuper follows Level3, so casting to int keeps the order from weakest to strongest.
/// </summary>
public enum BulletLevelType
{
    Level1,
    Level2,
    Level3,
    LevelSuper,
}

/// <summary>
/// 玩家等级
/// </summary>
public enum Level
{
    Level1,
    Level2,
    Level3
}

/// <summary>
/// 玩家等级
/// </summary>
public enum NewLevel
{
    Level1,
    Level2,
    Level3
}

#endregion
