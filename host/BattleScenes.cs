// The start: the battle scenes (SampleScene, OneAndOneScene, OneSampleScene), the tutorial scene and the
// prefabs they load (the player, buildings, item points, items, the turret, the HUD), built in code as the
// editor would. Weapons and bullets are in BattleWeapons.cs.
using System;
using UnityEngine;

static class BattleScenes
{
    // Layers the scripts test: 10 buildings, 11 flying bullets, 13 items; 9 the player's range triggers,
    // which the project's collision matrix keeps off the items (a player picks an item up with its body).
    public const int RangeLayer = 9, BuildingLayer = 10, BulletLayer = 11, ItemLayer = 13;

    public static void Register()
    {
        Physics.IgnoreLayerCollision(RangeLayer, ItemLayer);
        // Half the side of the square map, as the server lays it out (3v3 is larger).
        Engine.RegisterScene("SampleScene", () => Battle(40, false));
        Engine.RegisterScene("OneAndOneScene", () => Battle(20, false));
        Engine.RegisterScene("OneSampleScene", () => Battle(20, true));
        Engine.RegisterScene("NewPlayerScene", () =>
        {
            MainCamera();
            Joysticks();
            UnityEngine.Object.Instantiate(Build.Prefab("Prefabs/UIPanel/GameMainPanel"));
            Build.OptionsPanel();
        });

        Engine.RegisterPrefab("Prefabs/UIPanel/GameMainPanel", () => Build.Panel("GameMainPanel", "GameMainPanel", "GameMainPanel",
            typeof(GameMainPanelView), typeof(GameMainPanelManager), typeof(GameMainPanelLogic), typeof(BulletLevelImage)));
        Engine.RegisterPrefab("Prefabs/PlayerModel/PlayerManger", PlayerManger);
        Engine.RegisterPrefab("Prefabs/PlayerModel/LaserGunModel", () => Model("LaserGunModel"));

        // Buildings: walls are destroyed at 0 HP (and may drop a level or speed item), big trees fall and grow
        // again (and may drop the heal item), common trees fall; the item point is a supply box.
        for (int i = 0; i < 3; i++)
        {
            int k = i;
            Engine.RegisterPrefab("Prefabs/Building/Wall_" + k, () => Building("Wall_" + k, BuildingType.Building_Normal, 30, new Vector3(2 + k, 3, 1.5f)));
            Engine.RegisterPrefab("Prefabs/Building/BigTree_" + k, () => Building("BigTree_" + k, BuildingType.Building_ReviveTree, 20 + 5 * k, new Vector3(2, 4, 2)));
            Engine.RegisterPrefab("Prefabs/Building/Tree_" + k, () => Building("Tree_" + k, BuildingType.Building_NormalTree, 10 + 5 * k, new Vector3(1, 3, 1)));
        }
        Engine.RegisterPrefab("Prefabs/TheItem", () => Building("TheItem", BuildingType.Building_Normal, 10, new Vector3(1.5f, 1.5f, 1.5f)));

        foreach (var name in new[] { "PItem_0", "SItem_0", "TItem_0" })
            Engine.RegisterPrefab("Prefabs/Item/" + name, () =>
            {
                var item = Model(name);
                item.layer = ItemLayer;
                item.Add<ItemData>(d => d.ItemType = name);
                item.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.5f; c.center = new Vector3(0, 0.5f, 0); });
                return item;
            });

        Engine.RegisterPrefab("Prefabs/Turrets/Turret", () =>
        {
            var turret = Model("Turret");
            turret.Add<EmitTurret>(t =>
            {
                t._BulletPre = Build.Prefab("Prefabs/Bullet/Turret/Turret_Bullet");
                t._ShootPos = Build.Go("ShootPos", turret.transform, 0, 1.4f, 1).transform;
                t._ShootSpeed = 2;
            });
            return turret;
        });

        BattleWeapons.Register();
    }

    /// <summary>A team or survival battle on a square map of half side `half`.</summary>
    static void Battle(float half, bool survival)
    {
        MainCamera();
        Build.Go("BulletParent");
        Build.Go("BulletManager").Add<BulletManager>();
        Build.Go("FackPlayerRotation");
        // The floor: bullets leaving this trigger come back in on the opposite side.
        Build.Go("PlanelModel").Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2 * half, 4, 2 * half); });
        // The border walls keep the players on the map (PlayerSpeedLimit feels them by name).
        var border = Build.Go("MapBorder");
        for (int i = 0; i < 4; i++)
        {
            float at = (i % 2 == 0 ? -1 : 1) * (half + 1);
            bool alongX = i < 2; // the south and north walls run along x, the west and east ones along z
            Build.Go("MapBorder", border.transform, alongX ? 0 : at, 0, alongX ? at : 0).Add<BoxCollider>(b =>
            {
                b.size = alongX ? new Vector3(2 * half + 4, 4, 2) : new Vector3(2, 4, 2 * half + 4);
                b.center = new Vector3(0, 1, 0);
            });
        }
        Joysticks();
        UnityEngine.Object.Instantiate(Build.Prefab("Prefabs/UIPanel/GameMainPanel"));
        Build.Panel("MinMapPanel", "MinMapPanel", "MinMapPanel", typeof(MinMapPanelView), typeof(MinMapPanelLogic), typeof(MinMapPanelManager));
        Build.OptionsPanel();

        GameObject[] walls = Set("Wall"), bigTrees = Set("BigTree"), trees = Set("Tree");
        var builder = Build.Go("CreateLodingBuild");
        if (survival)
        {
            Build.Go("OneToOne");
            builder.Add<OneCreateLodingBuild>(b => { b._WallBuildPre = walls; b._TreeBuildPre = bigTrees; b._CommonBuildTreePre = trees; });
            Build.Go("OneBattleManager").Add<OneBattleManager>();
        }
        else
        {
            builder.Add<CreateLodingBuild>(b => { b._WallBuildPre = walls; b._TreeBuildPre = bigTrees; b._CommonBuildTreePre = trees; });
            Build.Go("BattleManager").Add<BattleManager>();
        }
    }

    static GameObject[] Set(string kind) => Array.ConvertAll(new[] { 0, 1, 2 }, i => Build.Prefab("Prefabs/Building/" + kind + "_" + i));

    /// <summary>The main camera looking down at the local player; its child trigger is the part of the map
    /// on screen (MiniMapCamera: players inside need no minimap pointer).</summary>
    static void MainCamera()
    {
        var cam = Build.Go("Main Camera", null, 0, 15, -10);
        cam.tag = "MainCamera";
        cam.Add<Camera>();
        cam.Add<CamerManager>();
        cam.transform.rotation = Quaternion.Euler(56.3f, 0, 0);
        var view = Build.Go("MiniMapCamera");
        view.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(30, 6, 20); });
        view.Add<MiniMapCamera>();
        view.transform.SetParent(cam.transform);
    }

    static void Joysticks()
    {
        var canvas = Build.Go("EasyTouchControlsCanvas");
        foreach (var name in new[] { "Move", "Rotation", "Skill" }) Build.Go(name + " Joystick", canvas.transform).Add<ETCJoystick>();
        canvas.transform.Find("Skill Joystick").gameObject.Add<SkillArea>();
    }

    /// <summary>The player: scripts on the root with its body collider; child 0 turns with the aim and holds
    /// the shoot point and the model; the hit collider (tagged PlayerModelTag), the graze range, the minimap
    /// sign, the super-shot aim point and the rest are children of the root, where the scripts look.</summary>
    static GameObject PlayerManger()
    {
        var root = Build.Go("PlayerManger");
        root.tag = "Player";
        root.Add<Player>(p => p._PlayerState = new PlayerState());
        var options = root.Add<PlayerOptions>();
        root.Add<PlayerBuff>();
        root.Add<PlayerEatItem>();
        root.Add<ShowHidePlayer>();
        root.Add<IsShowHidePlayer>();
        root.Add<MiniMapHeadSign>();
        root.Add<Rigidbody>();
        root.Add<CapsuleCollider>(c => { c.radius = 0.5f; c.center = new Vector3(0, 1, 0); });

        var rotation = Build.Go("PlayerRotation", root.transform);
        Build.Go("ShootPosition", rotation.transform, 0, 1, 0.8f);
        Build.Body(Build.Go("Model", rotation.transform).transform, options);
        // "Trigger" is a little larger than the hit collider: MKBSuperBullet takes the crossing point from it.
        Trigger(Build.Go("Trigger", root.transform), 0.6f);
        Trigger(Build.Go("PlayerModel", root.transform), 0.5f).tag = "PlayerModelTag";
        var miss = Trigger(Build.Go("MissRange", root.transform), 1.6f);
        miss.tag = "MissRangeTag";
        Build.Go("New Sprite", miss.transform).Add<SpriteRenderer>();
        var mini = Build.Go("MiniMapSprite", root.transform, 0, 5, 0);
        mini.Add<SpriteRenderer>();
        Build.Go("New Sprite", mini.transform).Add<SpriteRenderer>();
        var area = Build.Go("SkillArea", root.transform);
        Build.Go("AimPoint", area.transform);
        area.SetActive(false);
        var die = Build.Go("DieRange", root.transform);
        die.Add<SpriteRenderer>();
        die.SetActive(false);
        Trigger(Build.Go("SpeedLimit", root.transform), 0.7f).Add<PlayerSpeedLimit>();
        return root;
    }

    static GameObject Trigger(GameObject go, float radius)
    {
        go.layer = RangeLayer;
        go.Add<CapsuleCollider>(c => { c.isTrigger = true; c.radius = radius; c.center = new Vector3(0, 1, 0); });
        return go;
    }

    /// <summary>A plain model: a GameObject with a mesh.</summary>
    public static GameObject Model(string name, Transform parent = null)
    {
        var go = Build.Go(name, parent);
        go.Add<MeshRenderer>();
        return go;
    }

    /// <summary>A building on layer 10 with a solid box; trees have the Alive and Die models it toggles.</summary>
    static GameObject Building(string name, BuildingType type, float hp, Vector3 size)
    {
        var go = Model(name);
        go.layer = BuildingLayer;
        go.Add<BuildingAction>(b => b._BuildingData = new BuildingData { _BuildName = name, _BloodVolume = hp, _BuildingType = type });
        go.Add<BoxCollider>(b => { b.size = size; b.center = new Vector3(0, size.y / 2, 0); });
        if (type != BuildingType.Building_Normal)
        {
            Model("Alive", go.transform);
            Model("Die", go.transform).SetActive(false);
        }
        return go;
    }
}
