/*
 * Checks game rules in-process: each test starts the game through Begin, which joins the game's
 * connection to a loopback Peer, sets the local id to "me" and loads a scene, then advances the
 * engine with Run and asserts component state. Spawn and OneSpawn create players through the two
 * battle managers, Building places building prefabs, and Preview fetches the menu's dressed model.
 * Peer.Sent returns everything the game sent since its last call by making the game send a
 * numbered marker and reading frames until it arrives, so tests call Sent once to discard older
 * traffic before the action they check. Tell sends a message to the game and returns once the
 * game's connection has queued something.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules the jobs rest on, in-process through the host's scenes and prefabs. The engine and the
/// game's singletons are static, so every test here runs in the one "Engine" collection, one at a time.</summary>
[Collection("Engine")]
public class RuleTests
{
    // ---- LoginScene ----

    [Fact]
    public void RegisterChecksTakeLettersAndDigitsOnlyAndFindChineseAnywhere()
    {
        // With "Login" Begin loads no scene and keeps the Login scene that starting the game
        // brought up.
        using var game = Begin("Login");
        var login = Object.FindObjectOfType<LoginScene>();
        // IsNumAndEnCh accepts only ASCII letters and digits, so underscore and the empty string
        // fail; checkString is true only when a Chinese character is present.
        Assert.True(LoginScene.IsNumAndEnCh("Bob42"));
        Assert.False(LoginScene.IsNumAndEnCh("bob_42"));
        Assert.False(LoginScene.IsNumAndEnCh(""));
        Assert.True(login.checkString("bob勃"));
        Assert.False(login.checkString("bob_42"));
        Assert.False(login.checkString(""));
    }

    // ---- PlayerBuff ----

    [Fact]
    public void ANamedLockCountsOnceAndTheFlagHoldsUntilTheLastLockGoes()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AWP");
        var s = p._PlayerState;
        // Each pair is a lock setter taking (on, key) and a check of the flag; the three Can flags
        // are negated because a held lock makes them false.
        var locks = new (Action<bool, string> set, Func<bool> held)[]
        {
            (p.InvincibleList, () => s._IsInvincible), (p.CollisionBulletList, () => s._IsCollisionBullet),
            (p.CanMoveList, () => !s._IsCanMove), (p.CanRotationList, () => !s._IsCanRotation), (p.CanShootList, () => !s._IsCanShoot),
        };
        // Keys behave like a set: Options set twice is released by one call, leaving
        // MKBSuperBulletEffectIE alone to hold the flag until it goes.
        foreach (var (set, held) in locks)
        {
            set(true, "Options");
            set(true, "Options");
            set(true, "MKBSuperBulletEffectIE");
            set(false, "Options");
            Assert.True(held());
            set(false, "MKBSuperBulletEffectIE");
            Assert.False(held());
        }
    }

    [Fact]
    public void OverlappingTimedLocksHoldTheFlagUntilBothHaveEnded()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AWP");
        var s = p._PlayerState;
        // The float overloads start timed locks of that many seconds.
        var timed = new (Action<float> start, Func<bool> held)[]
        {
            (p.InvincibleList, () => s._IsInvincible), (p.CollisionBulletList, () => s._IsCollisionBullet),
            (p.CanMoveList, () => !s._IsCanMove), (p.CanRotationList, () => !s._IsCanRotation), (p.CanShootList, () => !s._IsCanShoot),
        };
        foreach (var t in timed) t.start(1);
        // Run(0.5) then Run(0.75) puts the clock at 1.25 s after the first start and 0.75 s after
        // the second; the later Run(0.5) passes the second's end at 1.5 s.
        Run(0.5f);
        foreach (var t in timed) t.start(1);
        Run(0.75f); // the first ones have ended
        Assert.All(timed, t => Assert.True(t.held()));
        Run(0.5f);
        Assert.All(timed, t => Assert.False(t.held()));
    }

    [Fact]
    public void SpeedMultipliersMultiplyAndATimedSpeedKeepsItsFirstMultiplier()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AWP");
        var s = p._PlayerState;
        p.BuffSpeedList(true, "IceAoe", 0.7f);
        p.BuffSpeedList("MASASS", 0.8f, 1);
        // An untimed IceAoe 0.7 times a timed MASASS 0.8 gives 0.56, compared to four decimals
        // because the float product is not exact.
        Assert.Equal(0.56f, s._BuffMoveSpeed, 4);
        Run(0.5f);
        // A second MASASS while the first lasts keeps the first multiplier, 0.8, instead of the
        // new 0.5.
        p.BuffSpeedList("MASASS", 0.5f, 1);
        Assert.Equal(0.56f, s._BuffMoveSpeed, 4);
        Run(0.75f); // the first timer has ended, the second still holds its type at 0.8
        Assert.Equal(0.56f, s._BuffMoveSpeed, 4);
        Run(0.5f);
        // The second timer ended at 1.5 s, leaving only IceAoe's 0.7; removing it returns to 1.
        Assert.Equal(0.7f, s._BuffMoveSpeed, 4);
        p.BuffSpeedList(false, "IceAoe", 0.7f);
        Assert.Equal(1f, s._BuffMoveSpeed);
    }

    // ---- Player ----

    [Fact]
    public void HealIsCappedAtTheWeaponsHpUnlessOverAndZeroHpKillsAndOnlyTheLocalPlayerReportsIt()
    {
        using var game = Begin("OneAndOneScene");
        var me = Spawn("me", "AWP"); // AWP: 100 HP
        var other = Spawn("bob", "MKB");
        me.PlayerLife(-30);
        // 100 - 30 = 70, plus 50 is capped at 100; with the over flag 20 more reaches 120.
        me.AddHP(50, false);
        Assert.Equal(100, me._PlayerHp);
        me.AddHP(20, true);
        Assert.Equal(120, me._PlayerHp);

        // Discards earlier traffic so later Sent calls hold only what follows.
        game.Sent();
        other.PlayerLife(-500);
        Assert.True(other._PlayerState._IsDie);
        Assert.Empty(game.Sent()); // a remote player's death and HP are for its own client to report
        me.PlayerLife(-500);
        // HP stops at 0; death adds a PlayerRescue and sends exactly one RoleDie.
        Assert.Equal(0, me._PlayerHp);
        Assert.True(me._PlayerState._IsDie);
        Assert.NotNull(me.GetComponent<PlayerRescue>());
        Assert.Single(game.Sent(), m => m.GetName() == "RoleDie");
        me.PlayerLife(-10); // hit again while down
        // A hit while dead adds no second rescue component and sends no further RoleDie.
        Assert.Single(me.gameObject.GetComponents<PlayerRescue>());
        Assert.DoesNotContain(game.Sent(), m => m.GetName() == "RoleDie");
    }

    [Fact]
    public void SuperShotAndDashWaitOutTheirCooldownsWhichAGrazeShortens()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AWP"); // super cooldown 12 s, dash 6 s, both started at spawn
        // The super cooldown starts at spawn; _CDtimer drops by 1 per second of Run.
        Assert.True(p._IsCD);
        Assert.Equal(12, p._CDtimer);
        Run(1);
        Assert.Equal(11, p._CDtimer);
        p.PlayerSuperBulletShoot();
        p.PlayerDash();
        Run(1);
        Assert.Equal(10, p._CDtimer);
        // A super shot or dash during its cooldown sends nothing, and the timer keeps running.
        Assert.DoesNotContain(game.Sent(), m => m.GetName() is "Shooting" or "PlayerDash");

        p.MissRange(); // super -8 s, dash -1 s
        // 10 - 8 = 2 seconds left.
        Assert.Equal(2, p._CDtimer);
        Run(2);
        Assert.False(p._IsCD);
        // Once the cooldown ends, _IsCD clears and _CDtimer is back at the full 12.
        Assert.Equal(12, p._CDtimer);
        p.PlayerSuperBulletShoot();
        Assert.True(p._IsCD);
        p.PlayerDash(); // 1 s of the dash cooldown left
        Run(1);
        Assert.Equal(11, p._CDtimer);
        // Dash: 6 at spawn, 5 and 4 after two seconds, 3 after the graze, 1 after Run(2), 0 after
        // this Run(1); so only this dash and the super shot at 406 are sent, in that order.
        p.PlayerDash();
        Assert.Equal(new[] { "Shooting", "PlayerDash" }, game.Sent().Select(m => m.GetName()).Where(n => n is "Shooting" or "PlayerDash"));
    }

    // ---- Weapons ----

    [Fact]
    public void EachLevelFiresItsOwnLevelsBullets()
    {
        using var game = Begin("OneAndOneScene");
        foreach (string weapon in new[] { "AWP", "AntimatterGun", "Archer", "ChickenPan", "FireWand", "IceWand", "LaserGun", "MASAS", "MKB", "MachineGun" })
        {
            // Each weapon gets its own player, named after the weapon.
            var w = Spawn(weapon, weapon)._Weapon;
            var levels = new Action<Transform, Quaternion>[] { w.ShootLeve1, w.ShootLeve2, w.ShootLeve3 };
            for (int level = 1; level <= 3; level++)
            {
                Run(1.5f); // past the slowest weapon's 1.2 s between shots
                game.Sent();
                levels[level - 1](w.transform, Quaternion.identity);
                // A Shooting message carries the name, six floats, then the bullet path; each path
                // must be weapon/weapon_BulletN for the level fired.
                var bullets = game.Sent().Where(m => m.GetName() == "Shooting").Select(m =>
                {
                    int at = 0;
                    m.GetString(at, ref at);
                    for (int i = 0; i < 6; i++) m.GetFloat(at, ref at);
                    return m.GetString(at, ref at);
                }).ToList();
                Assert.NotEmpty(bullets);
                Assert.All(bullets, b => Assert.Equal(weapon + "/" + weapon + "_Bullet" + level, b));
            }
        }
    }

    // ---- BulletBuff ----

    [Fact]
    public void BulletsFiredWhileTheChickenPanSuperBuffLastsHaveDoubleDamageAndSize()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AntimatterGun"); // level 1 bullet: 8 damage
        // Shot fires one bullet through NetShoot as "me", runs a quarter second, requires exactly
        // one BulletData in the scene, then destroys it and returns it.
        BulletData Shot()
        {
            p.NetShoot(new Vector3(0, 50, 0), Vector3.zero, "AntimatterGun/AntimatterGun_Bullet1", 1, "me");
            Run(0.25f);
            var bullet = Assert.Single(Object.FindObjectsOfType<BulletData>());
            Object.Destroy(bullet.gameObject);
            return bullet;
        }
        var plain = Shot();
        Assert.Equal(8, plain._Damage);
        // During the 5 s buff the next bullet has 8 × 2 = 16 damage and twice the unbuffed scale;
        // after it ends damage is back to 8.
        BulletManager._Instance.ChickenPanSuperBulletBuff(p, "ChickenPan_SuperBullet", 5f);
        var buffed = Shot();
        Assert.Equal(16, buffed._Damage);
        Assert.Equal(plain.transform.localScale * 2, buffed.transform.localScale);
        Run(5);
        Assert.Equal(8, Shot()._Damage);
    }

    // ---- OneBattleManager ----

    [Fact]
    public void EachWaveTickAsksForItsNumberOfTurretsAndOnlyTheOwnerAsks()
    {
        using var game = Begin("OneSampleScene");
        var me = OneSpawn("me", 1);
        // Runs 1.5 s and counts the IsCreateFireGun requests sent in that time.
        int Turrets() { Run(1.5f); return game.Sent().Count(m => m.GetName() == "IsCreateFireGun"); }
        game.Tell("PlayerInfoList", 0); // the roster was accepted: the first wave and the clock
        Assert.Equal(2, Turrets());
        // Indexed by tick; index 0 is never set and stays 0.
        var waves = new int[61];
        for (int tick = 1; tick <= 60; tick++)
        {
            game.Tell("TimeNum", tick);
            waves[tick] = Turrets();
        }
        var expected = new int[61];
        expected[1] = 2;
        // Every third tick asks for turrets: 3 up to tick 9, 4 up to 21, 5 up to 36, 6 after; tick
        // 12 asks for 4, tick 39 for 6. Tick 1 asks for 2 and every other tick for none.
        for (int tick = 3; tick <= 60; tick += 3) expected[tick] = tick <= 9 ? 3 : tick <= 21 ? 4 : tick <= 36 ? 5 : 6;
        Assert.Equal(expected, waves);

        // With _IsOwner 0 the same tick 3 sends no request.
        me._IsOwner = 0;
        game.Tell("TimeNum", 3);
        Assert.Equal(0, Turrets());
    }

    // ---- BuildingAction ----

    [Fact]
    public void AWallGoesAtZeroHpATreeFallsAndAReviveTreeGrowsBackAfterAMinute()
    {
        using var game = Begin("OneAndOneScene");
        var wall = Building("Wall_0"); // 30 HP
        var tree = Building("Tree_0"); // 10 HP
        var big = Building("BigTree_0"); // 20 HP
        // 29 of the wall's 30 HP leaves it standing; the next 1 reaches 0.
        wall.GetHurt(29, "me");
        Run(0.25f);
        Assert.True(wall != null);
        wall.GetHurt(1, "me");
        tree.GetHurt(10, "me");
        big.GetHurt(20, "me");
        Run(0.25f);
        // UnityEngine.Object's == reports a destroyed object as null, so this checks the wall was
        // destroyed.
        Assert.True(wall == null);
        // Trees are not destroyed but fall: _IsDie set, Alive child hidden, Die child shown.
        foreach (var t in new[] { tree, big }) AssertFallen(t, true);
        Run(59.25f);
        // 0.25 + 59.25 = 59.5 s after the hit BigTree is still down; at 60 s it stands again while
        // Tree_0 stays down.
        AssertFallen(big, true);
        Run(0.5f);
        AssertFallen(tree, true);
        AssertFallen(big, false);
        big.GetHurt(19, "me"); // back at full HP
        // 19 of its 20 HP leaves it standing.
        AssertFallen(big, false);
    }

    [Fact]
    public void AWallAtZeroHpGoesEverywhereAndOnlyTheHittersClientAsksForADrop()
    {
        // Drops are random (UnityEngine.Random offers no seed here): a wall drops with 0.2, a revive tree with
        // 0.3, so the local hitter's 100 walls and 60 trees miss every drop with a chance below 1e-9.
        using var game = Begin("OneAndOneScene");
        foreach (string id in new[] { "bob", "me" })
        {
            // Each hit is exactly the building's full HP, so all of them reach 0 on this hit.
            for (int i = 0; i < 100; i++) Building("Wall_0", i).GetHurt(30, id);
            for (int i = 0; i < 60; i++) Building("BigTree_0", i).GetHurt(20, id);
            Run(0.25f);
            // A wall at 0 HP goes on every client, whether or not a drop was rolled.
            Assert.DoesNotContain(Object.FindObjectsOfType<BuildingAction>(), b => b._BuildingData._BuildingType == BuildingType.Building_Normal);
            // The second string of BuildCreateItem is the item name.
            var drops = game.Sent().Where(m => m.GetName() == "BuildCreateItem").Select(m => { int at = 0; m.GetString(at, ref at); return m.GetString(at, ref at); }).ToList();
            // Hits credited to "bob", a remote id, request no drop; hits by the local "me" request
            // some, including TItem_0 and at least one other kind, all among the three item
            // prefabs.
            if (id == "bob") Assert.Empty(drops);
            else
            {
                Assert.Contains(drops, d => d == "TItem_0");
                Assert.Contains(drops, d => d != "TItem_0");
                Assert.All(drops, d => Assert.Contains(d, new[] { "PItem_0", "SItem_0", "TItem_0" }));
            }
            // All buildings, fallen trees included, are removed so the next id's round starts from
            // an empty scene.
            foreach (var b in Object.FindObjectsOfType<BuildingAction>()) Object.Destroy(b.gameObject);
            Run(0.25f);
        }
    }

    // ---- PlayerEatItem ----

    [Fact]
    public void ItemsLevelUpSpeedUpOrFillTheSlotThatTheItemButtonUses()
    {
        using var game = Begin("OneAndOneScene");
        var p = Spawn("me", "AWP");
        float speed = p._MoveSpeed;
        // The HUD panel's FairyGUI component, read for the level loader and the item button icon.
        var hud = GameObject.Find("GameMainPanel(Clone)").GetComponent<FairyGUI.UIPanel>().ui;
        // With the slot empty, clicking the item button renders a message, checked verbatim.
        FairyGUI.UIDriver.Click("ItemButton");
        Assert.Contains("道具为空,不能使用。", FairyGUI.UIDriver.Render());
        foreach (var item in new[] { "PItem_0", "SItem_0", "TItem_0" })
        {
            // Each item is placed on the player and must be picked up within a quarter second.
            Object.Instantiate(Resources.Load("Prefabs/Item/" + item) as GameObject, p.transform.position, Quaternion.identity);
            Run(0.25f);
        }
        // All three are consumed: the level reaches 2 with its HUD image, move speed rises by 2,
        // and TItem_0 fills the slot shown on the button.
        Assert.Empty(Object.FindObjectsOfType<ItemData>());
        Assert.Equal(Level.Level2, p._Level);
        Assert.Equal("Textures/BulletLevel/2", hud.GetChild("BulletLevel").asLoader.url);
        Assert.Equal(speed + 2, p._MoveSpeed);
        Assert.Equal("TItem_0", p._Item);
        Assert.Equal("Textures/ItemIcon/TItem_0", hud.GetChild("ItemButton").icon);
        game.Sent();
        FairyGUI.UIDriver.Click("ItemButton");
        // Using it sends exactly one AddHp whose int after the name is 3, and the button returns
        // to the empty icon.
        var heal = Assert.Single(game.Sent(), m => m.GetName() == "AddHp");
        int at = 0;
        heal.GetString(at, ref at);
        Assert.Equal(3, heal.GetInt(at, ref at));
        Assert.Equal("Textures/Other/EmptyIcon", hud.GetChild("ItemButton").icon);
    }

    // ---- ObjectsList ----

    [Fact]
    public void MatchPartsComeAndGoWithTheirClothAndWeapon()
    {
        using var game = Begin("MainMenu");
        var o = Preview();
        var list = ObjectsList._Instance;
        list.ChangeSkin(3, o); // Cloth_3: back, right and left upper arm parts
        list.ChangeWeapon(2, o); // Archer: a left hand part
        Run(0.25f);
        // Match parts are cloned under their anchor and named cloth or weapon + part.
        Assert.Equal("Cloth_3+BackCloth(Clone)", Parts(o._Back));
        Assert.Equal("Cloth_3+ArmRUCloth(Clone)", Parts(o._ArmRU));
        Assert.Equal("Cloth_3+ArmLUCloth(Clone)", Parts(o._ArmLU));
        Assert.Equal("Archer+LeftHand(Clone)", Parts(o._LeftHand));
        list.ChangeSkin(2, o); // Cloth_2: the waist parts
        list.ChangeWeapon(0, o); // AWP: none
        Run(0.25f);
        // Switching to Cloth_2 and AWP removes every Cloth_3 and Archer part; an empty join means
        // the anchors have no children.
        Assert.Equal("", Parts(o._Back) + Parts(o._ArmRU) + Parts(o._ArmLU) + Parts(o._LeftHand));
        Assert.Equal("Cloth_2+WaistUCloth(Clone)", Parts(o._WaistU));
        Assert.Equal("Cloth_2+WaistDCloth(Clone)", Parts(o._WaistD));
        Assert.Equal("AWP(Clone)", Parts(o._RightHand));

        // The server's outfit reply takes the old skin's and weapon's parts off as well.
        list.ChangeWeapon(2, o);
        Run(0.25f);
        var reply = new ProtocolBytes();
        // Name, id, then seven outfit strings: Face_1 second, Cloth_3 sixth, AWP last, the rest
        // blank.
        foreach (string part in new[] { "PlayerOutSkin", "me", "", "Face_1", "", "", "", "Cloth_3", "AWP" }) reply.AddString(part);
        list.BackPlayerSkin(reply);
        Run(0.25f);
        // The reply removes Cloth_2's waist parts and Archer's left-hand part, then puts on
        // Cloth_3's back part and AWP.
        Assert.Equal("", Parts(o._WaistU) + Parts(o._WaistD) + Parts(o._LeftHand));
        Assert.Equal("Cloth_3+BackCloth(Clone)", Parts(o._Back));
        Assert.Equal("AWP(Clone)", Parts(o._RightHand));
    }

    [Fact]
    public void HatAndHairExcludeEachOtherEachNoneLeavesTheOtherOverheadPartAndAnArmAccessoryGoesOnTheArm()
    {
        using var game = Begin("MainMenu");
        var o = Preview();
        var list = ObjectsList._Instance;
        // Applies a change, runs a quarter second, and lists the overhead anchor's children.
        string Head(Action change) { change(); Run(0.25f); return Parts(o._OverHead); }
        // Hair and hats replace each other; accessory 0 with a hat on keeps the hat, accessory 3
        // replaces it, hat 0 leaves that accessory, and accessory 0 empties the anchor.
        Assert.Equal("Hair_1(Clone)", Head(() => list.ChangeHair(1, o)));
        Assert.Equal("Hat_1(Clone)", Head(() => list.ChangeHat(1, o)));
        Assert.Equal("Hair_2(Clone)", Head(() => list.ChangeHair(2, o)));
        Assert.Equal("Hat_2(Clone)", Head(() => list.ChangeHat(2, o)));
        Assert.Equal("Hat_2(Clone)", Head(() => list.ChangeOverHeadAcc(0, o)));
        Assert.Equal("OverHeadAcc_1(Clone)", Head(() => list.ChangeOverHeadAcc(3, o)));
        Assert.Equal("OverHeadAcc_1(Clone)", Head(() => list.ChangeHat(0, o)));
        Assert.Equal("", Head(() => list.ChangeOverHeadAcc(0, o)));
        list.ChangeArmRUAcc(5, o);
        Run(0.25f);
        // Arm accessory 5 is cloned as ArmRU_1 under the right upper arm anchor.
        Assert.Equal("ArmRU_1(Clone)", Parts(o._ArmRU));
    }

    // ---- helpers ----

    /// <summary>Starts the game as the host does (the Login scene builds the kept GameManager), as player
    /// "me", then loads the scene; the game's connection goes to a loopback peer.</summary>
    static Peer Begin(string scene)
    {
        // The Peer sets NetMgr._SrvConn to its loopback connection before the game starts.
        var peer = new Peer();
        Game.Start("127.0.0.1", 0, null);
        Run(0.25f);
        // Players spawned with id "me" then count as the local player.
        GameMag._Instant._Id = "me";
        if (scene != "Login")
        {
            GameMag._Instant._ModelSceneName = scene;
            Engine.LoadFirstScene(scene);
        }
        Run(0.25f);
        return peer;
    }

    static void Run(float seconds)
    {
        // Steps in fixed 0.25 s slices, rounding up: Run(0.3) takes two steps (0.5 s), Run(1.5)
        // six, Run(0) none.
        for (float t = 0; t < seconds; t += 0.25f) Engine.Step(0.25f);
    }

    /// <summary>A player dressed and set up as BattleManager does it (the local one if id is "me").</summary>
    static Player Spawn(string id, string weapon)
    {
        // Players other than "me" stand at x 5, apart from the local one at x 0.
        BattleManager._Instance.CreateRole(id, 1, 0, new Vector3(id == "me" ? 0 : 5, 0, 0), Vector3.zero, "", "", "", "", "", "", weapon, 0);
        Run(0.25f);
        // The player is found by GameObject name, which matches the id.
        return GameObject.Find(id).GetComponent<Player>();
    }

    static Player OneSpawn(string id, int isOwner)
    {
        // isOwner is passed through, and the weapon is left empty.
        OneBattleManager._Instance.CreateRole(id, 1, isOwner, Vector3.zero, Vector3.zero, "", "", "", "", "", "", "", 0);
        Run(0.25f);
        return GameObject.Find(id).GetComponent<Player>();
    }

    static BuildingAction Building(string name, int at = 0)
    {
        // Placed 10 apart on x according to the index.
        var b = Object.Instantiate(Resources.Load("Prefabs/Building/" + name) as GameObject, new Vector3(10 * at, 0, 0), Quaternion.identity);
        return b.GetComponent<BuildingAction>();
    }

    static void AssertFallen(BuildingAction b, bool fallen)
    {
        Assert.Equal(fallen, b._IsDie);
        Assert.Equal(!fallen, b.transform.Find("Alive").gameObject.activeSelf);
        Assert.Equal(fallen, b.transform.Find("Die").gameObject.activeSelf);
    }

    static PlayerOptions Preview() => MainMneuUIManager._Instance._Player[0].transform.GetChild(0).GetComponent<PlayerOptions>();

    /// <summary>
    /// Comma-joined names of an anchor's children; empty when it has none.
    /// </summary>
    static string Parts(Transform anchor) => string.Join(",", Enumerable.Range(0, anchor.childCount).Select(i => anchor.GetChild(i).name));

    /// <summary>The game's connection (NetMgr._SrvConn) joined to a loopback peer that reads what the game
    /// sends and talks to it.</summary>
    sealed class Peer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port, read back from LocalEndpoint.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Socket _socket;
        /// <summary>
        /// Markers are numbered so each Sent stops at its own marker, never an older one.
        /// </summary>
        int _marks;

        public Peer()
        {
            _listener.Start();
            NetMgr._SrvConn = new Connection { _Protocol = new ProtocolBytes() };
            Assert.True(NetMgr._SrvConn.Connect("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port));
            NetMgr._SrvConn._Socket.NoDelay = true; // a marker is not held back waiting for an acknowledgement
            _socket = _listener.AcceptSocket();
            // After 5 s without data, Receive throws a SocketException rather than blocking.
            _socket.ReceiveTimeout = 5000;
        }

        /// <summary>What the game sent since the last call (a marker sent last tells where it ends).</summary>
        public List<ProtocolBytes> Sent()
        {
            string mark = "Mark" + ++_marks;
            var p = new ProtocolBytes();
            p.AddString(mark);
            // TCP keeps order, so the frames read before the marker are what the game sent before
            // it.
            NetMgr._SrvConn.Send(p);
            var sent = new List<ProtocolBytes>();
            for (var m = Read(); m.GetName() != mark; m = Read()) sent.Add(m);
            return sent;
        }

        /// <summary>Sends a message to the game and waits until its connection has queued it.</summary>
        public void Tell(string name, int value)
        {
            var p = new ProtocolBytes();
            p.AddString(name);
            p.AddInt(value);
            byte[] body = p.Encode();
            // Framed like the game's own messages: 4-byte length, then body.
            _socket.Send(BitConverter.GetBytes(body.Length).Concat(body).ToArray());
            var queue = NetMgr._SrvConn._MsgDist._MsgList;
            // Returns as soon as the queue holds anything, without dispatching it; the next Run
            // lets the game handle it.
            Assert.True(SpinWait.SpinUntil(() => { lock (queue) return queue.Count > 0; }, 5000));
        }

        ProtocolBytes Read()
        {
            // Reads the 4-byte length, then exactly that many body bytes.
            byte[] body = Bytes(BitConverter.ToInt32(Bytes(4), 0));
            return (ProtocolBytes)new ProtocolBytes().Decode(body, 0, body.Length);
        }

        byte[] Bytes(int n)
        {
            var b = new byte[n];
            // Receive may return fewer bytes than asked, so it loops; a return of 0 means the game
            // closed the connection.
            for (int got = 0, r; got < n; got += r)
                if ((r = _socket.Receive(b, got, n - got, SocketFlags.None)) == 0) throw new Exception("the game closed the connection");
            return b;
        }

        public void Dispose()
        {
            // The game's connection is closed before the accepted socket and the listener.
            NetMgr._SrvConn.Close();
            _socket.Close();
            _listener.Stop();
        }
    }
}
