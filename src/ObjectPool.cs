/*
 * Keeps inactive GameObjects in one list for reuse. SwpanObject reactivates and repositions the
 * first stored object, or instantiates the prefab when the list is empty. DestoryObject
 * deactivates an object and stores it. The list is not keyed by prefab, so any stored object can
 * come back for any prefab request. One shared instance is reached through GetInstance.
 */
using System.Collections.Generic;          

using UnityEngine;                   

using DG.Tweening;

public class ObjectPool : MonoBehaviour    // 对象池
{

    public List<GameObject> _Pools;                  // 对象池集合

    private static ObjectPool _Instance;

    public ObjectPool()                   // 对象池构造函数
    {
        _Pools = new List<GameObject>();
    }

    // 静态方法供外部获取对象
    public static ObjectPool GetInstance()    
    {
        // Compared as an object: a MonoBehaviour made with new equals null to Unity's operator.
        if ((object)_Instance == null)
        {
            _Instance = new ObjectPool();
        }
        return _Instance;
    }

    // 对象池生成物品
    public GameObject SwpanObject(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        if (_Pools.Count > 0)
        {
            var go = _Pools[0];
            _Pools.Remove(go);
            go.SetActive(true);
            go.transform.position = pos;            // 有则从对象池中删除，重置位置，显示
            go.transform.rotation = rot;
            return go;
        }
        else
        {
            return Instantiate(prefab, pos, rot);            // 无则新建
        }
    }

    // 对象池销毁物体
    public void DestoryObject(GameObject go)               // 对象池销毁
    {
        go.SetActive(false);
        _Pools.Add(go);
    }

    // 对象池全部销毁
    public void DestroyAll()
    {
        // Only deactivates; the objects stay in the list and remain available to SwpanObject.
        if (_Pools.Count > 0)                               
        {
            for (int i = 0; i < _Pools.Count; i++)
            {
                _Pools[i].SetActive(false);
            }
        }
    }
}
