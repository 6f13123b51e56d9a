/*
 * Drives one poster tile in a grid that can stand for a movie, a series stream or an episode,
 * depending on which Init overload was called. Pointer events scale the tile for hover feedback. A
 * click sends the bound item to the GameController: movies and series request their info, while an
 * episode starts VLC playback directly with a URL built here. It also keeps its own image cache in
 * persistentDataPath, using ".png" names, so it does not share files with MovieInformation's
 * ".jpg" entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoviePoster : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    #region SerializedVariables
    AvailableChannel channel;
    AvailableChannel_Stream Streamchannel;
    Episode episode;
    [SerializeField] Text movieName;
    [SerializeField] Image movieImage;
    #endregion

    #region PrivateVariables
    /// <summary>
    /// Declared but not read or written in this class.
    /// </summary>
    bool OneTime;


    #endregion

    #region UnityCallBacks
    void Start()
    {
    }

    /// <summary>
    /// Each overload sets only its own field. The click handler checks movie, then series, then
    /// episode, and the first non-null field decides the action.
    /// </summary>
    public void Init(AvailableChannel channel)
    {
        this.channel = channel;
        movieName.text = this.channel.name;
    }

    public void Init(AvailableChannel_Stream channel)
    {
        this.Streamchannel = channel;
        movieName.text = this.Streamchannel.name;
    }
    public void Init(Episode channel)
    {
        this.episode = channel;
        movieName.text = this.episode.title;
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Only the movie link is cleared and the image hidden. The series and episode fields keep
    /// their values until the next matching Init.
    /// </summary>
    private void OnDisable()
    {
        movieImage.gameObject.SetActive(false);
        channel = null;
    }

    #endregion

    #region PrivateMethods
    /// <summary>
    /// A null sprite leaves the current image and its visibility unchanged.
    /// </summary>
    public void SetMoviePoster(Sprite sp)
    {
        if (sp != null)
        {
            movieImage.sprite = sp;
            movieImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Waits half a second before touching the cache or network. After a successful download the
    /// texture is shown and saved.
    /// </summary>
    IEnumerator GetSprite_MoviePoster(string url)
    {
        yield return new WaitForSeconds(0.5f);
        {
            if (GetImagesFromResources(url) == false)
            {
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    movieImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                    movieImage.gameObject.SetActive(true);
                    StartCoroutine(SaveImageInResources(www.texture, url));
                }
                www.Dispose();
                yield return new WaitForSeconds(0);
            }
            else
            {
                string filePath = url.Replace("/", string.Empty);
                filePath = filePath.Replace(".", string.Empty);
                filePath = filePath.Replace(":", string.Empty);
                filePath = filePath + ".png";
                byte[] data = File.ReadAllBytes(UnityEngine.Application.persistentDataPath + "/" + filePath);
                Texture2D texture = new Texture2D(50, 50);
                texture.LoadImage(data);
                texture.Apply();
                movieImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                movieImage.gameObject.SetActive(true);
                yield return new WaitForSeconds(0);
            }
        }
    }
    /// <summary>
    /// Unlike MovieInformation's version, this one takes the raw URL and resolves it itself.
    /// </summary>
    bool GetImagesFromResources(string fileName)
    {
        if (File.Exists(ResolvePath(fileName)) == false)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Writes only when no cached file exists, so the first saved copy is kept.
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

    string ResolvePath(string fileName)
    {
        // channel?.name logs an empty name instead of throwing for series and episode tiles.
        Debug.Log(fileName + "  " + channel?.name);
        fileName = fileName.Replace("/", string.Empty);
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(":", string.Empty);
        return Application.persistentDataPath + "/" + fileName + ".png";
    }
    #endregion

    #region EventTrigger
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover enlarges the tile by 10%. Exit, press and release all restore scale 1.
        transform.localScale = Vector3.one * 1.1f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (channel != null)
        {
            // MovieIndex is set from the list position so MovieInformation's next and previous
            // step from this movie. Returns -1 if the channel is not in available_channele_Movie.
            GameController.Instance.MovieIndex = GameController.Instance.CurrentUserChannels.available_channele_Movie.IndexOf(channel);
            GameController.Instance.currentAvailableChannel = channel;
            GameController.Instance.CallMovieInfo(channel.stream_id.ToString());
        }
        else if (Streamchannel != null)
        {
            GameController.Instance.currentAvailableChannel_Stream = Streamchannel;
            GameController.Instance.CallSeriesInfo();
        }
        else if (episode != null)
        {
            // Episodes skip the info request and play at once on the movie VLC player, using the
            // "series" path with the episode id as stream id.
            GameController.Instance.EpisodeIndex = GameController.Instance.CurrentUserChannels.available_episodes.IndexOf(episode);
            GameController.Instance.currentEpisodes = episode;
            SeriesInformation.Instance.Seriesname_OnVlcPanel.text = episode.title;
            GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
            GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = CreateLiveVideoURL(GameController.Instance.currentEpisodes.id, "series", GameController.Instance.currentEpisodes.container_extension);
            // Invoke is called by name, so StartPlayback must keep this exact name. The one-second
            // delay runs after the player object is activated and its path set.
            Invoke("StartPlayback", 1f);
        }
    }
    void StartPlayback()
    {
        GameController.Instance.vlcPlayer_Mov.Play();
    }
    string CreateLiveVideoURL(string streamID, string api, string extension)
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
    }
    #endregion
}
