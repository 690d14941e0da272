/*
 * Checks the log-in and register pages through game processes against a GameRun server. Start
 * opens a game on a prefs file named after its argument, and Do types into fields and clicks
 * buttons. WaitFor then polls for a tip text, a quoted field or a "LoginController: page n/"
 * switcher. Starting a name again reuses its prefs file, which is how the saved fields are tested.
 */
using System.Threading;
using Xunit;

/// <summary>Log-in, register, the saved fields, the pages and the version check through the game as a player starts it.</summary>
public class LoginJobTests
{
    [Fact]
    public void LogInShowsTheMenuWithTheNameAndRefusesAWrongPassword()
    {
        using var run = new GameRun();
        // Alice registers and logs in, then quits; a second game with its own prefs file logs in
        // as alice with a wrong, an empty and the right password.
        run.LogIn("alice").Do("quit");
        var c = run.Start("alice2");
        c.Do("click ToLoginButton", "type UserNameLogin alice", "type PassWordLogin wrong", "click LoginButton");
        c.WaitFor("用户名或密码错误");
        // A type command with no text clears the field, so the empty-password tip shows.
        c.Do("type PassWordLogin", "click LoginButton");
        c.WaitFor("密码不能为空；");
        c.Do("type PassWordLogin pwalice", "click LoginButton");
        c.WaitFor("登录成功！");
        Assert.Contains("=== scene MainMenu", c.WaitFor("UserName \"alice\""));
    }

    [Fact]
    public void LogInWithoutAServerTipsThatTheConnectionFailed()
    {
        using var run = new GameRun(start: false);
        var c = run.Start("nobody");
        c.Do("click ToLoginButton", "type UserNameLogin nobody", "type PassWordLogin pw", "click LoginButton");
        c.WaitFor("连接服务器失败！");
    }

    [Fact]
    public void RegisterChecksTheFieldsThenRefusesATakenName()
    {
        using var run = new GameRun();
        var c = run.Start("bob");
        c.Do("click ToRegistButton", "type UserNameRegist 鲍勃", "type PassWordRegist pw1", "type RePassWordRegist pw2", "click RegistButton");
        // All three failed checks show in one tip, in this order.
        c.WaitFor("密码不一致；存在非法字符；用户名不能有中文；");
        c.Do("type UserNameRegist bob", "type RePassWordRegist pw1", "click RegistButton");
        var done = c.WaitFor("注册成功！");
        // A successful register returns to page 0; registering the same name again is refused.
        Assert.Contains("LoginController: page 0/", done);
        c.Do("click ToRegistButton", "type UserNameRegist bob", "type PassWordRegist pw1", "type RePassWordRegist pw1", "click RegistButton");
        c.WaitFor("用户名已存在！");
    }

    [Fact]
    public void StartingAgainFillsInTheSavedNameAndPassword()
    {
        using var run = new GameRun();
        var first = run.LogIn("carol");
        first.Do("quit");
        Assert.True(first.Exited);
        // Starting carol again reuses carol.prefs, so the log-in fields come back filled.
        var again = run.Start("carol").Show();
        Assert.Contains("UserNameLogin \"carol\"", again);
        Assert.Contains("PassWordLogin \"pwcarol\"", again);
    }

    [Fact]
    public void ThePageButtonsTurnThePagesAndQuitEndsTheGame()
    {
        using var run = new GameRun();
        var c = run.Start("dan");
        c.Do("click ToLoginButton");
        Assert.Contains("LoginController: page 1/", c.Show());
        c.Do("click ReturnButton1", "click ToRegistButton");
        Assert.Contains("LoginController: page 2/", c.Show());
        c.Do("click ReturnButton0");
        Assert.Contains("LoginController: page 0/", c.Show());
        c.Do("click QuitButton");
        // Exited waits up to 10 s for the process to end.
        Assert.True(c.Exited);
    }

    [Fact]
    public void AnotherClientVersionShowsTheVersionPage()
    {
        // The server runs version 0.2 instead of GameRun's default 0.1, and both register and
        // log-in then show the version page.
        using var run = new GameRun(version: 0.2f);
        var c = run.Start("eve");
        c.Do("click ToRegistButton", "type UserNameRegist eve", "type PassWordRegist pw", "type RePassWordRegist pw", "click RegistButton");
        c.WaitFor("ShowVersion: page 1/");
        var d = run.Start("eve2");
        d.Do("click ToLoginButton", "type UserNameLogin eve", "type PassWordLogin pw", "click LoginButton");
        d.WaitFor("ShowVersion: page 1/");
    }
}
