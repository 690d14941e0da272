/*
 * Holds inspector-set references to one player model's animator, renderers and attachment bones,
 * plus the PlayerParts of equipped items; ShowHidePlayer reads the renderers and parts to blink
 * them.
 */
using UnityEngine;


public class PlayerOptions : MonoBehaviour
{

    public Animator _PlayerAni;
    public Renderer _Skin;
    public Renderer _Face;
    public Transform _LeftHand;
    public Transform _RightHand;
    public Transform _OverHead;
    public Transform _Back;
    public Transform _WaistU;
    public Transform _WaistD;
    public Transform _ArmRU;
    public Transform _ArmRD;
    public Transform _ArmLU;
    public Transform _ArmLD;

    public PlayerParts _PlayerParts;
}
