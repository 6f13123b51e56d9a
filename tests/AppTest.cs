using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using OpenTV.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OpenTV.Tests;

/// <summary>The Xtream Codes server stand-in, one for the whole run.</summary>
public sealed class ServerFixture : IDisposable
{
    public readonly XtreamServer.Server Server;

    public ServerFixture()
    {
        // Binding to port 0 makes the system pick a free loopback port. The probe is stopped so
        // that the server can listen on it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new XtreamServer.Server(port, Path.Combine(AppContext.BaseDirectory, "data.json"));
    }

    public void Dispose() => Server.Dispose();
}

/// <summary>A test drives the app through the example's scene and host, as a user would, stepping the engine's clock.</summary>
public abstract class AppTest : IClassFixture<ServerFixture>, IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder, so saved logins and caches never carry over between
    /// tests.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "opentv-test-" + Guid.NewGuid().ToString("N"));
    protected readonly ServerFixture Fixture;
    protected Host Host;

    protected AppTest(ServerFixture fixture)
    {
        Fixture = fixture;
        // Fixes the culture so that numbers and dates in the texts read the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(DataPath);
        Start();
    }

    /// <summary>Starts the app anew on the same data folder.</summary>
    protected void Start()
    {
        Engine.Reset();
        Application.persistentDataPath = DataPath;
        Host = new Host(Fixture.Server.Address);
        Step(0.1f);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }

    /// <summary>Runs frames through this much game time, without waiting for it.</summary>
    protected static void Step(float seconds)
    {
        // Frames are 0.05 s each, so Step(2) runs about 40 of them. Because t is a float sum, the
        // count can be one higher than seconds / 0.05.
        for (float t = 0; t < seconds; t += 0.05f) Engine.Frame(0.05f);
    }

    /// <summary>Runs frames until the condition holds; the server answers in real time meanwhile.</summary>
    protected static void Until(Func<bool> condition, string what)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            // The limit is 30 s of real time, not game time, because the server answers in real
            // time.
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "timed out waiting for " + what);
            Engine.Frame(0.02f);
            // Yields so that the server's threads and the background downloads can progress
            // between frames.
            Thread.Sleep(1);
        }
    }

    protected string Screen => Host.Screen();

    /// <summary>The texts of the active objects with this name, in the order they show.</summary>
    protected List<string> Texts(string name) =>
        Host.Shown(Host.Root.transform).Where(t => t.name == name).Select(t => t.GetComponent<Text>().text).ToList();

    /// <summary>The last message of the toast, shown or since hidden.</summary>
    protected string Toast => Host.Root.transform.Find("ErrorManager/Toast/ErrorText").GetComponent<Text>().text;

    protected PlayVLC Player(string name) => Host.Root.transform.Find(name).GetComponent<PlayVLC>();

    protected void Do(params string[] commands)
    {
        // Execute gives an empty string on success. Any other text fails the test and is shown as
        // the mismatch.
        foreach (var command in commands) Assert.Equal("", Host.Execute(command));
    }

    /// <summary>Opens a live category from the dashboard.</summary>
    protected void OpenCategory(string category)
    {
        Do("click Live TV");
        Step(0.5f);
        Do("click " + category);
        Step(0.5f);
    }

    /// <summary>Sorts the list on screen through the menu's sort panel.</summary>
    protected void Sort(string order)
    {
        Do("choose MenuPanel Sort", "click " + order, "click SortPanel/CloseButton");
        Step(2);
    }

    protected void UntilShown(string text) => Until(() => Screen.Contains(text), text);

    protected string TextOf(string target) => Host.Find(target).GetComponent<Text>().text;

    protected void LogIn(string user = "demo", string password = "demo123", bool remember = false)
    {
        Do("type ClientLoginPanel/UserName " + user, "type ClientLoginPanel/Password " + password);
        if (remember) Do("click RememberMe");
        Do("click Login");
    }

    /// <summary>Logs in and waits until the dashboard shows with the catalogue loaded, from the server or the cache.</summary>
    protected void LogInLoaded(string user = "demo", string password = "demo123", bool remember = false)
    {
        LogIn(user, password, remember);
        // The loader object going away marks that loading has finished. The dashboard alone can
        // show before that.
        Until(() => Screen.Contains("DashBoard") && !Screen.Contains("LoaderObj"), "the catalogue");
    }
}
