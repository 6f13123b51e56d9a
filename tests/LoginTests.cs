using Xunit;

namespace OpenTV.Tests;

public class LoginTests : AppTest
{
    public LoginTests(ServerFixture fixture) : base(fixture) { }

    [Fact]
    public void StartShowsTheClientLoginPanel()
    {
        Assert.Contains("ClientLoginPanel", Screen);
        Assert.DoesNotContain("DashBoard", Screen);
    }
}
