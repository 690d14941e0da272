// The start: the Login and MainMenu scenes and the prefabs they load (menu panels, audio sources, outfit
// parts), built in code as the editor would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class MenuScenes
{
    // ObjectsList's catalogue. Index 0 of hats, hairs and accessories is the "none" choice; an accessory's
    // prefix picks its slot; match parts are "<cloth or weapon>+<slot>".
    static readonly string[] Weapons = { "AWP", "AntimatterGun", "Archer", "ChickenPan", "FireWand", "IceWand", "LaserGun", "MASAS", "MKB", "MachineGun" };
    static readonly string[] Cloths = { "Cloth_0", "Cloth_1", "Cloth_2", "Cloth_3" }, Faces = { "Face_0", "Face_1", "Face_2", "Face_3" };
    static readonly string[] Hats = { "None", "Hat_1", "Hat_2", "Hat_3" }, Hairs = { "None", "Hair_1", "Hair_2", "Hair_3" };
    static readonly string[] Accs = { "None", "BackAcc_1", "BackAcc_2", "OverHeadAcc_1", "OverHeadAcc_2", "ArmRU_1", "ArmRU_2" };
    static readonly string[] MatchCloths = { "Cloth_2+WaistUCloth", "Cloth_2+WaistDCloth", "Cloth_3+BackCloth", "Cloth_3+ArmRUCloth", "Cloth_3+ArmLUCloth" };
    static readonly string[] MatchWeapons = { "Archer+LeftHand", "MachineGun+LeftHand" };

    public static void Register()
    {
        // Outfit parts: plain models.
        foreach (var (folder, names) in new[] { ("Hat", Hats), ("Hair", Hairs), ("Acc", Accs), ("MatchCloth", MatchCloths), ("Weapons", MatchWeapons) })
            foreach (var name in names)
                Engine.RegisterPrefab("Prefabs/" + folder + "/" + name, () => { var go = Build.Go(name); go.Add<MeshRenderer>(); return go; });

        foreach (var (name, type, life) in new[] { ("BGM", AudioSourceType.BGM, AudioPrefabsType.None),
            ("AudioSource", AudioSourceType.Effect, AudioPrefabsType.Destory), ("AudioSource2D", AudioSourceType.UI, AudioPrefabsType.Destory) })
            Engine.RegisterPrefab("Prefabs/Audio/" + name, () =>
            {
                var go = Build.Go(name);
                go.Add<AudioSource>();
                go.Add<Audios>(a => { a._AudioSourceType = type; a._AudioPrefabsType = life; });
                return go;
            });

        // UI prefabs (package, component = prefab name); a view's Awake runs before its manager's Awake/OnEnable.
        UI("MainMenuPanel", "MainMenu", typeof(MainMenuPanelView), typeof(MainMenuPanelLogic), typeof(MainMenuPanelManager));
        UI("ChangeRole", "ChangeRole", typeof(RoomPanelView), typeof(RoomPanelLogic), typeof(RoomPanelManager));
        UI("ClothPanel", "ClothPanel", typeof(ClothPanelView), typeof(ClothPanelLogic), typeof(ClothPanelManager));
        UI("TipUIPanel", "TipUIPanel", typeof(TipWatch));
        UI("PlayerRescueSlider", "PlayerRescueSlider");

        Engine.RegisterScene("Login", () =>
        {
            // The session object, kept across scenes (NetEvent's Awake calls DontDestroyOnLoad).
            var gm = Build.Go("GameManager");
            gm.Add<PrefableManager>(); gm.Add<GameMag>(); gm.Add<NetEvent>(); gm.Add<AudioManager>(); gm.Add<TipUIPanel>();
            gm.Add<ObjectsList>(Catalogue);
            var login = Build.Panel("Login", "Login", "Login", typeof(LoginScene)).GetComponent<LoginScene>();
            login._Host = Game.ServerHost;
            login._Port = Game.ServerPort;
            login._IsEnter3v3 = true;
        });

        Engine.RegisterScene("MainMenu", () =>
        {
            Build.Go("Main Camera", null, 0, 1.5f, -6).Add<Camera>().gameObject.tag = "MainCamera";
            var menu = Build.Go("MainMneuUIManager").Add<MainMneuUIManager>();
            // Position 0 is beside the room panel, 1 the dressing room's spot.
            for (int i = 0; i < 2; i++) menu._Pos[i] = Build.Go("Pos" + i, null, i == 0 ? -1.5f : 0).transform;
            // The preview players start active: the panels made in MainMneuUIManager.Start find player 0's
            // PlayerOptions in their Awake, then Start hides them.
            for (int i = 0; i < 3; i++)
            {
                var player = Build.Go("Player" + i, null, 2 * i);
                var model = Build.Go("Model", player.transform);
                Build.Body(model.transform, model.Add<PlayerOptions>());
                model.Add<ChangeAni>();
                model.Add<Rotation>();
                menu._Player[i] = player;
            }
            Build.OptionsPanel();
        });
    }

    static void UI(string name, string package, params Type[] scripts) =>
        Engine.RegisterPrefab("Prefabs/UIPanel/" + name, () => Build.Panel(name, package, name, scripts));

    static void Catalogue(ObjectsList o)
    {
        List<GameObject> Prefabs(string folder, IEnumerable<string> names) => names.Select(n => Build.Prefab("Prefabs/" + folder + "/" + n)).ToList();
        List<Material> Mats(string folder, IEnumerable<string> names) => names.Select(n => Build.Mat("Materials/" + folder + "/" + n)).ToList();
        o._WeaponPrefab = Prefabs("Weapons", Weapons);
        o._SkinMaterials = Mats("Cloth", Cloths);
        o._FaceMaterials = Mats("Face", Faces);
        o._HairPrefab = Prefabs("Hair", Hairs);
        o._HatPrefab = Prefabs("Hat", Hats);
        o._AccPrefab = Prefabs("Acc", Accs);
        o._ItemPrefab = new List<string> { "PItem_0", "SItem_0", "TItem_0" };
        o._MatchCloth = MatchCloths.Select(n => n.Split('+')[0]).Distinct().ToList();
        o._MatchClothPrefab = Prefabs("MatchCloth", MatchCloths);
        o._MatchWeapon = MatchWeapons.Select(n => n.Split('+')[0]).Distinct().ToList();
        o._MatchWeaponPrefab = Prefabs("Weapons", MatchWeapons);
    }
}

/// <summary>Host-side, on the tip prefab (not a game script): a tip removed before its two seconds are up
/// (a scene change, a newer tip) is kept for the next `show`, so no tip goes unseen.</summary>
class TipWatch : MonoBehaviour
{
    public static readonly List<string> CutShort = new List<string>();
    float _born;
    void Awake() => _born = Time.time;
    void OnDestroy()
    {
        var ui = GetComponent<FairyGUI.UIPanel>().ui;
        string text = ui.GetController("ShowTip").selectedIndex == 0 ? ui.GetChild("TipText").text : ui.GetChild("TipGameT").text;
        if (Time.time < _born + 1.9f && !string.IsNullOrEmpty(text)) CutShort.Add(text);
    }
}
