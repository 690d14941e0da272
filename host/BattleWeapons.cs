// The start: the weapons (Prefabs/Weapons/<name>) and every bullet they fire, with the area and extra objects
// the bullets spawn (Prefabs/Bullet/<Prefix>/<Prefix_Name>, the path BulletManager derives from the name).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each builder below is a lambda handed to Engine.RegisterPrefab under its path. Weapons come from
/// the Weapons table, their level bullets from Levels, and every other bullet from Others.
/// </summary>
static class BattleWeapons
{
    // Weapon: its shoot script, player HP and move speed, the super-shot area (type, radius, aim distance),
    // seconds between shots at level 1 (levels 2 and 3 a little faster) and the super-shot cooldown.
    static readonly (string name, Type shoot, float hp, float speed, SkillAreaType area, float size, float inner, float rate, float cd)[] Weapons =
    {
        ("AWP", typeof(AWPShoot), 100, 5, SkillAreaType.Circle, 10, 2, 1.2f, 12),
        ("AntimatterGun", typeof(AntimatterGunShoot), 120, 6, SkillAreaType.Arrow, 10, 1.5f, 0.5f, 12),
        ("Archer", typeof(ArcherShoot), 100, 7, SkillAreaType.Circle, 8, 2, 0.6f, 10),
        ("ChickenPan", typeof(ChickenPanShoot), 150, 6, SkillAreaType.None, 10, 2, 0.8f, 15),
        ("FireWand", typeof(FireWandShoot), 110, 6, SkillAreaType.Arrow, 10, 1.5f, 0.6f, 12),
        ("IceWand", typeof(IceWandShoot), 110, 6, SkillAreaType.Circle, 8, 2, 0.6f, 12),
        ("LaserGun", typeof(LaserGunShoot), 100, 6, SkillAreaType.None, 10, 2, 0.25f, 15),
        ("MASAS", typeof(MASASShoot), 130, 6, SkillAreaType.None, 10, 2, 0.5f, 12),
        ("MKB", typeof(MKBShoot), 150, 5, SkillAreaType.None, 10, 2, 1, 12),
        ("MachineGun", typeof(MachineGunShoot), 120, 6, SkillAreaType.Circle, 8, 2, 0.8f, 12),
        ("Empty_Weapon", typeof(EmptyShoot), 100, 6, SkillAreaType.None, 10, 2, 1, 10),
    };

    /// <summary>
    /// One array instance is shared by several Levels and Others entries; Bullet only reads it,
    /// adding each listed type as a component.
    /// </summary>
    static readonly Type[] Plain = { typeof(Bullet) };

    // Level bullets <W>_Bullet1..3: speed (0: a melee swing riding on the shoot point), damage at level 1
    // (+2 a level), collider radius, scripts; `extra` gets the bullet and its level. Each also has BulletBuff.
    static readonly Dictionary<string, (float speed, float damage, float radius, Type[] scripts, Action<GameObject, int> extra)> Levels =
        new Dictionary<string, (float, float, float, Type[], Action<GameObject, int>)>
    {
        // Level n adds 2*(n-1) to the damage and keeps the speed and radius. For example, AWP
        // bullets deal 20, 22 and 24 at levels 1, 2 and 3.
        ["AWP"] = (30, 20, 0.3f, Plain, null),
        ["AntimatterGun"] = (15, 8, 0.4f, new[] { typeof(Bullet), typeof(AntimatterGunBullet) }, null),
        ["Archer"] = (20, 10, 0.3f, Plain, null),
        ["ChickenPan"] = (0, 15, 1.5f, new[] { typeof(ChickPanBullet) }, (b, i) => b.GetComponent<ChickPanBullet>()._Angle = 60),
        ["FireWand"] = (14, 10, 0.4f, Plain, (b, i) => { if (i == 3) b.Add<FireWandExtraBullet>(e => e._ExtraPre = Prefab("FireWand_AOEBullet")); }),
        ["IceWand"] = (14, 10, 0.4f, Plain, (b, i) => b.Add<IceWandExtraBullet>(e => { e._Lelve = i; e._SpeedValue = 0.7f; e._Pre = Prefab("IceWand_AoeBullet"); })),
        ["LaserGun"] = (25, 6, 0.2f, Plain, null),
        ["MASAS"] = (18, 10, 0.3f, Plain, (b, i) => b.Add<MASASSExtraBullet>(e => { e._KeepTime = i - 1; e._SpeedValue = 0.8f; })),
        ["MKB"] = (0, 15, 1.5f, new[] { typeof(MKBBullet), typeof(Animator) }, null),
        ["MachineGun"] = (22, 6, 0.25f, Plain, null),
    };

