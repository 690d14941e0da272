using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The survival battle through two game processes in the survival battle (OneSampleScene: both players carry
/// Empty_Weapon and start at (-18, 0) and (18, 0); only the server's turrets deal damage).</summary>
public class SurvivalJobTests
{
    [Fact]
    public void BothStartUnarmedAndTurretsComeShootAndGoDown()
    {
        using var run = new GameRun();
        run.Server.WaveSeconds = 2; // turret waves come quickly and go down soon
        run.Server.TurretLifeSeconds = 6;
        var c = run.Battle(2, ("alice", 0), ("bob", 0));
        foreach (var (p, other) in new[] { (c[0], "bob"), (c[1], "alice") })
        {
            var s = p.Show();
            Assert.Contains("player alice team 1 hp 100 at (-18.0, 0.0)", s);
            Assert.Contains("player bob team 2 hp 100 at (18.0, 0.0)", s);
            Assert.Contains("Hp \"100/100\"", s);
            Assert.Contains("SuperBulletButton icon=Textures/SuperBulletIcon/Empty_Weapon", s);
            Assert.Contains("EH_0 \"" + other + "\" icon=Textures/WeaponIcon/Empty_Weapon", s);
        }
        // The first turret stands on both screens, then goes down.
        foreach (var p in c) p.WaitFor("turret gun_10 at", 30);
        foreach (var p in c) p.WaitFor(s => !s.Contains("turret gun_10 at"), 30, "gun_10 down");
        // Turret bullets take 10; the players have no other way to lose HP.
        const string Hit = @"player (\w+) team \d hp [1-9]?0 at";
        var hit = Regex.Match(c[0].WaitFor(s => Regex.IsMatch(s, Hit), 90, "a turret hit"), Hit).Groups[1].Value;
        c[1].WaitFor(s => Regex.IsMatch(s, "player " + hit + @" team \d hp [1-9]?0 at"), what: hit + " hit on the other screen");
    }

    [Fact]
    public void PlayersThatBumpArePushedApartOnBothScreens()
    {
        using var run = new GameRun();
        var c = run.Battle(2, ("alice", 0), ("bob", 0));
        // Both step into the free lane z = 2.5 (speed 6) and walk at each other; they meet after about 2.9 s.
        c[0].Do("key Keypad9", "hold w 0.417", "hold d 3.3");
        c[1].Do("key Keypad9", "hold w 0.417", "hold a 3.3");
        // The screens come after the walks. Touching they would stand 1 apart; the bump sets each 2 further off.
        c[1].WaitFor(s =>
        {
            var t = c[0].Show();
            return new[] { s, t }.All(x => Client.Position(x, "bob").x - Client.Position(x, "alice").x > 3)
                && new[] { "alice", "bob" }.All(id => Math.Abs(Client.Position(s, id).x - Client.Position(t, id).x) < 0.3);
        }, what: "both pushed apart, alike on both screens");
    }

    [Fact]
    public void WhenBothHaveFallenTheEndPanelRestartsTheRunAndOptionsLeave()
    {
        using var run = new GameRun();
        run.Server.WaveSeconds = 2;
        var c = run.Battle(2, ("alice", 0), ("bob", 0));
        // Each screen shows its end panel when its own player falls (the first to fall stops hearing the battle).
        var ends = new[] { (client: c[0], id: "alice"), (client: c[1], id: "bob") }.Select(p => p.client.WaitFor(s =>
            Regex.IsMatch(s, "player " + p.id + @" team \d hp 0 at .* dead") && s.Contains("CtrlTime: page 1/2"), 150, p.id + " dead and the end panel")).ToArray();
        foreach (var s in ends)
        {
            Assert.Contains("CtrlBg: page 1/4", s);
            Assert.Matches("txtOtherWin \"\\d+\"", s);
        }
        // The first to fall has accepted a new run already; the second one's againBtn starts it.
        Assert.Single(ends, s => s.Contains("againBtn (selected)"));
        var second = ends[0].Contains("againBtn (selected)") ? c[1] : c[0];
        run.Server.WaveSeconds = 600; // no turret in the new run while both screens are read at full HP
        second.Do("click againBtn");
        foreach (var p in c)
            p.WaitFor(s => s.Contains("CtrlTime: page 0/2") && s.Contains("player alice team 1 hp 100 at (-18.0, 0.0)") && s.Contains("player bob team 2 hp 100 at (18.0, 0.0)"), 30, "a new run");
        c[0].Do("click OptionsButton");
        c[0].WaitFor("ShowOptions: page 1/5");
        c[0].Do("click QuitBattleButton");
        c[0].WaitFor("=== scene MainMenu");
    }
}
