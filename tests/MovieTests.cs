/*
 * Drives the app through its movie screens against a test server and checks the rendered screen
 * text: category rows, sort and search, the details page, star ratings, favourites kept across a
 * restart, the player's controls and the category counts. Most tests log in, open Movies and step
 * two seconds before reading the screen. OpenMovie is the shared step that clicks a title and
 * waits until the info panel names it. The expected values come from four movies, two in Action
 * and two in Comedy.
 */
using Xunit;

namespace OpenTV.Tests;

public class MovieTests : AppTest
{
    public MovieTests(ServerFixture fixture) : base(fixture) { }

    /// <summary>
    /// Clicks by the visible title, then waits until the info panel is on screen and its MovieName
    /// matches, so a panel left over from another movie does not satisfy the wait; it steps one
    /// more second before callers read the details.
    /// </summary>
    void OpenMovie(string name)
    {
        Do("click " + name);
        // Matching the name followed by a line break means a line ending in MovieInfo, not longer
        // names that only begin with it.
        Until(() => Screen.Contains("MovieInfo\n") && TextOf("MovieInfo/MovieName") == name, name);
        Step(1);
    }

    [Fact]
    public void MoviesShowInRowsByCategoryWithPostersSortAndSearch()
    {
        LogInLoaded();
        Do("click Movies");
        Step(2);
        Assert.Equal(new[] { "Action", "Comedy" }, Texts("CategoryName"));
        Assert.Equal(new[] { "Road Fury", "Hard Day", "Flying High", "Same Day Again" }, Texts("Name"));
        UntilShown("MovieImg <120x120>");

        Do("click MenuButton");
        // Sorting works inside each category row, not across the list: with Ascending, Action
        // becomes Hard Day, Road Fury while Comedy stays Flying High, Same Day Again.
        Sort("Ascending");
        Assert.Equal(new[] { "Hard Day", "Road Fury", "Flying High", "Same Day Again" }, Texts("Name"));
        // TopAdded changes only Comedy here, putting Same Day Again ahead of Flying High.
        Sort("TopAdded");
        Assert.Equal(new[] { "Hard Day", "Road Fury", "Same Day Again", "Flying High" }, Texts("Name"));

        // Search ignores case: DAY matches Hard Day and Same Day Again.
        Do("click MovieList/SearchButton", "type MovieList/SearchBox/SearchField DAY");
        Step(2);
        Assert.Equal(new[] { "Hard Day", "Same Day Again" }, Texts("Name"));
        // A query with no match leaves no Name items and shows the empty text instead.
        Do("type MovieList/SearchBox/SearchField zzz");
        Step(2);
        Assert.Empty(Texts("Name"));
        Assert.Equal("Nothing found", TextOf("MovieList/EmptyText"));
    }

    [Fact]
    public void MovieInfoShowsDetailsStarsCoverAndBackdrop()
    {
        LogInLoaded();
        Do("click Movies");
        Step(2);
        OpenMovie("Hard Day");
        // Each field is read by its element name and compared in order; the duration reads as
        // hours, minutes and seconds.
        Assert.Equal(new[] { "Hard Day: a film from 1988.", "J. McTiernan", "01:40:00", "1988-06-01", "Action", "B. Willis" },
            new[] { "Description", "DirectedBy", "Duration", "ReleaseDate", "Genre", "StarCast" }.Select(TextOf));
        // The cover and backdrop are awaited by the server URL they were loaded from, and the
        // backdrop line also carries its 320x180 size.
        UntilShown("Cover <" + Fixture.Server.Address + "/images/cover.png");
        UntilShown("Backdrop <" + Fixture.Server.Address + "/images/backdrop.png 320x180>");

        // The loader has to be gone before going back, and again afterwards before the list is
        // read.
        Until(() => !Screen.Contains("LoaderObj"), "the loader to hide");
        Do("click MovieInfo/BackButton");
        Until(() => !Screen.Contains("LoaderObj") && Texts("Name").Contains("Same Day Again"), "the movie list without the loader");
        OpenMovie("Same Day Again");
        Assert.Equal("01:35:00", TextOf("Duration"));
        // Same Day Again has no rating, so no star is drawn.
        Assert.DoesNotContain("Star1", Screen);
        // The cover is checked through its Unity Image sprite name, which must end in 200x300.
        Until(() => Host.Find("MovieInfo/Cover")?.GetComponent<UnityEngine.UI.Image>().sprite.name.EndsWith("200x300") == true, "the cover");
    }

    /// <summary>
    /// Each case pairs a movie with the star lines its panel should show, joined by a bar: Road
    /// Fury shows four full stars and a half, Flying High and Hard Day three and a half, and Same
    /// Day Again none.
    /// </summary>
    [Theory]
    [InlineData("Flying High", "Star1 <fullStar>|Star2 <fullStar>|Star3 <fullStar>|Star4 <halfStar>")]
    [InlineData("Hard Day", "Star1 <fullStar>|Star2 <fullStar>|Star3 <fullStar>|Star4 <halfStar>")]
    [InlineData("Road Fury", "Star1 <fullStar>|Star2 <fullStar>|Star3 <fullStar>|Star4 <fullStar>|Star5 <halfStar>")]
    [InlineData("Same Day Again", "")]
    public void RatingShowsWholeAndHalfStars(string movie, string stars)
    {
        LogInLoaded();
        Do("click Movies");
        Step(2);
        OpenMovie(movie);
        // Only trimmed lines that mention Star and carry a tag are kept, so the join lists the
        // star sprites in screen order.
        Assert.Equal(stars, string.Join("|", Screen.Split('\n').Where(l => l.Contains("Star") && l.Contains('<')).Select(l => l.Trim())));
    }

