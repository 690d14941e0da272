/*
 * Drives logged-in game clients through the menus with text commands (clicks, list picks, slider
 * moves, drags, touches, scrolls) and checks the rendered screen text for panels, page states,
 * preview parts and audio sources. Every test creates its own GameRun in a using block and logs
 * one or more players in. Screens are read at once with Show, or with WaitFor given a string or a
 * predicate plus an optional limit and a label. Preview cuts a screen down to Player0's preview
 * line so part checks can't match other lines.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main menu, dressing room, options and room panel through the game as a player runs it.</summary>
public class MenuJobTests
{
    /// <summary>
    /// The match runs from "preview Player0 " to the end of that line, since '.' stops at a
    /// newline; a screen without the line gives an empty string, so Contains checks on it fail
    /// instead of throwing.
    /// </summary>
    static string Preview(string screen) => Regex.Match(screen, "preview Player0 .*").Value;

    [Fact]
    public void AModeOpensTheRoomPanelWithThePreviewDressedByTheServer()
    {
        using var run = new GameRun();
        var c = run.LogIn("amy");
        // The first session dresses the character and returns to the menu, so the second login can
        // only show Cloth_2 if the outfit comes back from the server.
        c.Do("click Btn_1", "click Btn_1", "item PartList 2", "click ReturnButton");
        c.WaitFor("[MainMenuPanel(Clone)]");
        c.Do("quit");
        var again = run.LogIn("amy", register: false);
        again.Do("item ModeList 2");
        // The predicate is checked against each screen up to the limit of 20; the last argument
        // only labels what was awaited.
        var room = again.WaitFor(s => Preview(s).Contains("skin Cloth_2"), 20, "the server's outfit on the preview");
        Assert.Contains("[ChangeRole(Clone)]", room);
        // ModeList item 2 shows ShowWeapon on page 1 and item 3 on page 0; ending at the slash
        // keeps the check independent of the page count.
        Assert.Contains("ShowWeapon: page 1/", room);
        again.Do("click ReturnButton", "item ModeList 3");
        Assert.Contains("ShowWeapon: page 0/", again.WaitFor("[ChangeRole(Clone)]"));
    }

    [Fact]
    public void TheDressingRoomChangesThePreviewAndReturnsToTheMenu()
    {
        using var run = new GameRun();
        var c = run.LogIn("ben");
        c.Do("click Btn_1", "item PartList 2");
        Assert.Contains("Hair Hair_2", Preview(c.Show()));
        c.Do("click PartBtn_1", "item PartList 1");
        var hat = Preview(c.Show());
        Assert.Contains("OverHeadAcc Hat_1", hat);
        // Picking a hat drops the hair entry from the preview, so hat and hair never show
        // together; the space after the slot name keeps Hair_2 or similar names from matching.
        Assert.DoesNotContain("Hair ", hat);
        c.Do("click PartBtn_2", "item PartList 3", "click Btn_1", "item PartList 2");
        var dressed = Preview(c.Show());
        Assert.Contains("face Face_3", dressed);
        Assert.Contains("skin Cloth_2", dressed);
        // Cloth_2 brings its waist match part along, listed as cloth+part.
        Assert.Contains("WaistUCloth Cloth_2+WaistUCloth", dressed);
        c.Do("click ReturnButton");
        var menu = c.Show();
        Assert.Contains("[MainMenuPanel(Clone)]", menu);
        Assert.DoesNotContain("[ClothPanel(Clone)]", menu);
    }

    [Fact]
    public void OptionsSetTheVolumeAndClose()
    {
        using var run = new GameRun();
        var c = run.LogIn("cat");
        c.Do("click Btn_4");
        Assert.Contains("ShowOptions: page 4/", c.Show());
        c.Do("slide Slider0 50");
        var half = c.Show();
        // A slider value of 50 shows as "50%" and sets the menu music volume to 0.5.
        Assert.Contains("SliderVText0 \"50%\"", half);
        Assert.Contains("Menu (BGM vol 0.5)", half);
        c.Do("click QuitPanelButton");
        c.WaitFor("ShowOptions: page 0/");
    }

    [Fact]
    public void DraggingOnTheLeftTurnsThePreview()
    {
        using var run = new GameRun();
        var c = run.LogIn("dot");
        // Drags are given as start and end coordinates: the one starting at x 1000 leaves the turn
        // at 0, while the one starting at x 100 changes it; the trailing space stops "turn 0.5"
        // from matching.
        c.Do("click Btn_1", "drag 1000 400 1200 400");
        Assert.Contains("turn 0 ", Preview(c.Show()));
        c.Do("drag 100 400 400 400");
        Assert.DoesNotContain("turn 0 ", Preview(c.Show()));
    }

    [Fact]
    public void MenuMusicInMenusBattleMusicInBattlesAndAClickSound()
    {
        using var run = new GameRun();
        var c = run.LogIn("fay");
        Assert.Contains("Menu (BGM", c.Show());
        c.Do("click Btn_4");
        Assert.Contains("AudioSource2D (UI", c.Show());
        c.Do("item ModeList 0");
        // Both the scene header and battle music must be on the same screen before the menu music
        // is checked as gone.
        var battle = c.WaitFor(s => s.Contains("=== scene NewPlayerScene") && s.Contains("Battle (BGM"), 20, "battle music");
        Assert.DoesNotContain("Menu (BGM", battle);
    }

    [Fact]
    public void TheCentredWeaponGoesOnThePreview()
    {
        using var run = new GameRun();
        var c = run.LogIn("gus");
        c.Do("item ModeList 3", "wait 0.5", "click WeaponNextBtn");
        var next = c.Show();
        // WeaponNextBtn centres Archer, and the ThreeValue icon, the preview weapon and Archer's
        // left-hand part all follow it.
        Assert.Contains("ThreeValue icon=ui://Team/Archer", next);
        Assert.Contains("Weapon Archer", Preview(next));
        Assert.Contains("WeaponLeftAcc Archer+LeftHand", Preview(next));
        c.Do("item WeaponList 5");
        Assert.Contains("Weapon IceWand", Preview(c.Show()));
        c.Do("scroll WeaponList 8");
        var scrolled = c.Show();
        Assert.Contains("Weapon MKB", Preview(scrolled));
        // Scrolling to item 8 centres MKB, which also puts that weapon's super bullet icon on
        // LevelBtn4.
        Assert.Contains("LevelBtn4 icon=Textures/SuperBulletIcon/MKB", scrolled);
    }

    [Fact]
    public void TouchingALevelShowsThatWeaponsSkillText()
    {
        using var run = new GameRun();
        var c = run.LogIn("hal");
        // Touch down on LevelBtn4 shows page 1 with non-empty LevelT text; touch up goes back to
        // page 0 with no such text.
        c.Do("item ModeList 3", "wait 0.5", "item WeaponList 0", "touch LevelBtn4 down");
        var text = c.Show();
        Assert.Contains("ShowSkillText: page 1/", text);
        Assert.Matches("LevelT \"[^\"]+\"", text);
        c.Do("touch LevelBtn4 up");
        Assert.Contains("ShowSkillText: page 0/", c.Show());
        Assert.DoesNotMatch("LevelT \"[^\"]+\"", c.Show());
    }

    [Fact]
    public void ThePartButtonsDressThePreview()
    {
        using var run = new GameRun();
        var c = run.LogIn("ida");
        // In the room panel PartBtn_0 opens hats and PartBtn_4 back accessories for PartList to
        // choose from.
        c.Do("item ModeList 3", "wait 0.5", "click PartBtn_0", "item PartList 2");
        Assert.Contains("OverHeadAcc Hat_2", Preview(c.Show()));
        c.Do("click PartBtn_4", "item PartList 2");
        Assert.Contains("BackAcc BackAcc_2", Preview(c.Show()));
    }

    [Fact]
    public void TwoPlayersMeetInARoomAndTheBattleLoads()
    {
        using var run = new GameRun();
        var a = run.LogIn("jon");
        var b = run.LogIn("kim");
        a.Do("item ModeList 3", "wait 0.5", "click PrepareBtn");
        a.WaitFor("MyName0 \"jon\"");
        b.Do("item ModeList 3", "wait 0.5", "click PrepareBtn");
        // On kim's screen jon is listed as MyName0 and kim as OtherName0.
        var room = b.WaitFor("OtherName0 \"kim\"");
        Assert.Contains("MyName0 \"jon\"", room);
        Assert.Contains("ShowTeam: page 1/", room);
        a.Do("click Room/StratButton");
        // Each client must reach SampleScene with both players listed; the trailing spaces stop
        // one name from matching a longer one.
        foreach (var c in new[] { a, b }) c.WaitFor(s => s.Contains("=== scene SampleScene") && s.Contains("player jon ") && s.Contains("player kim "));
    }

    [Fact]
    public void LeavingTheRoomShowsTheMenuAndTheServerDropsThePlayer()
    {
        using var run = new GameRun();
        var a = run.LogIn("lea");
        a.Do("item ModeList 1", "wait 0.5", "click PrepareBtn");
        a.WaitFor("ShowPiPei: page 1/");
        a.Do("click QuitRoomButton");
        a.WaitFor("[MainMenuPanel(Clone)]");
        var b = run.LogIn("max");
        b.Do("item ModeList 1", "wait 0.5", "click PrepareBtn");
        var alone = b.WaitFor("MyName0 \"max\"");
        // max's room screen must not mention lea at all, so lea's quit has to reach the server
        // before max joins.
        Assert.DoesNotContain("lea", alone);
    }
}
