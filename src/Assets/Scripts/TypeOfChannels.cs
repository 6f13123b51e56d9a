/// <summary>
/// Names four content kinds: live channels, movies, series and episodes.
/// </summary>
public enum TypeOfChannels
{
    LIVE,MOVIE,SERIES,EPISODE
}
