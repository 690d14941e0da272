/*
 * Makes a player model blink by switching its skin, face, weapon model and equipped parts on and
 * off each frame from a running timer. The object list is filled from PlayerOptions one second
 * after Start, so until then Show has nothing to toggle.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowHidePlayer : MonoBehaviour   // 玩家影藏
{
    /// <summary>
    /// Seconds since start; only its fractional part is used.
    /// </summary>
    float shake;
    List<GameObject> _GameObjectList = new List<GameObject>();
    PlayerOptions _PlayerOptions;

    private void Start()
    {
        _PlayerOptions = this.GetComponent<PlayerOptions>();
        Invoke("AddGameObjectList", 1);
    }

    private void Update()
    {

        shake += Time.deltaTime;
        // Hidden for the first 0.3 s of each second and shown for the rest: at 2.25 the remainder
        // 0.25 hides the parts, while at 2.5 it shows them.
        if (shake % 1f > 0.3f)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }

    public void Show(bool isShow)
    {
        FindClothSetShow(isShow);
    }

    // 寻找玩家组件并设置显示状态
    public void FindClothSetShow(bool isShow)
    {
        for (int i = 0; i < _GameObjectList.Count; i++)
        {
            _GameObjectList[i].SetActive(isShow);
        }
    }

    //  添加Gameobject到列表
    public void AddGameObjectList()
    {
        _GameObjectList.Clear();
        // Skin and face are added without a null check, unlike the parts below.
        _GameObjectList.Add(_PlayerOptions._Skin.gameObject);
        _GameObjectList.Add(_PlayerOptions._Face.gameObject);
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            // The weapon's first child is toggled rather than the weapon object itself.
            _GameObjectList.Add(_PlayerOptions._PlayerParts._Weapon.transform.GetChild(0).gameObject);
        }
        AddNotEmpty(_PlayerOptions._PlayerParts._WeaponLeftAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._Hair);
        AddNotEmpty(_PlayerOptions._PlayerParts._BackAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._OverHeadAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._LeftHandAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._RightHandAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRUAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRDAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLUAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLDAcc);
        AddNotEmpty(_PlayerOptions._PlayerParts._WaistDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._WaistUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._BackCloth);
    }

    public void AddNotEmpty(GameObject go)
    {
        if (go != null)
        {
            _GameObjectList.Add(go);
        }
    }
    
}
