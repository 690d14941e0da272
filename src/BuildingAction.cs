/*
 * Tracks hit points for a destructible scene object and decides what happens when they reach zero.
 * BuildingData supplies the starting points and the type. At zero, a plain building is destroyed
 * and may request an item, while a tree swaps its Alive child for its Die child. A revive tree may
 * also request an item, and it restores itself later through ResurrectionIE. Items are requested
 * with a BuildCreateItem network message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BuildingData
{
	public string _BuildName;
	public float _BloodVolume;
	public BuildingType _BuildingType;
}
public class BuildingAction : MonoBehaviour
{
	public BuildingData _BuildingData;
	float _Hp;
	GameObject _Alive;
	GameObject _Die;
	public bool _IsDie;
    //品质道具名
    string[] _PItemName = { "PItem_0" };
    //白银装备名
    string[] _SItemName = { "SItem_0" };
    //青铜道具
    string[] _TItemName = { "TItem_0" };
	void Awake()
	{
		// Only tree types look up the Alive and Die children; the Building_Normal case in GetHurt
		// calls IsCreateItem and never touches them.
		if (_BuildingData._BuildingType!= BuildingType.Building_Normal)
		{
			
			_Alive = this.transform.Find("Alive").gameObject;
			_Die = this.transform.Find("Die").gameObject;
		}
		
		_Hp = _BuildingData._BloodVolume;
	}
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	public void GetHurt(float hurt, string id)
	{
		_Hp -= hurt;
		// Example: 100 points and a 120 hit leave -20, which is clamped to 0 before the type's
		// case runs.
		if (_Hp <= 0)
		{
			_Hp = 0;
			switch (_BuildingData._BuildingType)
			{
			case BuildingType.Building_Normal:
				{
					IsCreateItem(id);
					break;
				}
			case BuildingType.Building_NormalTree:
				{
					_Alive.SetActive(false);
					_Die.SetActive(true);
					_IsDie = true;
					break;
				}
			case BuildingType.Building_ReviveTree:
				{
					_Alive.SetActive(false);
					_Die.SetActive(true);
					IsCreateItemDro(id);
					_IsDie = true;
					Resurrection(60);
					break;
				}
			default:
				break;
			}
		}
	}

	
	public void IsCreateItemDro(string id)
	{
		
		
		GameObject otoGameObj = GameObject.Find("OneToOne"); //查看是否是单机模式
		bool isDrop = false;
		if (otoGameObj!=null)
		{
			isDrop = Sys._Instance.IsDropItem(0.3f);
		}
		else
		{
			isDrop = Sys._Instance.IsDropItem(0.3f);
		}
		if (isDrop)
		{
			// A client whose own id differs from the hitter's id returns here, so only the
			// hitter's client sends the request.
			if (id != GameMag._Instant._Id)
			{
				return;
			}
			//x 坐标
			float x = transform.position.x + Random.Range(1, 2);
			//y 坐标
			float y = transform.position.y;
			//z 坐标
			float z = transform.position.z + Random.Range(1, 2);
			// Random.Range(1, 2) uses the int overload, whose max is exclusive, so x and z are
			// each offset by exactly 1.
			Vector3 point = new Vector3(x, y, z);
			//角度去 x
			Vector3 angles= this.transform.eulerAngles;
			//物体资源名字
			string itemName = _TItemName[Random.Range(0, _TItemName.Length)];
			//生成器spawm
			NetEvent._Instant.SendData("BuildCreateItem",itemName,point.x,point.y,point.z,angles.x,angles.y,angles.z);
		}
	}

	/// <summary>
	/// Passes 0.06 to IsDropItem when a OneToOne object exists and 0.2 otherwise. On a drop,
	/// OneToOne mode may send a _SItemName item after a 0.15 check, while other modes use a 0.7
	/// check to choose _PItemName over _SItemName.
	/// </summary>
	public void IsCreateItem(string id)
	{
		GameObject otoGameObj = GameObject.Find("OneToOne"); //查看是否是单机模式
		bool isDrop = false;
		if (otoGameObj!=null)
		{
			isDrop = Sys._Instance.IsDropItem(0.06f);
		}
		else
		{
			isDrop = Sys._Instance.IsDropItem(0.2f);
		}
		if (isDrop)
		{
			Vector3 point = this.transform.position;
			Vector3 angles = this.transform.eulerAngles;
			// The building goes on every client; only the hitter's client asks for the drop.
			Destroy(gameObject);
			if (id != GameMag._Instant._Id)
			{
				return;
			}
			if (otoGameObj!=null)
			{
				if (Sys._Instance.IsDropItem(0.15f))
				{
					string itemName = _SItemName[Random.Range(0, _SItemName.Length)];
					Destroy(gameObject);
					NetEvent._Instant.SendData("BuildCreateItem", itemName, point.x, point.y, point.z, angles.x, angles.y, angles.z);
				}
			}
			else
			{
				if (Sys._Instance.IsDropItem(0.7f))
				{
					string itemName = _PItemName[Random.Range(0, _PItemName.Length)];
					Destroy(gameObject);
					NetEvent._Instant.SendData("BuildCreateItem", itemName, point.x, point.y, point.z, angles.x, angles.y, angles.z);
				}
				else
				{
					string itemName = _SItemName[Random.Range(0, _SItemName.Length)];
					Destroy(gameObject);
					NetEvent._Instant.SendData("BuildCreateItem", itemName, point.x, point.y, point.z, angles.x, angles.y, angles.z);
				}
			}
            
			
		}
		else
		{
			Destroy(gameObject);
		}
	}
	public void AddHp(float hp)
	{
		Debug.Log("变巨术加血");
		// Scales the current points rather than adding to them: for example, 40 points with hp 1.5
		// give 60.
		_Hp *= hp;
	}
	#region 复活时间
	public void Resurrection(float timer)
	{
		StartCoroutine(ResurrectionIE(timer));
	}
	IEnumerator ResurrectionIE(float timer)
	{
		yield return new WaitForSeconds(timer);
		// The points are reset from _BloodVolume after the wait, so any AddHp scaling is gone
		// after a revive.
		_Hp = _BuildingData._BloodVolume;
		
		_Alive.SetActive(true);
		_Die.SetActive(false);
		_IsDie = false;
	}
	#endregion

}
