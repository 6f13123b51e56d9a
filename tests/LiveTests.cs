using UnityEngine;
using Xunit;

namespace OpenTV.Tests;

public class LiveTests : AppTest
{
    public LiveTests(ServerFixture fixture) : base(fixture) { }

    string Cache => Path.Combine(DataPath, "USERCHANNELDATA.bin");
    string ChannelIcon => Path.Combine(DataPath, "http127001" + Fixture.Server.Port + "imageschannelpng.png");

    [Fact]
    public void TheCatalogueIsCachedWithAToastAndTheNextLoginReadsTheCache()
    {
        LogIn();
        Until(() => Toast == "Live, Movies and Series loaded successfully", "the loaded toast");
        Assert.True(File.Exists(Cache));

        // Renaming a cached category to a name the server never sends makes its later appearance
        // proof that the second login read the cache and did not load from the server.
        var cached = DataHandler.GetChannelInfo();
        cached["demo"].categories_LiveStream[1].category_name = "Cached News";
        DataHandler.SaveUsers_ChannelInfo(cached);
        Start();
        LogIn();
        UntilShown("DashBoard");
        Do("click Live TV");
        Step(0.5f);
        Assert.Contains("Cached News", Texts("Name"));
    }

    [Fact]
    public void RefreshDropsTheCacheAndCachedImagesAndLoadsAgain()
    {
        LogInLoaded();
        var cached = DataHandler.GetChannelInfo();
        cached["demo"].categories_LiveStream[1].category_name = "Cached News";
        DataHandler.SaveUsers_ChannelInfo(cached);
        // A zero-byte image file stands for an earlier cached image, which the refresh must
        // delete.
        File.WriteAllText(Path.Combine(DataPath, "old.png"), "");
        Do("click MenuButton", "choose MenuPanel Refresh", "click RefreshPopup/Yes");
        Until(() => !File.Exists(Path.Combine(DataPath, "old.png")) && File.Exists(Cache), "the catalogue cached again");
        // The category has its server name again, so the refresh replaced the edited cache with a
        // fresh download.
        Assert.Equal("News", DataHandler.GetChannelInfo("demo").categories_LiveStream[1].category_name);
    }

    [Fact]
    public void LiveCategoriesShowTheirCountsAndSort()
    {
        LogInLoaded();
        Do("click Live TV");
        Step(0.5f);
        Assert.Equal(new[] { "News", "Sports", "Music", "UNCATEGORIES" }, Texts("Name"));
        // The counts follow the same order as the names: News has 3 channels, Sports 2, Music and
        // UNCATEGORIES 1 each.
        Assert.Equal(new[] { "3", "2", "1", "1" }, Texts("Count"));
        // The menu is opened once; each Sort call chooses from it without opening it again.
        Do("click MenuButton");
        Sort("Ascending");
        Assert.Equal(new[] { "Music", "News", "Sports", "UNCATEGORIES" }, Texts("Name"));
        Sort("Descending");
        Assert.Equal(new[] { "UNCATEGORIES", "Sports", "News", "Music" }, Texts("Name"));
        Sort("Default");
        Assert.Equal(new[] { "News", "Sports", "Music", "UNCATEGORIES" }, Texts("Name"));
    }

    [Fact]
    public void ChannelsShowWithIconsSortAndSearch()
    {
        LogInLoaded();
        OpenCategory("News");
        // Waits until the icon is on disk before checking that the screen shows both a 120x120
        // icon and one named channelIcon.
        Until(() => File.Exists(ChannelIcon), "the cached icon");
        Assert.Equal(new[] { "World News 24", "City News", "Business Daily" }, Texts("Name"));
        Assert.Contains("Icon <120x120>", Screen);
        Assert.Contains("Icon <channelIcon>", Screen);

        Do("click MenuButton");
        Sort("Ascending");
        Assert.Equal(new[] { "Business Daily", "City News", "World News 24" }, Texts("Name"));
        Sort("Descending");
        Assert.Equal(new[] { "World News 24", "City News", "Business Daily" }, Texts("Name"));
        Sort("TopAdded");
        Assert.Equal(new[] { "City News", "Business Daily", "World News 24" }, Texts("Name"));

        // The search ignores case: NEWS keeps City News and World News 24 and drops Business
        // Daily, and both keep their TopAdded order.
        Do("click ChannelList/SearchButton", "type SearchField NEWS");
        Step(0.5f);
        Assert.Equal(new[] { "City News", "World News 24" }, Texts("Name"));
        Do("type SearchField zzz");
        Step(0.5f);
        Assert.Empty(Texts("Name"));
        Assert.Equal("No channels found", TextOf("ChannelList/EmptyText"));
        // Clicking the search button again closes the search and brings back all three channels.
        Do("click ChannelList/SearchButton");
        Step(0.5f);
        Assert.Equal(3, Texts("Name").Count);

        // The search text typed in News does not filter Sports, which still shows both of its
        // channels after going back and opening it.
        Do("click ChannelList/SearchButton", "type SearchField city", "click ChannelList/BackButton", "click Sports");
        Step(0.5f);
        Assert.Equal(2, Texts("Name").Count);
    }

