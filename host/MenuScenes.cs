// The start: the Login and MainMenu scenes and the prefabs they load, built in code as the editor would.
using UnityEngine;

static class MenuScenes
{
    public static void Register()
    {
    }
}