    // <W>_SuperBullet, the AOE and extra objects and the turret's bullet: speed (0: stays where it is put),
    // damage, collider radius, scripts, extra set-up. Only flying ones are on the bullet layer.
    static readonly Dictionary<string, (float speed, float damage, float radius, Type[] scripts, Action<GameObject> extra)> Others =
        new Dictionary<string, (float, float, float, Type[], Action<GameObject>)>
    {
        // Speed 0 leaves this object off the bullet layer with _IsCanMove false. Of its three
        // children, Range and Bomb start inactive and RedPoint starts active.
        ["AWP_SuperBullet"] = (0, 30, 3, new[] { typeof(AWPSuperBullet) }, b =>
        {
            Build.Go("Range", b.transform).SetActive(false);
            Build.Go("RedPoint", b.transform);
            var bomb = Build.Go("Bomb", b.transform);
            bomb.Add<ParticleSystem>();
            bomb.SetActive(false);
        }),
        ["AntimatterGun_SuperBullet"] = (4, 10, 1.5f, new[] { typeof(AntimatterGunSuperBullet) }, null),
        ["Archer_SuperBullet"] = (0, 5, 3, new[] { typeof(ArcherSuperBullet) }, null),
        ["ChickenPan_SuperBullet"] = (12, 0, 0.4f, new[] { typeof(ChickPanSuperBullet) }, null),
        ["FireWand_SuperBullet"] = (10, 10, 0.6f, new[] { typeof(FireWandSuperBullet), typeof(FireWandExtraBullet) },
            b => b.GetComponent<FireWandExtraBullet>()._ExtraPre = Prefab("FireWand_AOEBullet")),
        ["FireWand_AOEBullet"] = (0, 5, 2, new[] { typeof(FireWandAOEBullet) }, b => b.GetComponent<FireWandAOEBullet>()._DestroyTime = 2),
        ["IceWand_SuperBullet"] = (0, 0, 4, new[] { typeof(IceWandSuperBullet) }, null),
        ["IceWand_AoeBullet"] = (0, 0, 2.5f, new[] { typeof(IceWandAoeBullet) }, null),
        ["LaserGun_SuperBullet"] = (25, 15, 0.4f, new[] { typeof(Bullet), typeof(LaserGunBullet) }, b => BattleScenes.Model("Beam", b.transform)),
        ["MASAS_SuperBullet"] = (0, 0, 1.5f, new[] { typeof(MASASSuperBullet) }, null),
        ["MKB_SuperBullet"] = (0, 20, 2.5f, new[] { typeof(MKBSuperBullet) }, b =>
        {
            // Bullet has already added the capsule and the MKBSuperBullet script when extra runs,
            // so these GetComponent calls find them. Moving the centre to z 2.5 puts the trigger
            // ahead of the object's origin along its facing.
            b.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 2.5f);
            b.GetComponent<MKBSuperBullet>()._KeepTime = 4;
            b.GetComponent<MKBSuperBullet>()._Length = 6;
            b.GetComponent<MKBSuperBullet>()._Height = 3;
            // ComParePos sits one unit behind the origin, on the side opposite the shifted
            // capsule.
            Build.Go("ComParePos", b.transform, 0, 0, -1);
        }),
        ["MachineGun_SuperBullet"] = (0, 0, 4, new[] { typeof(MachineGunSuperBullet) }, b =>
        {
            // Same order as above: the MachineGunSuperBullet script exists before extra sets its
            // time.
            b.GetComponent<MachineGunSuperBullet>()._DestroyTime = 6;
            Build.Go("Pos", b.transform);
        }),
        ["Turret_Bullet"] = (10, 10, 0.3f, Plain, null),
    };

    /// <summary>
    /// The Explosion path is registered here because every bullet builder loads it for
    /// BulletData._ExplosionPre.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/Effects/Explosion", () => { var e = Build.Go("Explosion"); e.Add<ParticleSystem>(); return e; });
        for (int w = 0; w < Weapons.Length; w++)
        {
            var weapon = Weapons[w];
            // A C# for-loop variable is one variable shared by every iteration. Copying it gives
            // each lambda its own index; captured directly, every lambda would see Weapons.Length.
            // The index doubles as the animator float, from AWP 0 to Empty_Weapon 10.
            int idle = w;
            Engine.RegisterPrefab("Prefabs/Weapons/" + weapon.name, () => Weapon(weapon, idle));
            // Empty_Weapon has no Levels entry, so it gets only its weapon prefab and no bullet
            // prefabs.
            if (!Levels.TryGetValue(weapon.name, out var level)) continue;
            for (int i = 1; i <= 3; i++)
            {
                // Same capture reason as idle: lv, and the name built from it, must be fixed per
                // iteration.
                int lv = i;
                string name = weapon.name + "_Bullet" + lv;
                Engine.RegisterPrefab(Path(name), () =>
                {
                    // Levels 1 to 3 map to enum values 0 to 2. For example, IceWand at level 3
                    // gets damage 10 + 2*2 = 14, speed 14 and radius 0.4.
                    var b = Bullet(name, (BulletLevelType)(lv - 1), level.speed, level.damage + 2 * (lv - 1), level.radius, level.scripts);
                    // This runs after Bullet has added the scripts and collider, which
                    // ChickenPan's GetComponent relies on. The level argument drives the
                    // differences: IceWand's _Lelve is 1 to 3, MASAS's _KeepTime is 0 to 2, and
                    // FireWand gets its extra only at level 3.
                    level.extra?.Invoke(b, lv);
                    // BulletBuff goes on last, after the level-specific set-up.
                    b.Add<BulletBuff>();
                    return b;
                });
            }
        }
        foreach (var pair in Others)
        {
            var (name, o) = (pair.Key, pair.Value);
            Engine.RegisterPrefab(Path(name), () =>
            {
                // Any name containing "Super" is LevelSuper; the AOE objects and Turret_Bullet are
                // Level1. For example, "FireWand_AOEBullet" is Level1.
                var b = Bullet(name, name.Contains("Super") ? BulletLevelType.LevelSuper : BulletLevelType.Level1, o.speed, o.damage, o.radius, o.scripts);
                o.extra?.Invoke(b);
                return b;
            });
        }
    }

    /// <summary>
    /// The text before the first underscore picks the folder. For example, "Turret_Bullet" becomes
    /// "Prefabs/Bullet/Turret/Turret_Bullet", and "IceWand_AoeBullet" goes under "IceWand".
    /// </summary>
    static string Path(string bullet) => "Prefabs/Bullet/" + bullet.Split('_')[0] + "/" + bullet;
    /// <summary>
    /// This is null when Resources.Load finds nothing or the loaded object is not a GameObject.
    /// </summary>
    static GameObject Prefab(string bullet) => Build.Prefab(Path(bullet));

    /// <summary>A weapon: child 0 is its model (ShowHidePlayer flickers it, MKBShoot hides its mesh),
    /// ImpactPos the muzzle; Weapon holds the data and the four bullet levels for its shoot script.</summary>
    static GameObject Weapon((string name, Type shoot, float hp, float speed, SkillAreaType area, float size, float inner, float rate, float cd) w, int idle)
    {
        var go = Build.Go(w.name);
        BattleScenes.Model("Model", go.transform);
        Build.Go("ImpactPos", go.transform, 0, 0, 0.6f);
        // This is false only for Empty_Weapon, whose four levels then get a null bullet prefab.
        bool armed = Levels.ContainsKey(w.name);
        // _ShootAniSpeed is fixed at 1. The anim number is 1 to 3 for the level bullets and 4 for
        // the super shot.
        BulletLevel Level(string bullet, float rate, int anim) =>
            new BulletLevel { _BulletPre = armed ? Prefab(w.name + bullet) : null, _ShootSpeed = rate, _ShootAniSpeed = 1, _AniAttacks = anim };
        go.Add<Weapon>(x =>
        {
            // _Angle is 60 for every weapon, whatever its area type.
            x._WeaponData = new WeaponData
            {
                _WeaponType = w.name, _PlayerHp = w.hp, _PlayerMoveSpeed = w.speed,
                _SkillAreaType = w.area, _DefultSize = w.size, _InnerSize = w.inner, _Angle = 60,
            };
            x._Level1 = Level("_Bullet1", w.rate, 1);
            // Each level shortens the interval by a fraction of the level-1 rate. For example,
            // AWP's 1.2 s becomes 1.08 s at level 2 and 0.96 s at level 3.
            x._Level2 = Level("_Bullet2", w.rate * 0.9f, 2);
            x._Level3 = Level("_Bullet3", w.rate * 0.8f, 3);
            // The super shot reuses _ShootSpeed for the cooldown, for example 12 s for AWP.
            x._SuperBullet = Level("_SuperBullet", w.cd, 4);
        });
        // Unity runs Awake inside AddComponent on an active object. The shoot script therefore
        // wakes after Weapon's data and levels are already filled in.
        go.AddComponent(w.shoot);
        go.Add<AnimatorManager>(a => { a._IdleFloat = idle; a._RunFloat = idle; });
        return go;
    }

    /// <summary>A bullet named as its prefab, with its data, scripts, a kinematic body and a trigger; every
    /// bullet has an explosion for a hit.</summary>
    static GameObject Bullet(string name, BulletLevelType level, float speed, float damage, float radius, Type[] scripts)
    {
        var go = BattleScenes.Model(name);
        // Only moving bullets go on layer 11; speed-0 objects stay on the default layer.
        if (speed > 0) go.layer = BattleScenes.BulletLayer;
        go.Add<BulletData>(d =>
        {
            // Speed decides both the layer and _IsCanMove, so the two always agree.
            d._BulletType = name; d._BulletLevelType = level; d._Speed = speed; d._Damage = damage; d._IsCanMove = speed > 0;
            d._ExplosionPre = Build.Prefab("Prefabs/Effects/Explosion");
            // The audio name is the prefix, so "MKB_SuperBullet" and "MKB_Bullet2" both use "MKB".
            d._AudioShootName = name.Split('_')[0];
            d._AudioAttackName = "Hit";
        });
        // Scripts are added before the body and collider, so a script's Awake cannot find them.
        // Extra set-up that needs the collider runs only after Bullet returns.
        foreach (var t in scripts) go.AddComponent(t);
        // The kinematic body lets trigger contacts register while physics does not move the
        // bullet.
        go.Add<Rigidbody>(r => r.isKinematic = true);
        go.Add<CapsuleCollider>(c => { c.isTrigger = true; c.radius = radius; });
        return go;
    }
}
