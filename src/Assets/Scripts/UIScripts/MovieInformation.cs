/*
 * Fills the movie detail panel from the GameController's current movie info and runs the
 * favourites and VLC playback controls that go with it. Init runs on each MovieInfoGetSuccesFully
 * event while the panel is enabled, so the controller must have set currentAvailableChannel and
 * currentMovieInfo before raising it. Init writes the text fields, star rating and poster images,
 * and rewires the buttons. SetVideo, SetNextVideo and SetPreviousVideo build a stream URL with
 * CreateLiveVideoURL and drive the shared vlcPlayer_Mov, keeping GameController.MovieIndex as the
 * position in available_channele_Movie. Images are cached under persistentDataPath by GetSprite,
 * keyed by a file name built from the URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MovieInformation : MonoBehaviour
{
    #region PrivateS
    /// <summary>
    /// Channel picked by PlayVideo or PlayPreviousVideo while stepping through the list; it is then
    /// also written back as the controller's current channel.
    /// </summary>
    AvailableChannel mChannel;
    [SerializeField] Text MovieName;
    [SerializeField] Text Description;
    [SerializeField] Text DirectedBy;
    [SerializeField] Text Duration;
    [SerializeField] Text Releasedate;
    [SerializeField] Text Genre;
    [SerializeField] Text StarCast;
    [SerializeField] Image movieImage,backdropImage;
    [SerializeField] Image[] MovieRating;
    [SerializeField] Sprite blankMovieImg;
    [SerializeField] Sprite fullstar,halfStar;
    [SerializeField] Sprite DefaultSprite;
    GameController gameController;
    #endregion

    #region SerializedVariables
    [SerializeField] Image movieImage_OnVlcPanel;
    [SerializeField] Text moviename_OnVlcPanel;
    [SerializeField] Button play_Btn;
    [SerializeField] Button AddToFavBtn, RemoveToFavBtn;
    [SerializeField] Slider MainBar;
    #endregion

    #region PublicVariables
    public static MovieInformation Instance;
    /// <summary>
    /// Set to true by GetSprite on the first successful download and never reset here.
    /// </summary>
    public bool blnImgDownloaded;
    #endregion

    #region UnityCallBacks

    private void Awake()
    {
        // Last enabled instance wins; other scripts reach the panel through this static.
        Instance = this;
    }

    private void OnEnable()
    {
        gameController = GameObject.FindObjectOfType<GameController>();
        // Subscribing here and unsubscribing in OnDisable means Init only runs while the panel is
        // active. OnDisable relies on the controller found here.
        gameController.MovieInfoGetSuccesFully += Init;
    }


    private void OnDisable()
    {
        gameController.MovieInfoGetSuccesFully -= Init;
    }
    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region PrivateMethods

    void Init()
    {
        // Favourite state starts as "not favourite" and flips if the current channel is found by
        // == in the first movie category, which serves as the user's favourites list.
        AddToFavBtn.gameObject.SetActive(true);
        RemoveToFavBtn.gameObject.SetActive(false);
        foreach (AvailableChannel item in gameController.CurrentUserChannels.categories_Movie[0].availableChannel)
        {
            if (item == gameController.currentAvailableChannel)
            {
                AddToFavBtn.gameObject.SetActive(false);
                RemoveToFavBtn.gameObject.SetActive(true);
            }
        }
        movieImage.gameObject.SetActive(false);
        movieImage_OnVlcPanel.gameObject.SetActive(false);

        MovieName.text = gameController.currentAvailableChannel.name;
        
        // An empty description hides the field entirely, while the other empty fields below show
        // "N/A" instead.
        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.description))
        {
            Description.text = string.Empty;
            Description.gameObject.SetActive(false);
        }
        else
        {
            Description.text = GameController.Instance.currentMovieInfo.info.description;
            Description.gameObject.SetActive(true);
        }
        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.director))
        {
            DirectedBy.text = "N/A";
        }
        else
        {
            DirectedBy.text = GameController.Instance.currentMovieInfo.info.director;
        }

        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.video.duration))
        {
            Duration.text = "N/A";
        }
        else
        {
            double durationSecs;
            // Numeric durations are read as seconds, so "5400" shows as 01:30:00. Any other text
            // is shown unchanged.
            if (double.TryParse(GameController.Instance.currentMovieInfo.info.video.duration, out durationSecs))
            {
                Duration.text = TimeSpan.FromSeconds(durationSecs).ToString(@"hh\:mm\:ss");
            }
            else
            {
                Duration.text = GameController.Instance.currentMovieInfo.info.video.duration;
            }
        }


        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.releasedate))
        {
            Releasedate.text = "N/A";
        }
        else
        {
            Releasedate.text = GameController.Instance.currentMovieInfo.info.releasedate;
        }

        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.genre))
        {
            Genre.text = "N/A";
        }
        else
        {
            Genre.text = GameController.Instance.currentMovieInfo.info.genre;
        }

        if (string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.actors))
        {
            StarCast.text = "N/A";
        }
        else
        {
            StarCast.text = GameController.Instance.currentMovieInfo.info.actors;
        }


        // A missing rating is passed as "0", which leaves every star hidden.
        if (!string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.rating))
        {
            RatingUI(GameController.Instance.currentMovieInfo.info.rating);
        }
        else
        {
            RatingUI("0");
        }

        // cover_big is preferred over movie_image. In both cases the blank sprite shows until the
        // download or cache load replaces it, and the poster is loaded for the detail panel and
        // the VLC panel separately.
        if (!string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.cover_big))
        {
            movieImage.sprite = blankMovieImg;
            movieImage_OnVlcPanel.sprite = blankMovieImg;
            movieImage.gameObject.SetActive(true);
            StartCoroutine(GetSprite(GameController.Instance.currentMovieInfo.info.cover_big, movieImage));
            movieImage_OnVlcPanel.gameObject.SetActive(true);
            StartCoroutine(GetSprite(GameController.Instance.currentMovieInfo.info.cover_big, movieImage_OnVlcPanel));
        }
        else if (!string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.movie_image))
        {
            movieImage.sprite = blankMovieImg;
            movieImage_OnVlcPanel.sprite = blankMovieImg;
            StartCoroutine(GetSprite(GameController.Instance.currentMovieInfo.info.movie_image, movieImage));
            StartCoroutine(GetSprite(GameController.Instance.currentMovieInfo.info.movie_image, movieImage_OnVlcPanel));
            movieImage.gameObject.SetActive(true);
            movieImage_OnVlcPanel.gameObject.SetActive(true);
        }
        else
        {
            movieImage.gameObject.SetActive(false);
            movieImage_OnVlcPanel.gameObject.SetActive(false);
        }
        // Only the first backdrop path is used. An empty list or empty first entry hides the
        // backdrop.
        if (GameController.Instance.currentMovieInfo.info.backdrop_path.Count > 0)
        {
            if (!string.IsNullOrEmpty(GameController.Instance.currentMovieInfo.info.backdrop_path[0]))
            {
                StartCoroutine(GetSprite(GameController.Instance.currentMovieInfo.info.backdrop_path[0], backdropImage));
                backdropImage.gameObject.SetActive(true);
            }
            else
            {
                backdropImage.gameObject.SetActive(false);
            }
        }
        else
        {
            backdropImage.gameObject.SetActive(false);
        }

        // Init runs on every info event, so old listeners are cleared first to keep clicks from
        // firing the handler more than once.
        play_Btn.onClick.RemoveAllListeners();
        play_Btn.onClick.AddListener(SetVideo);

        AddToFavBtn.onClick.RemoveAllListeners();
        AddToFavBtn.onClick.AddListener(AddToFav);

        RemoveToFavBtn.onClick.RemoveAllListeners();
        RemoveToFavBtn.onClick.AddListener(RemoveToFav);

        // Invoke is called by method name, so renaming DeativeLoader breaks it without a compile
        // error.
        Invoke("DeativeLoader", 1f);
    }

    /// <summary>
    /// Updates the in-memory favourites, then reloads the stored per-user dictionary, replaces this
    /// username's entry with the whole channel data and saves it back.
    /// </summary>
    void AddToFav()
    {
        gameController.CurrentUserChannels.categories_Movie[0].availableChannel.Add(GameController.Instance.currentAvailableChannel);
        Dictionary<string, ServerAPIDATA> myPlayerInfo = DataHandler.GetChannelInfo();
        myPlayerInfo[gameController.CurrentUserData.user_info.username] = gameController.CurrentUserChannels;
        DataHandler.SaveUsers_ChannelInfo(myPlayerInfo);
        AddToFavBtn.gameObject.SetActive(false);
        RemoveToFavBtn.gameObject.SetActive(true);
    }

    void RemoveToFav()
    {
        gameController.CurrentUserChannels.categories_Movie[0].availableChannel.Remove(GameController.Instance.currentAvailableChannel);
        Dictionary<string, ServerAPIDATA> myPlayerInfo = DataHandler.GetChannelInfo();
        myPlayerInfo[gameController.CurrentUserData.user_info.username] = gameController.CurrentUserChannels;
        DataHandler.SaveUsers_ChannelInfo(myPlayerInfo);
        AddToFavBtn.gameObject.SetActive(true);
        RemoveToFavBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// MovieIndex is taken from the position of the current channel in available_channele_Movie, so
    /// next and previous step from there. Playback starts half a second after the path is set.
    /// </summary>
    void SetVideo()
    {

        GameController.Instance.MovieIndex = GameController.Instance.CurrentUserChannels.available_channele_Movie.IndexOf(GameController.Instance.currentAvailableChannel);
        moviename_OnVlcPanel.text = gameController.currentAvailableChannel.name;
        GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
        GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = CreateLiveVideoURL(GameController.Instance.currentMovieInfo.movie_data.stream_id.ToString(), "movie", GameController.Instance.currentMovieInfo.movie_data.container_extension);
        Invoke("StartPlayback", 0.5f);
    }
    void StartPlayback()
    {
        GameController.Instance.vlcPlayer_Mov.Play();
    }
    /// <summary>
    /// The coroutine first waits for the end of the frame, so it reads MovieIndex after the
    /// increment on the following line. At 3, for example, it plays item 4.
    /// </summary>
    public void SetNextVideo()
    {
        StopAllCoroutines();
        GameController.Instance.vlcPlayer_Mov.StopVideo();
        StartCoroutine(PlayVideo());
        GameController.Instance.MovieIndex++;
    }

    /// <summary>
    /// Movie_Info is awaited so currentMovieInfo holds the new movie's container_extension before
    /// the URL is built. Past the end of the list, MovieIndex is set back to the position of the
    /// current channel, so the index does not run past the last item.
    /// </summary>
    IEnumerator PlayVideo()
    {
        yield return new WaitForEndOfFrame();

        if (GameController.Instance.CurrentUserChannels.available_channele_Movie.Count > GameController.Instance.MovieIndex)
        {
            mChannel = GameController.Instance.CurrentUserChannels.available_channele_Movie[GameController.Instance.MovieIndex];
            gameController.currentAvailableChannel = mChannel;
            moviename_OnVlcPanel.text = mChannel.name;

            yield return StartCoroutine(GameController.Instance.APIhandlerInstance.Movie_Info(mChannel.stream_id.ToString()));
            GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
            GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = CreateLiveVideoURL(mChannel.stream_id.ToString(), "movie", GameController.Instance.currentMovieInfo.movie_data.container_extension);
            GameController.Instance.vlcPlayer_Mov.Play();
        }
        else
        {
            GameController.Instance.MovieIndex = GameController.Instance.CurrentUserChannels.available_channele_Movie.IndexOf(GameController.Instance.currentAvailableChannel);
        }
    }

    /// <summary>
    /// As with SetNextVideo, the decrement below happens before the coroutine reads MovieIndex. At
    /// 0 the index stays 0.
    /// </summary>
    public void SetPreviousVideo()
    {
        StopAllCoroutines();
        GameController.Instance.vlcPlayer_Mov.StopVideo();
        StartCoroutine(PlayPreviousVideo());

        if (GameController.Instance.MovieIndex > 0)
        {
            GameController.Instance.MovieIndex--;
        }
        else
        {
            GameController.Instance.MovieIndex = 0;
        }
    }

    IEnumerator PlayPreviousVideo()
    {
        yield return new WaitForEndOfFrame();

        mChannel = GameController.Instance.CurrentUserChannels.available_channele_Movie[GameController.Instance.MovieIndex];

        gameController.currentAvailableChannel = mChannel;
        yield return StartCoroutine(GameController.Instance.APIhandlerInstance.Movie_Info(mChannel.stream_id.ToString()));

        moviename_OnVlcPanel.text = mChannel.name;
        GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
        GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = CreateLiveVideoURL(mChannel.stream_id.ToString(), "movie", GameController.Instance.currentMovieInfo.movie_data.container_extension);
        GameController.Instance.vlcPlayer_Mov.Play();
    }

    public string CreateLiveVideoURL(string streamID, string api, string extension)
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
    }

    void DeativeLoader()
    {
        Loader.Instance.Loaderdeactivation();
    }
    /// <summary>
    /// Tries the disk cache first. Otherwise it downloads, shows the texture, and saves it to the
    /// cache. A failed download leaves the image unchanged. The sprite pivot is the bottom-left
    /// corner (0,0).
    /// </summary>
    IEnumerator GetSprite(string url, Image img)
    {
        if (string.IsNullOrEmpty(url))
            yield break;

        if (GetImagesFromResources(ResolvePath(url)) == false)
        {
            WWW www = new WWW(url);
            yield return www;

            // A download counts only when there is no error and the response body is non-empty.
            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {
                blnImgDownloaded = true;
                Texture2D tex = www.texture;
                img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                yield return new WaitForSeconds(0);
                StartCoroutine(SaveImageInResources(www.texture, url));
            }
            www.Dispose();
        }
        else
        {
            string filePath = url.Replace("/", string.Empty);
            filePath = filePath.Replace(".", string.Empty);
            filePath = filePath.Replace(":", string.Empty);
            filePath = filePath + ".jpg";
            byte[] data = System.IO.File.ReadAllBytes(UnityEngine.Application.persistentDataPath + "/" + filePath);
            // LoadImage replaces the 50×50 placeholder size with the image's own size.
            Texture2D texture = new Texture2D(50, 50);
            texture.LoadImage(data);
            texture.Apply();

            img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            yield return new WaitForSeconds(0);
        }
    }
    /// <summary>
    /// Expects a full path already, so callers pass ResolvePath output, not a URL.
    /// </summary>
    bool GetImagesFromResources(string fileName)
    {
        if (File.Exists(fileName) == false)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The bytes are PNG-encoded whatever the file extension. An existing file is never
    /// overwritten, so the first cached copy is kept.
    /// </summary>
    IEnumerator SaveImageInResources(Texture2D tex, string fileName)
    {
        //Save Down load Image

        byte[] bytes = tex.EncodeToPNG();
        if (File.Exists(ResolvePath(fileName)) == false)
        {
            var destination = ResolvePath(fileName);
            var file = File.Open(destination, FileMode.OpenOrCreate);
            var binary = new BinaryWriter(file);
            binary.Write(bytes);
            binary.Close();
            file.Close();
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// Different URLs can map to the same name when they differ only in the removed characters.
    /// </summary>
    string ResolvePath(string fileName)
    {
        fileName = fileName.Replace("/", string.Empty);
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(":", string.Empty);
        return Application.persistentDataPath + "/" + fileName + ".jpg";
    }

    /// <summary>
    /// Takes the part before any "/" and halves its integer part into stars, with an odd value
    /// adding a half star. For "7.5/10", 7 gives three full stars, and index 3 becomes a half star.
    /// A decimal part of 1–5 makes the next star half, 6 and up makes it full, so "8.6/10" shows
    /// four full stars and then a full fifth.
    /// </summary>
    void RatingUI(string rating)
    {
        //Rating check start
        for (int i = 0; i < MovieRating.Length; i++)
        {
            MovieRating[i].gameObject.SetActive(false);
        }
        // A rating without "/" or "." still splits into one element, so index 0 always exists.
        string[] ratingIndividualCheck = rating.Split('/');
        string[] ratingfirstcheck = ratingIndividualCheck[0].Split('.');
        int tickCheck = 0;
        // If parsing fails, tickCheck stays 0 and no stars show from the integer part.
        int.TryParse(ratingfirstcheck[0], out tickCheck);
        bool blnHalfStar = tickCheck % 2 == 1;
        tickCheck /= 2;

        for (int i = 0; i < tickCheck; i++)
        {
            MovieRating[i].sprite = fullstar;
            MovieRating[i].gameObject.SetActive(true);
        }
        if (blnHalfStar)
        {
            MovieRating[tickCheck].sprite = halfStar;
            MovieRating[tickCheck].gameObject.SetActive(true);
        }
        if (ratingfirstcheck.Length > 1)
        {
            int HalftickCheck = 0;
            int.TryParse(ratingfirstcheck[1], out HalftickCheck);
            if (HalftickCheck != 0)
            {
                MovieRating[tickCheck].gameObject.SetActive(true);
                if (HalftickCheck <= 5)
                {
                    MovieRating[tickCheck].sprite = halfStar;
                }
                else
                {
                    MovieRating[tickCheck].sprite = fullstar;
                }
            }
        }

        //Rating check end
    }


    #endregion
}
