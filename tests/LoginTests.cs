using Xunit;

namespace OpenTV.Tests;

public class LoginTests : AppTest
{
    public LoginTests(ServerFixture fixture) : base(fixture) { }

    [Fact]
    public void StartShowsTheClientLoginPanelAndRemembersTheLastUser()
    {
        Assert.Contains("ClientLoginPanel", Screen);
        Assert.DoesNotContain("DashBoard", Screen);
        LogInLoaded(remember: true);
        Start();
        // After a login with Remember Me and a restart, both fields come back filled in and the
        // box stays ticked.
        Assert.Equal(new[] { "demo", "demo123" }, new[] { Host.Find("ClientLoginPanel/UserName").GetComponent<UnityEngine.UI.InputField>().text, Host.Find("ClientLoginPanel/Password").GetComponent<UnityEngine.UI.InputField>().text });
        Assert.Contains("RememberMe [x]", Screen);
    }

    [Fact]
    public void LoginOpensTheDashboardWithNicknameAndExpiry()
    {
        LogIn();
        UntilShown("DashBoard");
        Assert.Equal("demo", TextOf("LoggedIn"));
        Assert.Equal("January 01,2035", TextOf("ExpDate"));
        // A successful login writes the saved users file; refused logins must not.
        Assert.True(File.Exists(Path.Combine(DataPath, "USERDATA.bin")));
    }

    [Theory]
    [InlineData("", "", "Please Fill All Credentials !!")]
    [InlineData("demo", "wrong", "Invalid Username or Password ! please try again")]
    [InlineData("old", "old123", "Your account status has expired!")]
    [InlineData("blocked", "blocked123", "Your account has been disabled by the provider.")]
    public void RefusedLoginsShowTheVerdictAndStayOnTheLoginPanel(string user, string password, string verdict)
    {
        Do("type ClientLoginPanel/UserName " + user, "type ClientLoginPanel/Password " + password, "click Login");
        Until(() => Toast == verdict, verdict);
        // Two more seconds after the toast make sure that no late reply still opens the dashboard.
        Step(2);
        Assert.Contains("ClientLoginPanel", Screen);
        Assert.DoesNotContain("DashBoard", Screen);
        Assert.False(File.Exists(Path.Combine(DataPath, "USERDATA.bin")));
    }

    [Fact]
    public void APasswordWithReservedCharactersLogsInLoadsPlaysAndLogsInFromTheSavedUsers()
    {
        // The password holds '&', '+', ' ' and '#', which would otherwise split the query, turn
        // into a space or cut the URL short, so the app must percent-encode it.
        LogInLoaded("family", "fun&games+tv #1", remember: true);
        Assert.Equal("December 31,2034", TextOf("ExpDate"));
        OpenCategory("News");
        Do("click City News");
        Step(0.1f);
        // The stream URL carries the password percent-encoded: & as %26, + as %2B, space as %20
        // and # as %23.
        Assert.EndsWith("/live/family/fun%26games%2Btv%20%231/102.ts", Player("ChannelList/Player").nowPlaying);

        // After the restart, choosing the saved user logs in again with the stored
        // reserved-character password.
        Start();
        Do("click Manage Users", "click family");
        Until(() => Screen.Contains("DashBoard"), "the dashboard");
        Do("click Account Info");
        Assert.Equal("December 31,2034", TextOf("ExpiryDate"));
    }

    [Fact]
    public void AccountInfoShowsStatusExpiryTrialConnectionsAndCreation()
    {
        LogInLoaded();
        Do("click Account Info");
        Assert.Equal(new[] { "demo", "Active", "January 01,2035", "NO", "0", "January 01,2024", "2" },
            new[] { "Username", "AccountStatus", "ExpiryDate", "IsTrial", "ActiveConnections", "CreatedAt", "MaxConnections" }.Select(TextOf));
        Do("click UserInfo/BackButton");
        Assert.Contains("DashBoard", Screen);
    }

    [Fact]
    public void AnAccountWithoutExpiryIsUnlimited()
    {
        // This account has no exp_date, so the expiry shows as Unlimited, and it is a trial
        // account.
        LogInLoaded("forever", "forever123");
        Assert.Equal("Unlimited", TextOf("ExpDate"));
        Do("click Account Info");
        Assert.Equal("Unlimited", TextOf("ExpiryDate"));
        Assert.Equal("YES", TextOf("IsTrial"));
    }

    [Fact]
    public void LogoutReturnsToTheLoginPanelWithRememberedFields()
    {
        LogInLoaded(remember: true);
        Do("click MenuButton", "choose MenuPanel Logout", "click LogoutPopup/Yes");
        // After logout, the login panel comes back with the remembered user's fields filled in.
        Step(1.5f);
        Assert.DoesNotContain("DashBoard", Screen);
        Assert.Contains("UserName [demo]", Screen);
        Assert.Contains("Password [demo123]", Screen);
    }

    [Fact]
    public void ManageUsersListsSavedUsersLogsInFromTheListAndDeletes()
    {
        // The first login is made without Remember Me, yet the account still appears in Manage
        // Users, listed before the later one.
        LogInLoaded("forever", "forever123");
        Start();
        LogInLoaded(remember: true);
        Do("click MenuButton", "choose MenuPanel Logout", "click LogoutPopup/Yes", "click Manage Users");
        Step(0.1f);
        Assert.Equal(new[] { "forever", "demo" }, Texts("NickName"));
        Do("click forever");
        Until(() => Screen.Contains("DashBoard"), "the dashboard");
        Assert.Equal("forever", TextOf("LoggedIn"));

        Do("choose MenuPanel Logout", "click LogoutPopup/Yes", "click Manage Users");
        Step(0.1f);
        // A right click on a saved user opens the popup that deletes it.
        Do("rclick forever", "click DeleteUserPopup/Yes");
        Step(1.5f);
        Assert.Equal(new[] { "demo" }, Texts("NickName"));
        Assert.DoesNotContain("forever", DataHandler.GetUsersdata().Keys);
    }

    [Fact]
    public void DeletingTheLastSavedUserOpensTheLoginForm()
    {
        LogInLoaded(remember: true);
        Start();
        Do("click Manage Users", "rclick demo", "click DeleteUserPopup/Yes");
        Step(1.5f);
        Assert.Empty(DataHandler.GetUsersdata());
        // Once "ClientLoginPanel" is removed from the screen text, the check matches only the full
        // LoginPanel form, which replaces the client panel when no users are left.
        Assert.Contains("LoginPanel", Screen.Replace("ClientLoginPanel", ""));
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("PlayerLoginOnce"));

        // The full form takes the server address and a nickname, and the dashboard greets the user
        // by that nickname rather than by the username.
        Do("type LoginPanel/Url " + Fixture.Server.Address, "type LoginPanel/NickName Living room",
            "type LoginPanel/UserName forever", "type LoginPanel/Password forever123", "click Add User");
        Until(() => Screen.Contains("DashBoard"), "the dashboard");
        Assert.Equal("Living room", TextOf("LoggedIn"));
    }
}
