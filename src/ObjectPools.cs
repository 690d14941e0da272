/*
 * Keeps inactive GameObjects in lists keyed by an integer index. SwpanObject takes an object from
 * the list for the given index, or instantiates the prefab and names it with that index.
 * DestoryObject reads the index back from the object's name to store it. IEDestroy does the same
 * return after a delay when run as a coroutine.
 */
using System.Collections;                          

using System.Collections.Generic;          

using UnityEngine;                   

using DG.Tweening;

public class ObjectPools : MonoBehaviour    // 对象池
{

    Dictionary<int, List<GameObject>> _Pools;                  // 对象池集合

    private static ObjectPools _Instaces;

    public ObjectPools()                   // 对象池构造函数
    {
        _Pools = new Dictionary<int, List<GameObject>>();
    }

    // 静态方法供外部获取对象
    public static ObjectPools GetInstace()    
    {
        // Compared as an object: a MonoBehaviour made with new equals null to Unity's operator.
        if ((object)_Instaces == null)
        {
            _Instaces = new ObjectPools();
        }
        return _Instaces;
    }

    // 对象池生成物品
    public GameObject SwpanObject(GameObject prefab, Vector3 pos, Quaternion rot, int index)
    {
        int i = index;
        if (_Pools.ContainsKey(i) && _Pools[i].Count>0)
        {
            GameObject go = _Pools[i][0];
            go.SetActive(true);
            _Pools[i].Remove(go);
            go.transform.position = pos;            // 有则从对象池中删除，重置位置，显示
            go.transform.rotation = rot;
            return go;
        }
        else
        {
            GameObject go = Instantiate(prefab, pos, rot);            // 无则新建
            // The name carries the pool key: index 3 names the object "3", which DestoryObject
            // parses back into key 3.
            go.name = i.ToString();
            return go;
        }
    }

    // 对象池销毁物体
    public void DestoryObject(GameObject go)               // 对象池销毁
    {
        go.SetActive(false);
        // int.Parse throws for a name that is not an integer, so only objects named by SwpanObject
        // can be returned here.
        int i = int.Parse(go.name);
        if (!_Pools.ContainsKey(i))
        {
            _Pools.Add( i, new List<GameObject>());
        }
        _Pools[i].Add(go);
    }
    // 延时销毁
    public IEnumerator IEDestroy(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        ObjectPools.GetInstace().DestoryObject(go);
    }
}
