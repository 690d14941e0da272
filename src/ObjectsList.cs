/*
 * Drives a character's appearance, mostly in the dressing room. Inspector-filled lists of prefabs,
 * materials and names feed two things: the FairyGUI item renderers that draw list icons, and the
 * Change* methods that take a list index and a PlayerOptions. Each Change* method destroys the
 * part stored in PlayerOptions._PlayerParts and asks PrefableManager to load or instantiate the
 * new one by name. Some skins and weapons have companion pieces, found by scanning prefabs named
 * "base+slot". A server reply parsed in BackPlayerSkin rebuilds every part at once through
 * CreateSkin.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System;
using System.Linq;


public class ObjectsList : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so it exists before any Start method reads it.
    /// </summary>
    public static ObjectsList _Instance;

    #region 预设体列表

    public List<GameObject> _WeaponPrefab = new List<GameObject>();//武器列表

    public List<Material> _SkinMaterials = new List<Material>();//皮肤列表
    
    public List<Material> _FaceMaterials = new List<Material>();//脸列表
    
    public List<GameObject> _HairPrefab = new List<GameObject>();//头发列表

    public List<GameObject> _HatPrefab = new List<GameObject>();//帽子列表

    /// <summary>
    /// Holds plain names, not objects; they are used directly as icon path suffixes and returned by
    /// ChangeItem.
    /// </summary>
    public List<string> _ItemPrefab = new List<string>();//道具列表

    public List<GameObject> _AccPrefab=new List<GameObject>();//饰品列表

    /// <summary>
    /// Names of skins that have companion pieces; FindMatchCloth checks this list first to skip the
    /// scan of _MatchClothPrefab.
    /// </summary>
    public List<string> _MatchCloth = new List<string>();//约束-皮肤列表

    /// <summary>
    /// Each prefab name must have the form "skinName+Slot", for example "X+BackCloth"; the part
    /// after '+' picks the body slot.
    /// </summary>
    public List<GameObject> _MatchClothPrefab=new List<GameObject>();//约束-皮肤列表

    /// <summary>
    /// Names of weapons that have companion pieces, checked before scanning _MatchWeaponPrefab.
    /// </summary>
    public List<string> _MatchWeapon = new List<string>();//约束-武器列表

    /// <summary>
    /// Names follow "weaponName+Slot"; only the slot "LeftHand" is acted on.
    /// </summary>
    public List<GameObject> _MatchWeaponPrefab = new List<GameObject>();//约束-武器列表

    #endregion 预设体列表

    private void Awake()
    {
        _Instance = this;
    }
    // Use this for initialization
    void Start()
    {
    }

	/// <summary> 创建武器列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>
	public void WeaponItemRenderer(int index, GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
		// The icon is chosen by the weapon type in the prefab's Weapon component, not by its name,
		// so every entry needs a Weapon component.
		glabel.icon = "Textures/WeaponIcon/" + _WeaponPrefab[index].GetComponent<Weapon>()._WeaponData._WeaponType;
	}
    
	/// <summary> 创建帽子列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>

    public void HatItemRenderer(int index,GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
        // Index 0 is the "none" entry: it shows the empty icon and its prefab is never read,
        // matching ChangeHat(0) removing the hat.
        if (index == 0)
            glabel.icon = "Textures/Other/EmptyIcon";
		else
			glabel.icon = "Textures/HatIcon/" + _HatPrefab[index].name;
	}
    
	/// <summary> 创建头发列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>
	public void HairItemRenderer(int index, GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
        // Same convention as hats: entry 0 means no hair.
        if (index == 0)
            glabel.icon = "Textures/Other/EmptyIcon";
        else
            glabel.icon = "Textures/HairIcon/" + _HairPrefab[index].name;
	}
	/// <summary> 创建脸列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>
    public void FaceItemRenderer(int index, GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
		// Faces and skins have no empty entry; every index maps to a material name and icon.
		glabel.icon = "Textures/FaceIcon/" + _FaceMaterials[index].name;
	}
	/// <summary> 创建皮肤列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>
	public void ClothItemRenderer(int index, GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
		glabel.icon = "Textures/ClothIcon/" + _SkinMaterials[index].name;
	}

	/// <summary> 创建饰品列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>
    public void AccItemRenderer(int index, GObject gObject)
	{
		GLabel glabel = gObject.asLabel;
        // Entry 0 of the shared accessory list means "no accessory" for the back, overhead and arm
        // slots alike.
        if (index == 0)
            glabel.icon = "Textures/Other/EmptyIcon";
        else
            glabel.icon = "Textures/AccIcon/" + _AccPrefab[index].name;
	}
	/// <summary> 创建道具列表物体 </summary>
	/// <param name="index">列表的索引</param>
	/// <param name="gObject">FairyGUI控件 </param>

    public void ItemItemRenderer(int index, GObject gObject)
    {
        GLabel glabel = gObject.asLabel;
        glabel.icon = "Textures/ItemIcon/" + _ItemPrefab[index];
    }

	/// <summary> 查找相匹配的皮肤  </summary>
	/// <param name="isRemove">是否是删除</param>
	/// <param name="clothName">相匹配的皮肤</param>
    public void FindMatchCloth(bool isRemove, string clothName, PlayerOptions _PlayerOptions)
    {
        // With no entry in _MatchCloth, nothing is scanned and nothing is changed.
        if (_MatchCloth.Contains(clothName))
        {
            for (int i = 0; i < _MatchClothPrefab.Count; i++)
            {
                // Split('+')[0] gives the base name and [1] the slot, so a matching name without
                // '+' would throw. For clothName "X" and prefab "X+BackCloth", MatchCloth is
                // called with parent _Back and field _BackCloth.
                if (clothName == _MatchClothPrefab[i].name.Split('+')[0])
                {
                    switch (_MatchClothPrefab[i].name.Split('+')[1])
                    {
                        // A "Face" companion is recognised but deliberately does nothing; unknown
                        // slots fall to default and are ignored too.
                        case "Face":
                            break;
                        case "WaistUCloth":
                            // The field is passed by ref so MatchCloth can destroy the stored part
                            // and write the new instance straight back into PlayerParts.
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._WaistU, ref _PlayerOptions._PlayerParts._WaistUCloth);
                            break;
                        case "WaistDCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._WaistD, ref _PlayerOptions._PlayerParts._WaistDCloth);
                            break;
                        case "ArmRUCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._ArmRU, ref _PlayerOptions._PlayerParts._ArmRUCloth);
                            break;
                        case "ArmRDCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._ArmRD, ref _PlayerOptions._PlayerParts._ArmRDCloth);
                            break;
                        case "ArmLUCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._ArmLU, ref _PlayerOptions._PlayerParts._ArmLUCloth);
                            break;
                        case "ArmLDCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._ArmLD, ref _PlayerOptions._PlayerParts._ArmLDCloth);
                            break;
                        case "BackCloth":
                            MatchCloth(isRemove, _MatchClothPrefab[i].name, _PlayerOptions._Back, ref _PlayerOptions._PlayerParts._BackCloth);
                            break;

                        default: break;
                    }
                }
            }
        }
    }

	/// <summary> 查找相匹配的武器  </summary>
	/// <param name="isRemove">是否是删除</param>
	/// <param name="weaponName">相匹配的武器</param>
	public void FindMatchWeapon(bool isRemove, string weaponName, PlayerOptions _PlayerOptions)
	{
		// Mirrors FindMatchCloth for weapons, with the same "name+slot" naming rule.
		if (_MatchWeapon.Contains(weaponName))
		{
			for (int i = 0; i < _MatchWeaponPrefab.Count; i++)
			{
				if (weaponName == _MatchWeaponPrefab[i].name.Split('+')[0])
				{
					switch (_MatchWeaponPrefab[i].name.Split('+')[1])
					{
                        case "LeftHand":
                            // A left-hand companion is parented under _LeftHand and kept in
                            // _WeaponLeftAcc.
                            MatchWeapon(isRemove, _MatchWeaponPrefab[i].name, _PlayerOptions._LeftHand, ref _PlayerOptions._PlayerParts._WeaponLeftAcc);
                            break;


						default: break;
					}
				}
			}
		}
	}

	/// <summary> 创建或删除相匹配的皮肤物体 </summary>
	/// <param name="isRemove">是否是删除</param>
    /// <param name="aName">皮肤物体的名字</param>
	/// <param name="playerOptions">角色相应的皮肤父物体</param>
	public string MatchCloth(bool isRemove, string aName, Transform playerOptions, ref GameObject playerParts)
    {
        // The existing part is always cleared first, so the add path also replaces rather than
        // stacks pieces.
        if (playerParts != null)
        {
            Destroy(playerParts.gameObject);
            playerParts = null;
        }

        if (isRemove)
            return string.Empty;
        // The full "base+slot" name is loaded from Prefabs/MatchCloth; the return value is
        // discarded by FindMatchCloth.
        playerParts = PrefableManager._Instance.LoadPrefabsRoleMatchCloth(aName, playerOptions);
        return aName;
    }

	/// <summary> 创建或删除相匹配的武器物体 </summary>
	/// <param name="isRemove">是否是删除</param>
    /// <param name="aName">武器物体的名字</param>
	/// <param name="playerOptions">角色相应武器的父物体</param>
	public string MatchWeapon(bool isRemove, string aName, Transform playerOptions, ref GameObject playerParts)
    {
        // Same clear-then-maybe-add sequence as MatchCloth.
        if (playerParts != null)
        {
            Destroy(playerParts.gameObject);
            playerParts = null;
        }

        if (isRemove)
            return string.Empty;
        // Companion weapons come from Prefabs/Weapons through the same loader as the main weapon.
        playerParts = PrefableManager._Instance.LoadPrefabsRoleWeap(aName, playerOptions);
        return aName;
    }

	/// <summary> 更改武器 </summary>
	/// <param name="index">列表的Index，通过它来索引Prefabs ,对应的名字</param>
	/// <param name="_PlayerOptions">人物的PlayerOptions脚本代码 </param>
	public string ChangeWeapon(int index,PlayerOptions _PlayerOptions)
    {
        //移除匹配 删除相应的武器
        if(_PlayerOptions._PlayerParts._Weapon!=null)
        {
            // Split('(')[0] strips the "(Clone)" suffix Unity gives instantiated objects, e.g.
            // "Sword(Clone)" becomes "Sword", so the match lookup finds the original name.
            string aName = _PlayerOptions._PlayerParts._Weapon.name.Split('(')[0];
            // Companions are removed while the old name is still readable, before the weapon
            // itself is destroyed.
            FindMatchWeapon(true, aName, _PlayerOptions);
            Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject);
            _PlayerOptions._PlayerParts._Weapon = null;
        }
		//换上新的武器
		string bName = _WeaponPrefab[index].name;
		// The new weapon goes under the right hand; its companions are added only afterwards, by
		// name.
		_PlayerOptions._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(bName, _PlayerOptions._RightHand);
        FindMatchWeapon(false, bName, _PlayerOptions);
        return bName;

    }

	/// <summary> 更改皮肤 </summary>
	/// <param name="index">列表的Index，通过它来索引Prefabs ,对应的名字</param>
	/// <param name="_PlayerOptions">人物的PlayerOptions脚本代码 </param>
	public string ChangeSkin(int index, PlayerOptions _PlayerOptions)
    {
        //移除匹配 删除相应的皮肤
        string aName = _PlayerOptions._Skin.material.name.Split(' ')[0];
        // Split(' ')[0] drops a suffix such as " (Instance)" from the material name, so skin names
        // are expected to contain no spaces.
        FindMatchCloth(true, aName, _PlayerOptions);

        //换上新的皮肤
        string bName = _SkinMaterials[index].name;
        // The list entry only supplies the name; the material actually applied is loaded again
        // from Materials/Cloth.
        _PlayerOptions._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(bName);
        //匹配新的皮肤
        FindMatchCloth(false, bName, _PlayerOptions);

        return bName;
    }

	/// <summary> 更改脸 </summary>
	/// <param name="index">列表的Index，通过它来索引Prefabs ,对应的名字</param>
	/// <param name="_PlayerOptions">人物的PlayerOptions脚本代码 </param>
	public string ChangeFace(int index, PlayerOptions _PlayerOptions)
    {
        string cName = _FaceMaterials[index].name;
        // Faces have no companion pieces, so only the material is swapped.
        _PlayerOptions._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(cName);

        return cName;
    }

	/// <summary> 更改头发 </summary>
	/// <param name="index">列表的Index，通过它来索引Prefabs ,对应的名字</param>
	/// <param name="_PlayerOptions">人物的PlayerOptions脚本代码 </param>
	public string ChangeHair(int index, PlayerOptions _PlayerOptions)
    {
        // Index 0 removes the current hair and returns an empty name.
        if (index == 0)
        {
            if (_PlayerOptions._PlayerParts._Hair != null)
            {
                Destroy(_PlayerOptions._PlayerParts._Hair.gameObject);
                _PlayerOptions._PlayerParts._Hair = null;
            }
            return string.Empty;
        }
        //换上新的发型
        if (_PlayerOptions._PlayerParts._Hair != null)
            Destroy(_PlayerOptions._PlayerParts._Hair.gameObject);

		// Hair and hat exclude each other. ChangeHat(0) removes a hat but keeps an overhead
		// accessory. The two methods call each other only with index 0, which returns early, so
		// there is no endless loop.
		ChangeHat(0, _PlayerOptions);

        string dName = _HairPrefab[index].name;
        _PlayerOptions._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(dName, _PlayerOptions._OverHead);

        return dName;
    }

	/// <summary> 更改帽子 </summary>
	/// <param name="index">列表的Index，通过它来索引Prefabs ,对应的名字</param>
	/// <param name="_PlayerOptions">人物的PlayerOptions脚本代码 </param>
	public string ChangeHat(int index, PlayerOptions _PlayerOptions)
	{
        if(index==0)
        {
            if (_PlayerOptions._PlayerParts._OverHeadAcc != null)
            {
                // Hats and overhead accessories share _OverHeadAcc. A name whose text before the
                // first '_' is "OverHeadAcc" counts as an accessory and is kept; anything else is
                // removed as a hat.
                string aName = _PlayerOptions._PlayerParts._OverHeadAcc.name.Split('_')[0];
                if (aName != "OverHeadAcc")
                {
                    Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject);
                    _PlayerOptions._PlayerParts._OverHeadAcc = null;
                }
            }
            return string.Empty;
        }

        //先判断接口
        if (_PlayerOptions._PlayerParts._OverHeadAcc != null )
            Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject);

        ChangeHair(0, _PlayerOptions);

        string dName = _HatPrefab[index].name;
        _PlayerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleHat(dName, _PlayerOptions._OverHead);

		return dName;
	}

	/// <summary>
	/// Back accessories use the shared _AccPrefab list; index 0 only removes the current one.
	/// </summary>
	public string ChangeBackAcc(int index, PlayerOptions _PlayerOptions)
	{
		if (index == 0)
		{
			if (_PlayerOptions._PlayerParts._BackAcc != null)
			{
				Destroy(_PlayerOptions._PlayerParts._BackAcc.gameObject);
				_PlayerOptions._PlayerParts._BackAcc = null;
			}
			return string.Empty;
		}

		//先删除接口
		if (_PlayerOptions._PlayerParts._BackAcc != null)
			Destroy(_PlayerOptions._PlayerParts._BackAcc.gameObject);

		string dName = _AccPrefab[index].name;
		_PlayerOptions._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(dName, _PlayerOptions._Back);

		return dName;
	}
    public string ChangeOverHeadAcc(int index, PlayerOptions _PlayerOptions)
	{
		if (index == 0)
		{
			if (_PlayerOptions._PlayerParts._OverHeadAcc != null)
			{
                string aName = _PlayerOptions._PlayerParts._OverHeadAcc.name.Split('_')[0];
                // The inverse of ChangeHat(0): index 0 removes the slot's object only if it is an
                // accessory, leaving a hat in place.
                if (aName == "OverHeadAcc")
                {
                    Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject);
                    _PlayerOptions._PlayerParts._OverHeadAcc = null;
                }
			}
			return string.Empty;
		}

		//先删除接口
		if (_PlayerOptions._PlayerParts._OverHeadAcc != null)
			Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject);


		string dName = _AccPrefab[index].name;
		_PlayerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(dName, _PlayerOptions._OverHead);

		return dName;
	}
    public string ChangeWaistSkirt(int index, PlayerOptions _PlayerOptions)
	{
		if (index == 0)
		{
			if (_PlayerOptions._PlayerParts._WaistDCloth != null)
			{
			    Destroy(_PlayerOptions._PlayerParts._WaistDCloth.gameObject);
                _PlayerOptions._PlayerParts._WaistDCloth = null;
			}
			return string.Empty;
		}

		//先删除接口
		if (_PlayerOptions._PlayerParts._WaistDCloth != null)
			Destroy(_PlayerOptions._PlayerParts._WaistDCloth.gameObject);


        // Names come from _HairPrefab and load from Prefabs/Hair under _WaistD. The result is
        // stored in _WaistDCloth, the same field a skin's WaistDCloth companion uses, so either
        // one replaces the other.
        string dName = _HairPrefab[index].name;
        _PlayerOptions._PlayerParts._WaistDCloth = PrefableManager._Instance.LoadPrefabsRoleHair(dName, _PlayerOptions._WaistD);

        return dName;
	}
    public string ChangeArmRUAcc(int index, PlayerOptions _PlayerOptions)
	{
		if (index == 0)
		{
			if (_PlayerOptions._PlayerParts._ArmRUAcc != null)
			{
                Destroy(_PlayerOptions._PlayerParts._ArmRUAcc.gameObject);
                _PlayerOptions._PlayerParts._ArmRUAcc = null;
			}
			return string.Empty;    
		}
		//先删除接口
		if (_PlayerOptions._PlayerParts._ArmRUAcc != null)
            Destroy(_PlayerOptions._PlayerParts._ArmRUAcc.gameObject);

		string dName = _AccPrefab[index].name;
        // Right-upper-arm accessories use the same index 0 removal rule and the shared accessory
        // list.
        _PlayerOptions._PlayerParts._ArmRUAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(dName, _PlayerOptions._ArmRU);

		return dName;
	}

    /// <summary> 更改道具 </summary>
    /// <param name="index">count</param>
    public string ChangeItem(int index)
	{
		//按下使用键
        return _ItemPrefab[index];
	}
    /// <summary> 更改道具是加载过物体 </summary>
    /// <param name="aName">物体名</param>
    public string ChangeItem(string aName)
    {
        //按下使用键
        return aName;
    }
    
    
    #region 发送与斌收服务器的数据


    public void SendPlayerSkin()
    {
        // Hands the "PlayerOutSkin" protocol name and BackPlayerSkin, which has the ProtocolBase
        // signature, to NetEvent.SendData.
        NetEvent._Instant.SendData(BackPlayerSkin, "PlayerOutSkin");

    }

    public void BackPlayerSkin(ProtocolBase protocolBase)
    {
        // start is advanced by each GetString through ref. Fields must therefore be read in the
        // exact order sent: head, id, then backAcc, face, hair, hat, overHeadAcc, skin and weapon.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string head = protocol.GetString(start, ref start);


        string readyId = protocol.GetString(start, ref start);
        // Replies meant for another player id are ignored.
        if (readyId != GameMag._Instant._Id)
            return;
        string backAcc = protocol.GetString(start, ref start);             //后背饰品
        string face = protocol.GetString(start, ref start);                //脸
        string hair = protocol.GetString(start, ref start);                //头发
        string hat = protocol.GetString(start, ref start);                 //帽子
        string overHeadAcc = protocol.GetString(start, ref start);         //头饰
        string skin = protocol.GetString(start, ref start);                //皮肤
        string weapon = protocol.GetString(start, ref start);              //武器

        // The parsed outfit is applied to the first model in the main menu's player list.
        GameObject player = MainMneuUIManager._Instance._Player[0];
        CreateSkin(player, weapon, hair, hat, face, skin, backAcc, overHeadAcc);
    }
    #endregion

    public void CreateSkin(GameObject obj,string weapon,string hair,string hat,string face,string skin, string backacc,string overheadacc)
    {
        // PlayerOptions is taken from the first child of obj, not from obj itself.
        PlayerOptions playerOptions = obj.transform.GetChild(0).GetComponent<PlayerOptions>();

        //先判断是否有自己的服饰，删除自己的服饰
        if (playerOptions._PlayerParts._Weapon != null)
        {
            // Weapon companions are removed by the clone-stripped name before the weapon is
            // destroyed, as in ChangeWeapon.
            FindMatchWeapon(true, playerOptions._PlayerParts._Weapon.name.Split('(')[0], playerOptions);
            Destroy(playerOptions._PlayerParts._Weapon.gameObject);
        }
        if (playerOptions._PlayerParts._Hair != null)
            Destroy(playerOptions._PlayerParts._Hair.gameObject);
        if (playerOptions._PlayerParts._OverHeadAcc != null)
            Destroy(playerOptions._PlayerParts._OverHeadAcc.gameObject);
        if (playerOptions._Face.material != null)
            Destroy(playerOptions._Face.material);
        if (playerOptions._Skin.material != null)
        {
            // Skin companions are removed while the material name is still readable, before the
            // material is destroyed.
            FindMatchCloth(true, playerOptions._Skin.material.name.Split(' ')[0], playerOptions);
            Destroy(playerOptions._Skin.material);
        }


        if (playerOptions._PlayerParts._BackAcc != null)
            Destroy(playerOptions._PlayerParts._BackAcc.gameObject);
        if (playerOptions._PlayerParts._OverHeadAcc != null)
            Destroy(playerOptions._PlayerParts._OverHeadAcc.gameObject);
        //再创建，发送过来的服饰
        playerOptions._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(weapon, playerOptions._RightHand);
        FindMatchWeapon(false, weapon, playerOptions);
        // ChangeIdle on ChangeAni is called only after the new weapon is attached.
        playerOptions.GetComponent<ChangeAni>().ChangeIdle();

        // Empty strings mean "no part", and the slot is left without a new object.
        if (!hair.Equals(string.Empty))
            playerOptions._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(hair, playerOptions._OverHead); 
        // Hat and overhead accessory share _OverHeadAcc; when both are sent, only the accessory is
        // worn, as in the dressing room.
        if (!hat.Equals(string.Empty) && overheadacc.Equals(string.Empty))
            playerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleHat(hat, playerOptions._OverHead);
        if (!face.Equals(string.Empty))
            playerOptions._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(face);
        if (!skin.Equals(string.Empty))
        {
            playerOptions._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(skin);
            // Skin companions are added only when a skin name is present.
            FindMatchCloth(false, skin, playerOptions);
        }
        if (!backacc.Equals(string.Empty))
            playerOptions._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(backacc, playerOptions._Back);
        // Loaded last, an overhead accessory takes the _OverHeadAcc slot even when a hat name was
        // also sent.
        if (!overheadacc.Equals(string.Empty))
            playerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(overheadacc, playerOptions._OverHead);

    }



}
