using UnityEngine;

public enum SkillAreaType
{
    // 圆
    Circle,
    // 圆带箭头
    Circle_Arrow,
    // 展开的大圆，带扇形挡板
    Circle_Sector,
    // 两个圆，一个靠近人头位置，一个半径较大
    Circle_Circle,
    // 箭头, 贴墙部分有个半圆，十字准星
    Arrow,
    // 扇形
    Sector,
    // 展开的大圆，带矩形AOE
    Circle_Strip,
    // 矩形AOE
    Strip,
    // 空
    None,
    ClickHead
}
