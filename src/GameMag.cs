/*
 * Keeps global player settings (id, team, model scene name, 3v3 entry flag) behind a static
 * instance that is only assigned in Start, so readers of _Instant before then see null.
 */
using UnityEngine;

public class GameMag : MonoBehaviour {

    public static GameMag _Instant;//静态变量
    public GameObject _RoleObj;
    public string _Id = "Player";
    public string _Team = string.Empty;
    public string _ModelSceneName = "NewPlayerScene";
    public bool _IsCanEnter3V3 = true;

    void Start() {
        _Instant = this;
    }

    /// <summary> 用于判断是否使用了这场景 </summary>
    public bool IsUseOneBattleManager()
    {
        //当判断是单人模式时，需要加载此模块。
        if (_ModelSceneName == "OneSampleScene")
            return true;
        return false;
    }

    public void SetIsCanEnter3V3(bool iscanenter)
    {
        _IsCanEnter3V3 = iscanenter;
    }

}
