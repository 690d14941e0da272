/*
 * After a weapon change, copies _IdleFloat from the right-hand weapon's AnimatorManager into the
 * preview animator's "Idles" float.
 */
using UnityEngine;

/// <summary>
/// 预览角色（与PlayerOptions同物体）：换武器后按右手武器的 AnimatorManager 切换待机动画
/// </summary>
public class ChangeAni : MonoBehaviour
{
    public void ChangeIdle()
    {
        PlayerOptions options = GetComponent<PlayerOptions>();
        AnimatorManager am = options._PlayerParts._Weapon.GetComponent<AnimatorManager>();
        options._PlayerAni.SetFloat("Idles", am._IdleFloat);
    }
}
