/*
 * Checks the app shell around the content screens: the side menu and its sort panel, the About Us
 * links, the exit popup, the console host's command loop, and timed parts such as the toast, the
 * clock and the loader. Several tests swap Console.Out or Console.In and put them back in finally
 * blocks, so later tests get the real streams.
 */
using UnityEngine;
using Xunit;

namespace OpenTV.Tests;

public class ShellTests : AppTest
{
    public ShellTests(ServerFixture fixture) : base(fixture) { }

    [Fact]
    public void TheSortPanelMarksTheOrderAndHidesTopAddedForCategories()
    {
        LogInLoaded();
        // For the Live TV list the sort panel starts on Default and has no TopAdded option.
        Do("click Live TV", "click MenuButton", "choose MenuPanel Sort");
        Assert.Contains("Default <check>", Screen);
        Assert.DoesNotContain("TopAdded", Screen);
        Do("click Ascending");
        Assert.Contains("Default <uncheck>", Screen);
        Assert.Contains("Ascending <check>", Screen);
        Do("click SortPanel/CloseButton");
        Step(0.5f);
        // After News is opened, the panel offers TopAdded and reads Default again, so the
        // Ascending choice from Live TV did not carry over.
        Do("click News", "choose MenuPanel Sort");
        Assert.Contains("TopAdded <uncheck>", Screen);
        Assert.Contains("Default <check>", Screen);
        Do("choose MenuPanel Dashboard");
        Assert.Contains("DashBoard", Screen);
        Assert.DoesNotContain("ChannelList", Screen);
        Do("click MenuButton");
        Assert.DoesNotContain("MenuPanel", Screen);
    }

    [Fact]
    public void AboutUsOpensItsLinks()
    {
        LogInLoaded();
        // Link clicks show up as console lines starting with OpenURL, so output is captured and
        // the previous writer is restored even if a click throws.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Do("click About Us", "click Website", "click Email", "click Android app", "click iOS app"); }
        finally { Console.SetOut(console); }
        // Each of the four links must give exactly one such line, and the Email link must use a
        // mailto URL.
        Assert.Equal(4, output.ToString().Split('\n').Count(l => l.StartsWith("OpenURL: ")));
        Assert.Contains("OpenURL: mailto:help@vendor.example", output.ToString());
        Do("click AboutUs/BackButton");
        Assert.Contains("DashBoard", Screen);
    }

    [Fact]
    public void EscapeAsksToExitAndQuittingStopsThePlayers()
    {
        // quit is set through Application.quitting, and the handler is removed in finally so it
        // cannot fire in later tests.
        bool quit = false;
        Action onQuit = () => quit = true;
        LogInLoaded();
        OpenCategory("News");
        Do("click City News");
        Step(0.1f);
        var player = Player("ChannelList/Player");
        Assert.True(player.playing);
        Do("key Escape");
        Step(0.1f);
        Do("click ExitPopup/No");
        Assert.DoesNotContain("ExitPopup", Screen);
        Do("key Escape");
        Step(0.1f);
        Application.quitting += onQuit;
        try { Do("click ExitPopup/Yes"); }
        finally { Application.quitting -= onQuit; }
        Assert.True(quit);
        // Choosing Yes must raise quitting and also stop the channel player.
        Assert.False(player.playing);
    }

    [Fact]
    public void TheHostTakesAWaitWithoutASecondsNumber()
    {
        // Engine.Reset clears app state before Main runs directly with scripted input: wait with
        // no number, with a word and with two spaces before the number must all pass before show
        // prints the login panel.
        Engine.Reset();
        var input = Console.In;
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetIn(new StringReader("wait\nwait soon\nwait  0.1\nshow\n"));
        Console.SetOut(output);
        try { OpenTV.Example.Program.Main(new[] { "--server", Fixture.Server.Address, "--data", DataPath }); }
        finally { Console.SetIn(input); Console.SetOut(console); }
        Assert.Contains("commands: click, rclick, type, choose, key, wait, show, quit", output.ToString());
        Assert.Contains("ClientLoginPanel", output.ToString());
    }

    [Fact]
    public void ComingSoonToastHidesItselfTheClockTicksAndTheLoaderShowsWhileLoading()
    {
        LogIn();
        Until(() => Screen.Contains("DashBoard"), "the dashboard");
        // The loader is checked right after the dashboard appears, before it hides.
        Assert.Contains("LoaderObj \"Loading...\"", Screen);
        Until(() => !Screen.Contains("LoaderObj"), "the loader to hide");
        Step(2);
        Do("click Catch Up");
        Assert.Contains("ErrorText \"It's coming soon. Thanks\"", Screen);
        // The toast must be gone 1.6 seconds after it appears.
        Step(1.6f);
        Assert.DoesNotContain("ErrorText", Screen);
        var now = DateTime.Now;
        // The clock may have rolled over since it was drawn, so the current or previous minute is
        // accepted; the date has the month name, a two-digit day and the year, with no space after
        // the comma.
        Assert.Contains(TextOf("Time"), new[] { now.ToString("h:mm tt"), now.AddMinutes(-1).ToString("h:mm tt") });
        Assert.Equal(now.ToString("MMMM dd,yyyy"), TextOf("Date"));
    }
}
