/*
 * Exercises the series screens: the series rows, the info page, episode rows grouped by season,
 * and playing episodes. OpenSeries logs in, opens Series, clicks a title and waits for the info
 * panel, then for the player's SeriesName text to become non-empty, which the tests use as the
 * sign that episodes have loaded. OpenEpisodes switches to the episode list and waits for all five
 * episodes, so it only works after OpenSeries has run.
 */
using Xunit;

namespace OpenTV.Tests;

public class SeriesTests : AppTest
{
    public SeriesTests(ServerFixture fixture) : base(fixture) { }

    void OpenSeries(string name)
    {
        LogInLoaded();
        Do("click Series");
        Step(2);
        Do("click " + name);
        Until(() => Screen.Contains("SeriesInfo\n") && TextOf("SeriesName") == name, name);
        // The player's SeriesName is read through its Unity Text component under the root, whether
        // or not the player is showing.
        Until(() => Host.Root.transform.Find("MoviePlayer/SeriesName").GetComponent<UnityEngine.UI.Text>().text != "", "the episodes");
    }

    void OpenEpisodes()
    {
        Step(1);
        Do("click Episodes");
        // Waits on the count instead of a fixed time, since this series has five episodes across
        // two seasons.
        Until(() => Texts("Name").Count == 5, "the episodes");
    }

    [Fact]
    public void SeriesShowInRowsByCategorySortAndSearch()
    {
        LogInLoaded();
        Do("click Movies");
        Step(2);
        // A movie search is left active before switching to Series; the full series rows expected
        // afterwards show that the search is not carried over.
        Do("click MovieList/SearchButton", "type MovieList/SearchBox/SearchField day", "click Hard Day");
        Until(() => Screen.Contains("MovieInfo\n"), "Hard Day's info");
        Do("click MovieInfo/BackButton", "click MovieList/BackButton", "click Series");
        Step(2);
        Assert.Equal("SERIES", TextOf("MovieList/Heading"));
        Assert.Equal(new[] { "Crime", "Sci-Fi" }, Texts("CategoryName"));
        Assert.Equal(new[] { "Code Breakers", "Night Shift", "Star Trail" }, Texts("Name"));
        Do("click MenuButton");
        // Descending sorts within each row: Crime becomes Night Shift, Code Breakers, and Sci-Fi
        // keeps Star Trail.
        Sort("Descending");
        Assert.Equal(new[] { "Night Shift", "Code Breakers", "Star Trail" }, Texts("Name"));
        // Search also hides rows with no match, leaving only Sci-Fi.
        Do("click MovieList/SearchButton", "type MovieList/SearchBox/SearchField star");
        Step(2);
        Assert.Equal(new[] { "Sci-Fi" }, Texts("CategoryName"));
        Assert.Equal(new[] { "Star Trail" }, Texts("Name"));
    }

    [Fact]
    public void SeriesInfoAndItsEpisodesInRowsBySeasonSortAndSearch()
    {
        OpenSeries("Code Breakers");
        Assert.Equal(new[] { "Two detectives break codes.", "A. Actor, B. Actor", "C. Director", "Crime, Drama", "2015-09-01", "8.9" },
            new[] { "Plot", "SeriesInfo/StarCast", "SeriesInfo/DirectedBy", "SeriesInfo/Genre", "SeriesInfo/ReleaseDate", "Rating" }.Select(TextOf));
        OpenEpisodes();
        Assert.Equal(new[] { "SEASON 1", "SEASON 2" }, Texts("CategoryName"));
        Assert.Equal(new[] { "Pilot", "The Key", "Cipher", "Return", "Endgame" }, Texts("Name"));
        UntilShown("MovieImg <120x120>");

        Do("click MenuButton");
        Sort("Ascending");
        // Ascending sorts episodes within each season: season 1 becomes Cipher, Pilot, The Key and
        // season 2 becomes Endgame, Return.
        Assert.Equal(new[] { "Cipher", "Pilot", "The Key", "Endgame", "Return" }, Texts("Name"));
        Do("click MovieList/SearchButton", "type MovieList/SearchBox/SearchField KEY");
        Step(2);
        Assert.Equal(new[] { "The Key" }, Texts("Name"));
        // Back from the episodes returns to the series info, not to the series list.
        Do("click MovieList/BackButton");
        Assert.Contains("SeriesInfo\n", Screen);
    }

    [Fact]
    public void EmptySeriesDetailsReadNA()
    {
        OpenSeries("Night Shift");
        // Night Shift has no plot, genre or rating, so each shows N/A.
        Assert.Equal(new[] { "N/A", "N/A", "N/A" }, new[] { "Plot", "SeriesInfo/Genre", "Rating" }.Select(TextOf));
    }

    [Fact]
    public void PlayingEpisodesWithNextAndPreviousInsideTheList()
    {
        OpenSeries("Code Breakers");
        Step(1);
        // The info page's PlayButton starts the first episode, 5011, and Previous from there stays
        // on it.
        Do("click SeriesInfo/PlayButton");
        Step(1.1f);
        var player = Player("MoviePlayer");
        Assert.EndsWith("/series/demo/demo123/5011.mkv", player.nowPlaying);
        Do("click MoviePlayer/Previous");
        Step(1.1f);
        Assert.EndsWith("/5011.mkv", player.nowPlaying);

        Do("click MoviePlayer/Close");
        OpenEpisodes();
        // Return opens season 2 at 5021; two Next clicks end on Endgame, 5022, so Next from the
        // last episode stays put, and Previous goes back to 5021.
        Do("click Return");
        Step(1.1f);
        Assert.EndsWith("/5021.mkv", player.nowPlaying);
        Assert.Equal("Return", TextOf("MoviePlayer/SeriesName"));
        Do("click MoviePlayer/Next", "click MoviePlayer/Next");
        Step(1.1f);
        Assert.EndsWith("/5022.mkv", player.nowPlaying);
        Assert.Equal("Endgame", TextOf("MoviePlayer/SeriesName"));
        Do("click MoviePlayer/Previous");
        Step(1.1f);
        Assert.EndsWith("/5021.mkv", player.nowPlaying);
    }
}
