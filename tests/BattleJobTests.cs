/*
 * Plays battles and the tutorial through game processes. Each fact opens a GameRun and lets Battle
 * log the players in and bring them into one battle scene. It then sends typed commands (stick,
 * key, hold, click, wait) to a client and reads its screen text. Assertions match lines such as
 * "player NAME team T hp H at (X, Z)", quoted labels and "NAME: page i/n" switchers. Each client
 * is a separate process, so checks on other screens go through WaitFor, which polls until the
 * condition holds or fails the test at its timeout. The helpers at the end build command strings
 * from distances and parse numbers out of screens.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The team battles and the tutorial through the game processes as players play them (weapon list
/// 0 AWP, 2 Archer, 3 ChickenPan; 1v1: team 1 starts at (-18, 0), team 2 at (18, 0)).</summary>
public class BattleJobTests
{
    /// <summary>
    /// Indices into the weapon list that Battle picks with "item WeaponList"; index 1 is never
    /// picked in these tests.
    /// </summary>
    const int AWP = 0, Archer = 2, ChickenPan = 3;

    [Fact]
    public void TheBattleStartsWithBothPlayersTheirWeaponsHeadsAndTheMap()
    {
        using var run = new GameRun();
        // Mode 1 is the 1v1 list item; clients come back in the order of the players, so c[0] is
        // alice and c[1] is bob.
        var c = run.Battle(1, ("alice", AWP), ("bob", ChickenPan));
        var a = c[0].Show();
        var b = c[1].Show();
        foreach (var s in new[] { a, b })
        {
            // The hp follows the weapon, as asserted here: 100 with the AWP, 150 with the
            // ChickenPan.
            Assert.Contains("player alice team 1 hp 100 at (-18.0, 0.0)", s);
            Assert.Contains("player bob team 2 hp 150 at (18.0, 0.0)", s);
            Assert.Contains("buildings 49 standing, 0 fallen", s);
            Assert.Contains("BulletLevel icon=Textures/BulletLevel/1", s);
        }
        Assert.Contains("Hp \"100/100\"", a);
        Assert.Contains("EH_0 \"bob\" icon=Textures/WeaponIcon/ChickenPan", a);
        Assert.Contains("SuperBulletButton icon=Textures/SuperBulletIcon/AWP", a);
        // The newline and four spaces match HeadLoader drawn as a child line under Enemy0,
        // carrying the enemy's weapon icon.
        Assert.Contains("Enemy0\n    HeadLoader icon=Textures/WeaponIcon/ChickenPan", a);
        Assert.Contains("Hp \"150/150\"", b);
        Assert.Contains("EH_0 \"alice\" icon=Textures/WeaponIcon/AWP", b);
        Assert.Contains("Enemy0\n    HeadLoader icon=Textures/WeaponIcon/AWP", b);
    }

    [Fact]
    public void TheStickAndTheKeysMoveThePlayerOnBothScreens()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", AWP), ("bob", AWP));
        c[0].Do("stick Move 0 1", "wait 1", "stick Move release");
        var (x, z) = Client.Position(c[0].Show(), "alice");
        Assert.Equal(-18, x, 0.2);
        Assert.InRange(z, 3.5, 6.5); // speed 5 for about a second, north
        c[1].WaitFor(s => Near(s, "alice", x, z), what: "alice at " + z + " on bob's screen");
        // Holding s for 0.6 s at speed 5 walks about 3 back, inside the 2 to 4 checked below.
        c[0].Do("key Keypad9", "hold s 0.6");
        var (_, z2) = Client.Position(c[0].Show(), "alice");
        Assert.InRange(z - z2, 2, 4);
        c[1].WaitFor(s => Near(s, "alice", x, z2), what: "alice at " + z2 + " on bob's screen");
    }

    [Fact]
    public void ShotsFellATreeOnBothScreensAndAHitLowersTheTargetsHp()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", Archer), ("bob", AWP));
        // A big tree (20 HP) stands at (-15, 0) in front of alice; Archer bullets take 10.
        Fire(c[0], 1.5);
        // Two arrows of 10 fell the 20-HP tree within the 1.5 s of fire, moving one building from
        // standing to fallen on both screens.
        foreach (var p in c) p.WaitFor("buildings 48 standing, 1 fallen");
        // The Archer walks at 7 and the AWP at 5; both end on z = 2.5, so an eastward shot reaches
        // bob.
        Walk(c[0], "alice", 7, 2.5);
        Walk(c[1], "bob", 5, 2.5);
        Fire(c[0], 0.3); // one shot along z = 2.5
        c[1].WaitFor("Hp \"90/100\"");
        c[0].WaitFor(s => s.Contains("player bob team 2 hp 90 "));
    }

    [Fact]
    public void ABulletPassingCloseByTipsAGrazeAndCutsTheSuperCooldown()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", Archer), ("bob", ChickenPan));
        Walk(c[0], "alice", 7, 2.5);
        Walk(c[1], "bob", 6, 3.7); // 1.2 off the bullets' line: inside the graze range, outside the body
        Turn(c[0], 1, 0);
        var before = c[1].Show();
        int cooldown = Number(before, "CoolingText");
        Assert.InRange(cooldown, 9, 15);
        Fire(c[0], 0.3);
        var after = c[1].WaitFor(s => s.Contains("擦弹成功。") && Number(s, "CoolingText") <= cooldown - 8, what: "the graze tip and the cooldown 8 lower");
        // The time limit separates the graze from the clock: in under 6 s the countdown alone
        // drops about 6 at most, so the rest of the 8 must be the graze cut.
        Assert.True(Time(after) - Time(before) < 6, "the cooldown fell by 8 in less than 6 s");
        Assert.Contains("player bob team 2 hp 150 ", after);
    }

    [Fact]
    public void TheSuperShotAfterItsCooldownHitsTheAimPointAndCoolsDownAgain()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", Archer), ("bob", AWP));
        Walk(c[0], "alice", 7, 2.5);
        Walk(c[1], "bob", 5, 2.5);
        // At speed 7, 26/7 s covers 26, taking alice from x = -18 to 8; Num sends the time as
        // "3.714".
        c[0].Do("hold d " + Num(26 / 7f)); // to (8, 2.5); the Archer's circle puts the aim point 10 ahead
        Assert.Equal(8, Client.Position(c[0].Show(), "alice").x, 0.5);
        c[0].WaitFor("Cooling: page 0/2", 20);
        c[0].Do("stick Skill 1 0", "wait 0.3", "stick Skill release");
        var own = c[0].WaitFor("Cooling: page 1/2");
        Assert.InRange(Number(own, "CoolingText"), 8, 10);
        // The Archer's super shot is a zone that takes 5 HP a second; its normal arrows take 10.
        c[1].WaitFor(s => Regex.IsMatch(s, "Hp \"(95|85|75)/100\""), what: "5 HP off bob");
    }

    [Fact]
    public void TheDashButtonDashesThenCountsItsCooldown()
    {
        using var run = new GameRun();
        // Mode 3 with one player: Battle has clients[0] press the room's start button, so a lone
        // player still enters the battle.
        var a = run.Battle(3, ("alice", AWP))[0];
        Assert.Matches("DashBtn \"[1-6]\"", a.Show()); // cooling down from the start
        // The two leading spaces and the newline match only a DashBtn line with no quoted count,
        // so this waits up to 20 s for the countdown to end.
        a.WaitFor("  DashBtn\n", 20);
        a.Do("click DashBtn");
        a.WaitFor("DashBtn \"6\"");
        a.WaitFor("DashBtn \"5\"");
    }

    [Fact]
    public void AFallenPlayerIsRevivedByATeammateStandingBy()
    {
        using var run = new GameRun();
        var c = run.Battle(3, ("alice", AWP), ("bob", AWP), ("carol", AWP));
        // 3v3: alice (-38, -2) and carol (-38, 2) against bob (38, 0); alice goes 7 from carol.
        Walk(c[0], "alice", 5, -5);
        Walk(c[1], "bob", 5, -5);
        Turn(c[1], -1, 0);
        // Bob fires west while carol's screen is polled for alice at 0 hp and dead.
        c[1].Do("stick Rotation -1 0");
        c[2].WaitFor(s => Regex.IsMatch(s, @"player alice team 1 hp 0 at .* dead"), 40, "alice dead on carol's screen");
        c[1].Do("stick Rotation release");
        c[0].WaitFor("Player_S");
        c[0].Do("wait 1");
        Assert.Matches("Player_S value=0/", c[0].Show()); // nobody by: the slider stays empty
        // Carol goes from z 2 to -2, 3 from alice, and the slider starts to fill.
        Walk(c[2], "carol", 5, -2);
        c[0].WaitFor(s => Regex.IsMatch(s, "Player_S value=[1-9]"), what: "the rescue slider filling");
        foreach (var p in c) p.WaitFor(s => s.Contains("player alice team 1 hp 100 at") && !s.Contains("Player_S"), 40, "alice revived");
    }

    [Fact]
    public void TheWinnerAndTheLoserSeeTheirResultAndTheLoserLeavesToTheMenu()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", AWP), ("bob", Archer));
        Walk(c[0], "alice", 5, 2.5);
        Walk(c[1], "bob", 7, 2.5);
        Turn(c[0], 1, 0);
        c[0].Do("stick Rotation 1 0");
        var won = c[0].WaitFor("ShowResult: page 1/3", 40);
        c[0].Do("stick Rotation release");
        Assert.Contains("player bob team 2 hp 0 ", won);
        c[1].WaitFor("ShowResult: page 2/3");
        // Clicking the result background closes it (page 0) and shows the CtrlTime page.
        c[0].Do("click ResultBG");
        var time = c[0].Show();
        Assert.Contains("ShowResult: page 0/3", time);
        Assert.Contains("CtrlTime: page 1/2", time);
        c[1].Do("click OptionsButton");
        c[1].WaitFor("ShowOptions: page 1/5");
        c[1].Do("click QuitBattleButton");
        c[1].WaitFor("=== scene MainMenu");
    }

    [Fact]
    public void TheHudCountsTheClockAndCooldownsAndTheMinimapShowsPointersAndTheDead()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", AWP), ("bob", Archer));
        var first = c[0].Show();
        Assert.Contains("ShowEnemy0: page 1/2", first); // bob off alice's screen: the minimap points to him
        Walk(c[0], "alice", 5, 2.5);
        Walk(c[1], "bob", 7, 2.5);
        c[1].Do("hold a " + Num(24 / 7f)); // to (-6, 2.5), 12 from alice
        c[0].WaitFor("ShowEnemy0: page 0/2");
        Turn(c[0], 1, 0);
        c[0].Do("stick Rotation 1 0");
        var later = c[0].WaitFor(s => s.Contains("player bob team 2 hp 0 "), 30, "bob dead");
        c[0].Do("stick Rotation release");
        Assert.True(Clock(later, "ownTime") > Clock(first, "ownTime"), "the clock runs");
        Assert.True(Number(later, "CoolingText") < Number(first, "CoolingText"), "the super cooldown counts down");
        c[0].WaitFor("Enemy0\n    HeadLoader icon=Textures/WeaponIcon/Death");
    }

    [Fact]
    public void KeypadKeysChangeTheBulletLevelAndCutTheSuperCooldown()
    {
        using var run = new GameRun();
        var c = run.Battle(1, ("alice", AWP), ("bob", Archer));
        c[0].Do("key Keypad4");
        var s = c[0].WaitFor("Cooling: page 0/2", 5);
        Assert.True(Number(s, "CoolingText") < 0, "20 s off the AWP's 12 s cooldown ends it at once");
        Walk(c[0], "alice", 5, 2.5);
        Walk(c[1], "bob", 7, 2.5);
        Turn(c[0], 1, 0);
        // AWP bullets take 20 at level 1, 22 at level 2, 24 at level 3.
        c[0].Do("key Keypad2");
        Fire(c[0], 0.3);
        c[1].WaitFor("Hp \"78/100\"");
        c[0].Do("key Keypad3"); // the hit came after the bullet's flight: the gun is ready again
        Fire(c[0], 0.3);
        // Level 3 takes 24 more: 78 - 24 = 54.
        c[1].WaitFor("Hp \"54/100\"");
    }

    [Fact]
    public void TheTutorialOpensFromTheMenuAndItsOptionsLeadBack()
    {
        using var run = new GameRun();
        var a = run.LogIn("alice");
        a.Do("item ModeList 0");
        a.WaitFor("=== scene NewPlayerScene");
        a.Do("click OptionsButton");
        // The tutorial's options open on page 2, where the battle's open on page 1.
        a.WaitFor("ShowOptions: page 2/5");
        a.Do("click NewBattleButton");
        a.WaitFor("=== scene MainMenu");
    }

    // ---- shared steps ----

    /// <summary>Walks north or south with the keys (Keypad9 turns them on) at the weapon's speed to z.</summary>
    static void Walk(Client c, string id, float speed, double z)
    {
        // The distance is measured from a fresh screen; e.g. from z = 0 to 2.5 at speed 7 the hold
        // is 2.5 / 7, sent as "0.357".
        float dz = (float)z - Client.Position(c.Show(), id).z;
        c.Do("key Keypad9", (dz > 0 ? "hold w " : "hold s ") + Num(Math.Abs(dz) / speed));
    }

    /// <summary>Turns the player to face (x, y) with a short push of the move stick, so the first shot flies straight.</summary>
    static void Turn(Client c, float x, float y) => c.Do("stick Move " + Num(x) + " " + Num(y), "wait 0.15", "stick Move release");

    /// <summary>Holds the aim stick east for that long: it fires while held.</summary>
    static void Fire(Client c, double seconds) => c.Do("stick Rotation 1 0", "wait " + Num((float)seconds), "stick Rotation release");

    static bool Near(string screen, string id, float x, float z)
    {
        var p = Client.Position(screen, id);
        return Math.Abs(p.x - x) < 0.3 && Math.Abs(p.z - z) < 0.3;
    }

    /// <summary>
    /// Reads the first quoted integer after name, which may be negative; with no match int.Parse
    /// gets an empty string and throws.
    /// </summary>
    static int Number(string screen, string name) => int.Parse(Regex.Match(screen, name + " \"(-?\\d+)\"").Groups[1].Value);

    /// <summary>
    /// TimeSpan.Parse reads the colon-separated clock text and the cast truncates to whole seconds;
    /// the result is only compared between two screens.
    /// </summary>
    static int Clock(string screen, string name) => (int)TimeSpan.Parse(Regex.Match(screen, name + " \"([\\d:]+)\"").Groups[1].Value).TotalSeconds;

    /// <summary>
    /// Reads the game time from the header "=== scene NAME at T s" with the invariant culture, so
    /// "." is the decimal mark.
    /// </summary>
    static double Time(string screen) => double.Parse(Regex.Match(screen, @"=== scene \S+ at (\S+) s").Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Up to three decimals with trailing zeros dropped and "." as the mark: 26/7 gives "3.714",
    /// 0.3 gives "0.3".
    /// </summary>
    static string Num(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);
}
