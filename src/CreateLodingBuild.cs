/*
 * Builds the scene's walls, trees and item spawn points from server messages. Start registers a
 * handler for each message kind and then asks the server whether the buildings exist. If the reply
 * flag is 0, it requests creation, sending 2 for OneAndOneScene or 3 for SampleScene. Each handler
 * removes itself on its first message, so each kind is built once per instance. Every spawned
 * object is parented under this transform.
 */
using UnityEngine;
//在指定位置上，创建人特色建筑物
public class CreateLodingBuild : MonoBehaviour
{
	//在一个圈范围内
	Vector3 _BornPoint;
	 //在集合里的位置
	int _BuildPreRandom;
	GameObject _BuildGO;
	GameObject _ItemPosition;
	//墙壁的预设
	public GameObject[] _WallBuildPre = new GameObject[3];
	//大树
	public GameObject[] _TreeBuildPre = new GameObject[3];
	//普通树
	public GameObject[] _CommonBuildTreePre = new GameObject[3];
	// Use this for initialization
	void Start()
	{
		// The handlers are registered before IsCreateBuild sends its request, so they are already
		// in place for any messages that follow it.
		NetMgr._SrvConn._MsgDist.AddListener("Build",RecvCreateWallBuild);
		NetMgr._SrvConn._MsgDist.AddListener("BuildBigTree",RecvCreateBigTree);
		NetMgr._SrvConn._MsgDist.AddListener("BuildCommonTree",RecvCreateCommonTree);
		NetMgr._SrvConn._MsgDist.AddListener("Item",RecvCreateItem);
		StartCreateBuildAndItem();
	}
	/**************
	 * 大树
	 * *****/
	public void RecvCreateBigTree(ProtocolBase protocolBase)
	{
		NetMgr._SrvConn._MsgDist.DelListenter("BuildBigTree", RecvCreateBigTree);
		CreateBuild(_TreeBuildPre,protocolBase);
	}
	/// <summary>
	/// After the leading name string, the message holds a count, then for each entry a prefab index
	/// into obj and integer x and z values. Example: a count of 1 with entry (2, 10, -5) spawns
	/// obj[2] at (10, 0, -5), named with the suffix ",0".
	/// </summary>
	public void CreateBuild(GameObject[] obj,ProtocolBase protocolBase)
	{
		ProtocolBytes protocol =(ProtocolBytes) protocolBase;
		int start = 0;
        string _ = protocol.GetString(start, ref start);
        int buildCount = protocol.GetInt(start, ref start);
		for (int j = 0; j < buildCount; j++)
		{
			int i = protocol.GetInt(start, ref start);
			Debug.LogWarning("i+ " + i);
			float x = protocol.GetInt(start, ref start);
			float z = protocol.GetInt(start, ref start);
			InstantiateBuild(obj[i], new Vector3(x, 0f, z));
			// _BuildGO is the object InstantiateBuild just created; its name is the prefab name
			// plus the entry's position in the message.
			_BuildGO.name = obj[i].name + "," + j;
		}
	}
	/*************
	 * 普通树
	 * ***********/
	public void RecvCreateCommonTree(ProtocolBase protocolBase)

	{
		NetMgr._SrvConn._MsgDist.DelListenter("BuildCommonTree", RecvCreateCommonTree);
		CreateBuild(_CommonBuildTreePre,protocolBase);
	}
	public void RecvCreateItem(ProtocolBase protocolBase)
	{
		NetMgr._SrvConn._MsgDist.DelListenter("Item", RecvCreateItem);
		ProtocolBytes protocolBytes = (ProtocolBytes)protocolBase;
		int index = 0;
		string str = protocolBytes.GetString(index, ref index);
		int count = protocolBytes.GetInt(index, ref index);
		for (int i = 0; i < count; i++)
		{
			float x = protocolBytes.GetInt(index, ref index);
			float z = protocolBytes.GetInt(index, ref index);
			Vector3 v = new Vector3(x, 0, z);
			// Items are placed at a local position under this transform, whereas buildings are
			// given a world position before parenting.
			_ItemPosition = Instantiate(Resources.Load("Prefabs/TheItem")) as GameObject;
			_ItemPosition.name = "ItemPosition_" + i;
			_ItemPosition.transform.SetParent(this.transform);
			_ItemPosition.transform.localPosition = v;
		}
	}

	public void RecvCreateWallBuild(ProtocolBase protocolBase)
	{
		NetMgr._SrvConn._MsgDist.DelListenter("Build", RecvCreateWallBuild);
		CreateBuild(_WallBuildPre,protocolBase);
	}
	// 决赛用
	public void StartCreateBuildAndItem()
	{
		IsCreateBuild();//檢測是否創建墙壁

	}

    #region 创去墙壁/大树/普通树
    private void IsCreateBuild()
	{
		ProtocolBytes protocol = new ProtocolBytes();
		protocol.AddString("IsCreateBuild");
		NetMgr._SrvConn.Send(protocol, IsCreateBack);
	}
	private void IsCreateBack(ProtocolBase protocolB)
	{
		ProtocolBytes protocol = (ProtocolBytes)protocolB;
		int start = 0;
        string s = protocol.GetString(start, ref start);
		int isCreated = protocol.GetInt(start,ref start);
		if (isCreated==0)
		{
			//创建建筑物
			CreateBuildings();
		}
	}
	/// <summary>
	///创建建筑物
	///createNum==1  4个人
	///createNum==2  2个人
	/// </summary>
	private void CreateBuildings()
	{
		ProtocolBytes protocol = new ProtocolBytes();
		protocol.AddString("CreateBuild");
		// Scenes other than these two send the request with no integer.
		if (GameMag._Instant._ModelSceneName== "OneAndOneScene")
		{
			protocol.AddInt(2);
		}
		else if (GameMag._Instant._ModelSceneName == "SampleScene")
		{
			protocol.AddInt(3);
		}
		NetMgr._SrvConn.Send(protocol, CreateBuildBack);
	}
	public void CreateBuildBack(ProtocolBase protocol)
	{
		ProtocolBytes _protocol = (ProtocolBytes)protocol;
		int start = 0;
        string s = _protocol.GetString(start, ref start);
		int isFirst = _protocol.GetInt(start,ref start);
		if (isFirst==0)
		{
			//创建完成
		}
	}

	private void InstantiateBuild(GameObject go, Vector3 point)
	{
		_BuildGO = Instantiate(go, point, Quaternion.identity);
		// SetParent keeps the world position by default, so the message coordinates stay world
		// coordinates.
		_BuildGO.transform.SetParent(this.transform);
	}
    #endregion
}
