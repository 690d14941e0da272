/*
 * Turns short names into Resources paths under fixed folders and loads them. Some methods return
 * the raw prefab asset for the caller to instantiate, such as UI, items, players, turrets, bullets
 * and other prefabs. The character-part loaders instantiate the prefab, parent it and reset its
 * local transform so it sits on the given attachment point. Materials and audio clips are loaded
 * by type. A missing asset makes the "as" loaders return null, while the instantiating loaders
 * throw because Instantiate receives null.
 */
using UnityEngine;

public class PrefableManager : MonoBehaviour
{
    //预设置单例类,
    public static PrefableManager _Instance;
    /// <summary>
    /// Set in Awake so ObjectsList and others can use it from their Start methods onward.
    /// </summary>
    void Awake()
    {
        _Instance = this;
    }
    #region 加载各自路径下的预设置物体

    /// <summary> 加载UI预设物体 </summary>
    /// <param name="Name">预设体名字</param>
    public GameObject LoadPrefabsUI(string Name)
    {
        string url = string.Format("Prefabs/UIPanel/{0}", Name);
        // The "as GameObject" cast yields null for a missing asset or one of another type; nothing
        // is instantiated here.
        return Resources.Load(url) as GameObject;
    }
    /// <summary> 加载游戏道具预设物体 </summary>
    /// <param name="Name">预设体名字</param>
    public GameObject LoadPrefabsItem(string Name)
    {
        string url = string.Format("Prefabs/Item/{0}", Name);
        return Resources.Load(url) as GameObject;

    }

	/// <summary> 加载角色预设置物体 </summary>
	/// <param name="name">角色的名称</param>
	public GameObject LoadPrefabsPlayer(string name)
	{
		string aName = string.Format("Prefabs/PlayerModel/{0}", name);
		return Resources.Load(aName) as GameObject;
	}

	/// <summary> 加载浮点枪预设置物体 </summary>
	/// <param name="name">浮点枪的名字</param>
	public GameObject LoadPrefabsFireGun(string name)
	{
		string aName = string.Format("Prefabs/Turrets/{0}", name);
		return Resources.Load(aName) as GameObject;
	}


	/// <summary> 加载角色武器预设置物体 </summary>
	/// <param name="name">角色的名称</param>
	/// <comment>创建父物体并修改初始状态</comment>
	public GameObject LoadPrefabsRoleWeap(string name,Transform parent)
    {
        string aName = string.Format("Prefabs/Weapons/{0}", name);
        // Resources.Load returns null for a missing path, and Instantiate then throws, so the name
        // must match a prefab in Prefabs/Weapons.
        GameObject instance = (GameObject)Instantiate(Resources.Load(aName));
        // SetParent keeps the world pose by default, so the next three lines reset local position,
        // rotation and scale to snap the part onto the parent's pivot.
        instance.transform.SetParent(parent);         //设置父物体
        instance.transform.localPosition= Vector3.zero;
        instance.transform.localEulerAngles= Vector3.zero;
        instance.transform.localScale= Vector3.one;
        return instance;

    }


	/// <summary> 加载角色帽子预设置物体 </summary>
	/// <param name="name">角色的帽子名称</param>
	/// <comment>创建父物体并修改初始状态</comment>
	public GameObject LoadPrefabsRoleHat(string name, Transform parent)
    {
        string aName = string.Format("Prefabs/Hat/{0}", name);
        GameObject instance = (GameObject)Instantiate(Resources.Load(aName));

        instance.transform.SetParent(parent);         //设置父物体
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;  
    }


	/// <summary> 加载角色头发预设置物体 </summary>
	/// <param name="name">角色的头发名称</param>
	/// <comment>创建父物体并修改初始状态</comment>
	public GameObject LoadPrefabsRoleHair(string name, Transform parent)
    {
        //加载并生成头发
        string aName = string.Format("Prefabs/Hair/{0}", name);
        GameObject instance = (GameObject)Instantiate(Resources.Load(aName));
        instance.transform.SetParent(parent);         //设置父物体
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;
    }

	/// <summary> 创建角色脸预设置物体 </summary>
	/// <param name="name">角色的脸名称</param>
	/// <comment>创建材质球</comment>
	public Material LoadPrefabsRoleFace(string name)
    {
        string aName = string.Format("Materials/Face/{0}", name);
        // The typed load returns null if no Material of that name exists under Materials/Face.
        return Resources.Load(aName, typeof(Material)) as Material; //直接改变材质的颜色 
    }

	/// <summary> 创建角色皮肤预设置物体 </summary>
	/// <param name="name">角色的皮肤 名称</param>
	/// <comment>创建材质球</comment>
	public Material LoadPrefabsRoleSkin(string name)
    {
        string aName = string.Format("Materials/Cloth/{0}", name);
        // Same typed lookup under Materials/Cloth, used for body skins.
        return Resources.Load(aName, typeof(Material)) as Material; //直接改变材质的颜色 
    }

	/// <summary> 创建角色饰品预设置物体 </summary>
	/// <param name="name">角色的名称</param>
	/// <comment>创建父物体并修改初始状态</comment>
	public GameObject LoadPrefabsRoleAcc(string name, Transform parent)
	{
		//加载并生成饰品
		string aName = string.Format("Prefabs/Acc/{0}", name);
		// Accessories for back, overhead and arm slots all come from Prefabs/Acc; the parent
		// chooses the slot.
		GameObject instance = (GameObject)Instantiate(Resources.Load(aName));
		instance.transform.SetParent(parent);         //设置父物体
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localEulerAngles = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		return instance;
	}


    /// <summary> 加载皮肤预设置物体 </summary>
    // /<param name="name">角色的名称</param>
    // /<comment>创建父物体并修改初始状态</comment>
    public GameObject LoadPrefabsRoleMatchCloth(string name, Transform parent)
    {
        //加载并生成皮肤
        string aName = string.Format("Prefabs/MatchCloth/{0}", name);
        // Loads full "base+slot" companion names; the prefab under Prefabs/MatchCloth must carry
        // the whole name.
        GameObject instance = (GameObject)Instantiate(Resources.Load(aName));
        instance.transform.SetParent(parent);         //设置父物体
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;
    }

    public GameObject LoadPrefabsBullet(string name)
    {
        string aName = string.Format("Prefabs/Bullet/{0}", name);
        return Resources.Load(aName) as GameObject;
    }
    public GameObject LoadPrefabsOther(string name)
    {
        string aName = string.Format("Prefabs/Other/{0}", name);
        return Resources.Load(aName) as GameObject;

    }

    /// <summary> 加载预设的背景音乐 </summary>
    /// <param name="path">背景音乐路径</param>
    public AudioSource LoadPrefabsAudioSource(string path)
    {
        // The audio prefab is instantiated into the scene and its AudioSource returned, which is
        // null if the prefab lacks one.
        GameObject instance = (GameObject)Instantiate(Resources.Load("Prefabs/Audio/"+ path));
        return instance.GetComponent<AudioSource>();
    }


    public AudioClip LoadPrefabsAudioClip(string path)
    {
        // The clip is only loaded, not played; it is null when missing or not an AudioClip.
        return Resources.Load("Audio/BattleSoundEffect/" + path, typeof(AudioClip)) as AudioClip;
    }




    #endregion




}
