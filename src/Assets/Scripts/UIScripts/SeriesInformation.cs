/*
 * Fills a series detail panel from the game controller's current stream each time the controller
 * reports that series info arrived, and plays that series' episodes in the controller's movie VLC
 * player. It subscribes to that report on enable and unsubscribes on disable, and sets the static
 * Instance in Awake. Next and previous move the controller's episode index, then stop the player,
 * load the episode and set its URL. Playback starts one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesInformation : MonoBehaviour
{
    #region PrivateS
    [SerializeField] Text SeriesName;
    [SerializeField] Text Plot;
    [SerializeField] Text StarCast;
    [SerializeField] Text DirectedBy;
    [SerializeField] Text Genre;
    [SerializeField] Text Releasedate;
    [SerializeField] Text Rating;
    GameController gameController;
    #endregion

    #region PublicVariables
    public static SeriesInformation Instance;
    public Text Seriesname_OnVlcPanel;
    #endregion

    #region UnityCallBacks

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        gameController = GameObject.FindObjectOfType<GameController>();
        // This requires a GameController in the scene. Without one, FindObjectOfType returns null
        // and this line throws.
        gameController.SeiesInfoGetSuccessFully += Init;
    }

    private void OnDisable()
    {
        gameController.SeiesInfoGetSuccessFully -= Init;
    }

    #endregion

    #region PrivateMethods

    void Init()
    {
        AvailableChannel_Stream series = gameController.currentAvailableChannel_Stream;
        SeriesName.text = series.name;
        Plot.text = TextOrNA(series.plot);
        StarCast.text = TextOrNA(series.cast);
        DirectedBy.text = TextOrNA(series.director);
        Genre.text = TextOrNA(series.genre);
        Releasedate.text = TextOrNA(series.releaseDate);
        Rating.text = TextOrNA(series.rating);
    }

    /// <summary>
    /// Null or empty values show "N/A". The series name is written without this check.
    /// </summary>
    string TextOrNA(string text)
    {
        return string.IsNullOrEmpty(text) ? "N/A" : text;
    }

    void StartPlayback()
    {
        GameController.Instance.vlcPlayer_Mov.Play();
    }

    #endregion

    #region PublicMethods

    public void SetVideo()
    {
        Seriesname_OnVlcPanel.text = GameController.Instance.currentEpisodes.title;
        GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
        // The URL goes into the first slot of VideoPaths, which the player's Play reads.
        GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = MovieInformation.Instance.CreateLiveVideoURL(GameController.Instance.currentEpisodes.id, "series", GameController.Instance.currentEpisodes.container_extension);
        // Invoke finds StartPlayback by name, so renaming that method silently stops playback.
        Invoke("StartPlayback", 1f);
    }

    public void SetNextVideo()
    {
        // At the last episode the index stays put, so the same episode plays again.
        if (GameController.Instance.EpisodeIndex < GameController.Instance.CurrentUserChannels.available_episodes.Count - 1)
        {
            GameController.Instance.EpisodeIndex++;
        }
        PlayEpisode();
    }

    public void SetPreviousVideo()
    {
        if (GameController.Instance.EpisodeIndex > 0)
        {
            GameController.Instance.EpisodeIndex--;
        }
        else
        {
            // At index 0 the first episode is replayed.
            GameController.Instance.EpisodeIndex = 0;
        }
        PlayEpisode();
    }

    void PlayEpisode()
    {
        // The current video is stopped before the episode and URL are replaced.
        GameController.Instance.vlcPlayer_Mov.StopVideo();
        GameController.Instance.currentEpisodes = GameController.Instance.CurrentUserChannels.available_episodes[GameController.Instance.EpisodeIndex];
        SetVideo();
    }

    #endregion
}
