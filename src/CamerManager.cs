/*
 * Keeps the camera at a fixed offset from the target given to SetTarget; with no target the camera
 * stays where it is.
 */
using UnityEngine;

/// <summary>
/// 主摄像机跟随本地玩家（BattleManager / OneBattleManager 创建本地玩家时 SetTarget）
/// </summary>
public class CamerManager : MonoBehaviour
{
    public Vector3 _Offset = new Vector3(0, 15, -10);   //摄像机相对目标的偏移
    private GameObject _Target;

    public void SetTarget(GameObject target)
    {
        _Target = target;
    }

    void Update()
    {
        // Only the position follows the target, never the rotation: a target at (2,0,3) puts the
        // camera at (2,15,-7).
        if (_Target != null)
            transform.position = _Target.transform.position + _Offset;
    }
}
