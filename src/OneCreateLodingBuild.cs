/*
 * Builds walls, trees and item spawn points from server messages. Start registers a self-removing
 * handler for each message kind and then asks whether the buildings exist. A reply flag of 0 leads
 * to a CreateBuild request that always carries 1. CreateBuild places prefabs by index and integer
 * coordinates under this transform, and RecvCreateItem places TheItem prefabs at local positions.
 */
using UnityEngine;
//在指定位置上，创建人特色建筑物
public class OneCreateLodingBuild : MonoBehaviour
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

		// The handlers are registered before IsCreateBuild sends its request, so they are in place
		// for any messages that follow it.
		NetMgr._SrvConn._MsgDist.AddListener("Build", RecvCreateWallBuild);
		NetMgr._SrvConn._MsgDist.AddListener("BuildBigTree", RecvCreateBigTree);
		NetMgr._SrvConn._MsgDist.AddListener("BuildCommonTree", RecvCreateCommonTree);
		NetMgr._SrvConn._MsgDist.AddListener("Item", RecvCreateItem);
		StartCreateBuildAndItem();
	}
	/**************
	 * 大树
	 * *****/
	public void RecvCreateBigTree(ProtocolBase protocolBase)
	{
		// Because the handler is removed first, only the first BuildBigTree message is built and
		// later ones are not handled here.
		NetMgr._SrvConn._MsgDist.DelListenter("BuildBigTree", RecvCreateBigTree);
		CreateBuild(_TreeBuildPre, protocolBase);
	}
	public void CreateBuild(GameObject[] obj, ProtocolBase protocolBase)
	{
		ProtocolBytes protocol = (ProtocolBytes)protocolBase;
		int start = 0;
        string _ = protocol.GetString(start, ref start);

        // The count is followed, for each entry, by an index into obj and integer x and z values,
        // each read by advancing start. Example: a count of 2 with entries (0, 4, 8) and (1, -3,
        // 6) spawns obj[0] at (4, 0, 8) and obj[1] at (-3, 0, 6), named with the suffixes ",0" and
        // ",1".
        int buildCount = protocol.GetInt(start, ref start);
		for (int j = 0; j < buildCount; j++)
		{
			int i = protocol.GetInt(start, ref start);
			Debug.LogWarning("i+ " + i);
			// The coordinates arrive as integers, so positions fall on whole units with y fixed at
			// 0.
			float x = protocol.GetInt(start, ref start);
			float z = protocol.GetInt(start, ref start);
			InstantiateBuild(obj[i], new Vector3(x, 0f, z));
			_BuildGO.name = obj[i].name + "," + j;
		}
	}
	/*************
	 * 普通树
	 * ***********/
	public void RecvCreateCommonTree(ProtocolBase protocolBase)

	{
		NetMgr._SrvConn._MsgDist.DelListenter("BuildCommonTree", RecvCreateCommonTree);
		CreateBuild(_CommonBuildTreePre, protocolBase);
	}
	public void RecvCreateItem(ProtocolBase protocolBase)
	{
		NetMgr._SrvConn._MsgDist.DelListenter("Item", RecvCreateItem);
		ProtocolBytes protocolBytes = (ProtocolBytes)protocolBase;
		int index = 0;
		string str = protocolBytes.GetString(index,ref index);
		int count = protocolBytes.GetInt(index,ref index);
		for (int i = 0; i < count; i++)
		{
			float x = protocolBytes.GetInt(index,ref index);
			float z = protocolBytes.GetInt(index,ref index);
			Vector3 v = new Vector3(x, 0, z);
			// Each item loads Prefabs/TheItem from Resources and is named by its order in the
			// message.
			_ItemPosition = Instantiate(Resources.Load("Prefabs/TheItem")) as GameObject;
			_ItemPosition.name = "ItemPosition_" + i;
			_ItemPosition.transform.SetParent(this.transform);
			_ItemPosition.transform.localPosition = v;
		}

	}

	public void RecvCreateWallBuild(ProtocolBase protocolBase)
	{
		NetMgr._SrvConn._MsgDist.DelListenter("Build", RecvCreateWallBuild);
		CreateBuild(_WallBuildPre, protocolBase);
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
		// A non-zero flag sends no creation request.
		if (isCreated==0)
		{
			//创建建筑物
			CreateBuildings();
		}
	}
	/// <summary>
	/// 创建建筑物
	///createNum==1  4个人
	///createNum==2  2个人
	/// </summary>
	private void CreateBuildings()
	{
		ProtocolBytes protocol = new ProtocolBytes();
		protocol.AddString("CreateBuild");
		// Unlike the scene-dependent values in CreateLodingBuild, this request always sends 1.
		protocol.AddInt(1);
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
		_BuildGO = Instantiate(go, new Vector3(point.x, point.y, point.z), Quaternion.identity);
		_BuildGO.transform.SetParent(this.transform);
	}
    #endregion
}