    [Fact]
    public void FavouritesAreAddedRemovedAndKeptAcrossARestart()
    {
        // The first login passes remember: true; after Start restarts the app, the next login
        // omits it and the favourite is still there.
        LogInLoaded(remember: true);
        Do("click Movies");
        Step(2);
        OpenMovie("Flying High");
        Do("click Add to favourites");
        Assert.Contains("RemoveFromFavourites", Screen);
        Start();
        LogInLoaded();
        Do("click Movies");
        Step(2);
        // Once a movie is a favourite, a FAVOURITES row comes before the categories, with Flying
        // High first.
        Assert.Equal(new[] { "FAVOURITES", "Action", "Comedy" }, Texts("CategoryName"));
        Assert.Equal("Flying High", Texts("Name")[0]);

        OpenMovie("Flying High");
        Assert.Contains("RemoveFromFavourites", Screen);
        Do("click Remove from favourites", "click MovieInfo/BackButton");
        Step(2);
        Assert.Equal(new[] { "Action", "Comedy" }, Texts("CategoryName"));
        // The stored data for the demo account is checked as well: the first movie category's
        // availableChannel list is empty.
        Assert.Empty(DataHandler.GetChannelInfo("demo").categories_Movie[0].availableChannel);
    }

    [Fact]
    public void PlayingAMovieWithNextPreviousVolumePlayPauseAndFullScreen()
    {
        LogInLoaded();
        Do("click Movies");
        Step(2);
        OpenMovie("Road Fury");
        Do("click MovieInfo/PlayButton");
        Step(1);
        // The player object's playing, nowPlaying and volume are read directly rather than from
        // the screen.
        var player = Player("MoviePlayer");
        Assert.True(player.playing);
        // The stream URL ends with the account path and the movie's id and extension: Road Fury is
        // 1001.mp4.
        Assert.EndsWith("/movie/demo/demo123/1001.mp4", player.nowPlaying);
        Assert.Equal("Road Fury", TextOf("MoviePlayer/MovieName"));

        // Next and Previous walk across categories: Road Fury, Hard Day, then Flying High from
        // Comedy as an .mkv, and back to Hard Day.
        Do("click MoviePlayer/Next");
        Until(() => player.playing && TextOf("MoviePlayer/MovieName") == "Hard Day", "the next movie");
        Assert.EndsWith("/1002.mp4", player.nowPlaying);
        Do("click MoviePlayer/Next");
        Until(() => player.playing && TextOf("MoviePlayer/MovieName") == "Flying High", "the next movie");
        Assert.EndsWith("/1101.mkv", player.nowPlaying);
        Do("click MoviePlayer/Previous");
        Until(() => player.playing && TextOf("MoviePlayer/MovieName") == "Hard Day", "the previous movie");
        Assert.EndsWith("/1002.mp4", player.nowPlaying);
        // Moving through the player also updates the info panel behind it.
        Assert.Equal("Hard Day", TextOf("MovieInfo/MovieName"));

        Do("click MoviePlayer/VolumeDown");
        Assert.Equal(90, player.volume);
        Do("click PlayPause");
        Assert.Contains("PlayPause <pause>", Screen);
        Do("click PlayPause");
        Assert.Contains("PlayPause <play>", Screen);

        // Full screen shows as a marker in the screen text, and Escape clears it after a short
        // step.
        Do("click MoviePlayer/FullScreen");
        Assert.Contains("MoviePlayer playing", Screen);
        Assert.Contains("(full screen)", Screen);
        Do("key Escape");
        Step(0.1f);
        Assert.DoesNotContain("(full screen)", Screen);
        Do("click MoviePlayer/Close");
        // Close stops playback and removes the player from the screen.
        Assert.False(player.playing);
        Assert.DoesNotContain("MoviePlayer", Screen);
    }

    [Fact]
    public void MovieAndSeriesCategoryListsShowAllFavouritesAndCounts()
    {
        LogInLoaded();
        Do("click Movie Categories");
        Step(1);
        Assert.Equal(new[] { "ALL", "FAVOURITES", "Action", "Comedy" }, Texts("Name"));
        Assert.Equal(new[] { "4", "0", "2", "2" }, Texts("Count"));
        Do("click CategoryList/BackButton", "click Series Categories");
        Step(1);
        // The series list has two FAVOURITES entries and an UNCATEGORIES entry; ALL counts 3,
        // which is Crime's 2 plus Sci-Fi's 1.
        Assert.Equal(new[] { "ALL", "FAVOURITES", "FAVOURITES", "Crime", "Sci-Fi", "Documentary", "UNCATEGORIES" }, Texts("Name"));
        Assert.Equal(new[] { "3", "0", "0", "2", "1", "0", "0" }, Texts("Count"));
    }
}
