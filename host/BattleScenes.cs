// The start: the battle scenes (SampleScene, OneAndOneScene, OneSampleScene), the tutorial scene and the
// prefabs they load, built in code as the editor would.
using UnityEngine;

static class BattleScenes
{
    public static void Register()
    {
    }
}
