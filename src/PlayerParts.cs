/*
 * Serializable set of the item and clothing GameObjects attached to a player model, kept on
 * PlayerOptions. Any field may be left null, and ShowHidePlayer skips null fields; for _Weapon it
 * toggles the first child rather than the object itself.
 */
using UnityEngine;

[System.Serializable]
public class PlayerParts
{
    public GameObject _Weapon;
    public GameObject _WeaponLeftAcc;
    public GameObject _Hair;
    public GameObject _BackAcc;
    public GameObject _OverHeadAcc;
    public GameObject _LeftHandAcc;
    public GameObject _RightHandAcc;
    public GameObject _ArmRUAcc;
    public GameObject _ArmRDAcc;
    public GameObject _ArmLUAcc;
    public GameObject _ArmLDAcc;
    public GameObject _WaistDCloth;
    public GameObject _WaistUCloth;
    public GameObject _ArmRUCloth;
    public GameObject _ArmRDCloth;
    public GameObject _ArmLUCloth;
    public GameObject _ArmLDCloth;
    public GameObject _BackCloth;
}
