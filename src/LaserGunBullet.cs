using UnityEngine;

/// <summary>
/// Spins its first child each frame; it needs at least one child.
/// </summary>
public class LaserGunBullet : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // 10 degrees per frame, so the spin rate depends on frame rate.
        transform.GetChild(0).Rotate(Vector3.up * 10);
    }
}