    [Fact]
    public void ASecondShowingReadsTheIconFromTheImageCache()
    {
        LogInLoaded();
        OpenCategory("Sports");
        Until(() => File.Exists(ChannelIcon), "the cached icon");
        // The cached icon is overwritten with a 7x7 PNG, so a 7x7 icon on screen shows that the
        // second showing read the file instead of downloading the 120x120 image again.
        File.WriteAllBytes(ChannelIcon, new Texture2D(7, 7).EncodeToPNG());
        Do("click ChannelList/BackButton", "click Sports");
        Until(() => Screen.Contains("Icon <7x7>"), "the icon read from the cache");
    }

    [Fact]
    public void PlayingALiveChannelWithNextPreviousVolumeMuteAndFullScreen()
    {
        LogInLoaded();
        OpenCategory("News");
        Do("click City News");
        Step(0.1f);
        var player = Player("ChannelList/Player");
        Assert.True(player.playing);
        // Live streams are addressed as /live/user/password/stream_id.ts; City News is stream 102.
        Assert.EndsWith("/live/demo/demo123/102.ts", player.nowPlaying);
        // The playing channel's row is not interactable and shows "playing" beside its name in
        // bold.
        Assert.Contains("(not interactable)\n          Playing \"playing\"\n          Name \"City News\" (Bold)", Screen);

        Do("click Controls/Next");
        Step(0.1f);
        Assert.EndsWith("/103.ts", player.nowPlaying);
        // Two steps back from 103 pass through 102 and end on 101.
        Do("click Controls/Previous", "click Controls/Previous");
        Step(0.1f);
        Assert.EndsWith("/101.ts", player.nowPlaying);

        Do("click Vol +", "click Vol +", "click Vol -", "click Mute");
        // Two steps up and one down leave the volume one step above where it started, at 110.
        Assert.Equal(110, player.volume);
        Assert.True(player.muted);

        Do("click ChannelList/Controls/FullScreen");
        Assert.Contains("Player playing", Screen);
        Assert.Contains("(full screen)", Screen);
        Assert.Contains("Press Esc to leave full screen", Screen);
        // Escape only leaves full screen here; it does not also open the exit popup.
        Do("key Escape");
        Step(0.1f);
        Assert.DoesNotContain("(full screen)", Screen);
        Assert.DoesNotContain("ExitPopup", Screen);
    }

    [Fact]
    public void ChannelNextAndPreviousStayInsideTheList()
    {
        LogInLoaded();
        OpenCategory("News");
        var player = Player("ChannelList/Player");
        // World News 24 (101) is the first channel, so Previous stays on 101; at the end, two
        // Nexts from 102 stop at the last channel, 103.
        Do("click World News 24", "click Controls/Previous");
        Step(0.1f);
        Assert.EndsWith("/101.ts", player.nowPlaying);
        Do("click Controls/Next");
        Step(0.1f);
        Assert.EndsWith("/102.ts", player.nowPlaying);
        Do("click Controls/Next", "click Controls/Next");
        Step(0.1f);
        Assert.EndsWith("/103.ts", player.nowPlaying);
        Do("click Controls/Previous");
        Step(0.1f);
        Assert.EndsWith("/102.ts", player.nowPlaying);
    }
}
