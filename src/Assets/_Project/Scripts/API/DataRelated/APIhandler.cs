/*
 * Logs a user in, downloads the live, movie and series lists with their categories, and fetches
 * movie details and series episodes. It writes the parsed results into GameController.Instance and
 * the DataHandler store. Each request is a WWW coroutine: credentials are URL-escaped and added as
 * username and password query parameters to a base URL plus a path set in the Inspector. Responses
 * go to the Processjson_* methods, which parse with JsonUtility or LitJson and then fill
 * Categories objects. The Init overloads of Categories group channels, series or episodes by
 * category_id or season. Stream lists must be stored before category lists are grouped, and saving
 * and turning the loader off happen only after the series categories are processed.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region UserDeserialiseData

/// <summary>
/// Holds the user_info block of the login response as read by JsonUtility; auth and status decide
/// whether Processjson_login accepts the login, and nickName is always overwritten on a successful
/// login.
/// </summary>
[Serializable]
public class UserInfo
{
    public string nickName;
    public string username;
    public string password;
    public string message;
    public int auth;
    public string status;
    public string exp_date;
    public string is_trial;
    public string active_cons;
    public string created_at;
    public string max_connections;
    public List<string> allowed_output_formats;
}
/// <summary>
/// Holds the server_info block; server_protocol chooses between http and https in the URL builders,
/// and url plus port form the host part of every address they return.
/// </summary>
[Serializable]
public class ServerInfo
{
    public string url;
    public string port;
    public string https_port;
    public string server_protocol;
    public string rtmp_port;
    public string timezone;
    public int timestamp_now;
    public string time_now;
    public bool process;
}
/// <summary>
/// Per-user sort choices; each is set to "Default" when Processjson_login stores a username for the
/// first time.
/// </summary>
[Serializable]
public class SortData
{
    public string SortChannelCategory;
    public string SortChannels;
    public string SortMovies;
    public string SortSeries;
    public string SortEpisode;
}

/// <summary>
/// Top-level shape of the login response, also used as the per-user record saved through
/// DataHandler.SaveUsersdata under the username.
/// </summary>
[Serializable]
public class USERDATA
{
    public UserInfo user_info;
    public ServerInfo server_info;
    public SortData SortData;
}
/// <summary>
/// Per-user channel data that ChannelAPI and the series-episode request fill on
/// GameController.Instance.CurrentUserChannels, saved under the username after the series
/// categories are grouped. HideInInspector only hides these lists in the Inspector; they are still
/// serialised.
/// </summary>
[Serializable]
public class ServerAPIDATA
{
   
    [HideInInspector]
    public List<Categories> categories_LiveStream;
    [HideInInspector]
    public List<Categories> categories_Movie;
    [HideInInspector]
    public List<Categories> categories_SeriesStream;
    [HideInInspector]
    public List<AvailableChannel> available_channels_LiveStream;
    [HideInInspector]
    public List<AvailableChannel> available_channele_Movie;
    [HideInInspector]
    public List<AvailableChannel_Stream> available_channels_SeriesStream;
    [HideInInspector]
    public List<Categories> categories_Seasons;
    [HideInInspector]
    public List<Episode> available_episodes;
}
/// <summary>
/// One live or movie entry as mapped by LitJson's JsonMapper; Categories.Init compares category_id
/// as a string, and an entry with a null category_id lands in the UNCATEGORIES group.
/// </summary>
[Serializable]
public class AvailableChannel
{
    public int num;
    public string name;
    public string stream_type;
    public int stream_id;
    public string stream_icon;
    public string epg_channel_id;
    public string added;
    public string category_id;
    public string custom_sid;
    public int tv_archive;
    public string direct_source;
    public bool isFav;
}
/// <summary>
/// One series entry, filled field by field in Processjson_ServerAPI rather than by JsonMapper;
/// stream_type is always null there and backdrop_path holds at most one URL.
/// </summary>
[Serializable]
public class AvailableChannel_Stream
{
    public int num;
    public string name;
    public string stream_type;
    public int series_id;
    public string cover;
    public string plot;
    public string cast;
    public string director;
    public string genre;       
    public string releaseDate;
    public string last_modified;
    public string rating;
    public List<string> backdrop_path;
    public string youtube_trailer;
    public string episode_run_time;
    public string category_id;
}
/// <summary>
/// Category record with only the three server fields.
/// </summary>
[Serializable]
public class Movie
{
    public string category_id;
    public string category_name;
    public int parent_id;
}
/// <summary>
/// Category record with only the three server fields, same shape as Movie.
/// </summary>
[Serializable]
public class Live
{
    public string category_id;
    public string category_name;
    public int parent_id;
}
/// <summary>
/// One group of channels, series or episodes. It serves both for server categories, using
/// category_id, category_name and parent_id, and for seasons built from an episode list, where
/// category_id is the season number as text. Each Init call replaces only the list that matches its
/// argument type.
/// </summary>
[Serializable]
public class Categories
{
    public string category_id;
    public string category_name;
    public int parent_id;
    public int id;
    public string name;
    public int season_number;
    /// <summary>
    /// Initialised here so every list is non-null before any Init call.
    /// </summary>
    public List<AvailableChannel> availableChannel = new List<AvailableChannel>();
    public List<AvailableChannel_Stream> availableChannel_Stream = new List<AvailableChannel_Stream>();
    public List<Episode> availableEpisode = new List<Episode>();
    /// <summary>
    /// Parameterless constructor, which JsonMapper uses when it builds List&lt;Categories&gt; from
    /// a category response.
    /// </summary>
    public Categories()
    {

    }
    /// <summary>
    /// Builds the added FAVOURITES and UNCATEGORIES entries and the season entries; parent_id
    /// defaults to 0.
    /// </summary>
    public Categories(string category_id, string category_name, int parent_id = 0)
    {
        this.category_id = category_id;
        this.category_name = category_name;
        this.parent_id = parent_id;
    }
    public void Init(List<AvailableChannel> channels)
    {
        ChannelbyCatergrioes(channels);
    }
    public void Init(List<AvailableChannel_Stream> channels)
    {
        ChannelbyCatergrioes(channels);
    }
    public void Init(List<Episode> channels)
    {
        ChannelbyCatergrioes(channels);
    }
    /// <summary>
    /// FindAll returns a new list, so each Init call replaces any earlier result instead of adding
    /// to it. Because string equality is used, a category whose category_id is null collects
    /// exactly the channels whose category_id is null.
    /// </summary>
    void ChannelbyCatergrioes(List<AvailableChannel> channels)
    {
        availableChannel = channels.FindAll(x => x.category_id == category_id);
    }
    void ChannelbyCatergrioes(List<AvailableChannel_Stream> channels)
    {
        availableChannel_Stream = channels.FindAll(x => x.category_id == category_id);
    }
    void ChannelbyCatergrioes(List<Episode> channels)
    {
        // Episodes are matched through their numeric season turned into text, so season 2 matches
        // category_id "2" but would not match "02".
        availableEpisode = channels.FindAll(x => x.season.ToString() == category_id);
    }
}

#endregion

/// <summary>
/// MonoBehaviour that holds the URL pieces set in the Inspector and the last login response. All
/// network work runs as coroutines started on this component, so it must be active for a request to
/// run.
/// </summary>
public class APIhandler : MonoBehaviour
{
    #region "URLs define"
    [Header("URL")]
    [SerializeField, TextArea]
    private string BaseURL;
    [SerializeField]
    private string NETWORKURL;
    /// <summary>
    /// Path placed after the base URL and "/". "username=" is appended straight after it, so it
    /// must already end where the query parameters begin. Movie_Info and GetSeries_Channel reuse
    /// it.
    /// </summary>
    [SerializeField]
    public string loginApi;
    /// <summary>
    /// Path used for every category and stream URL in ChannelAPI; the per-type fields below are
    /// appended right after the password value, so each must carry its own "&amp;" separator.
    /// </summary>
    [SerializeField]
    private string channelApi;
    [SerializeField]
    private string live_categories;
    [SerializeField]
    private string movie_categories;
    [SerializeField]
    private string series_categories;
    [SerializeField]
    private string live_StreamAPI;
    [SerializeField]
    private string movie_StreamAPI;
    [SerializeField]
    private string series_StreamAPI;
    [SerializeField]
    private string Movie_InfoAPI;
    /// <summary>
    /// Appended after the password and followed directly by the series id, so it has to end with
    /// that parameter's name and "=".
    /// </summary>
    [SerializeField]
    private string Series_EpisodeAPI;
    [SerializeField]
    private string EPG_Api;
    #endregion

    /// <summary>
    /// Response from the most recent Login; CreateClientUrl reads its server_info, while the movie,
    /// series and video URLs read GameController.Instance.CurrentUserData instead.
    /// </summary>
    public USERDATA logininfo;



    void Start()
    {
    }

    /// <summary>
    /// Starts a login attempt; link is the server base, and nickName is stored only if the login
    /// succeeds.
    /// </summary>
    public void Login_Method(string userName, string userpassword, string link, string nickName)
    {
        StartCoroutine(Login(userName, userpassword, link, nickName));
    }
    IEnumerator Login(string userName,string userPassword, string link, string nickName)
    {
        BaseURL = link;
        var url = link+"/" +loginApi + "username="+ Uri.EscapeDataString(userName)+ "&password="+ Uri.EscapeDataString(userPassword);
        using (var www = new WWW(url))
        {
            yield return www;
            // A transport error is shown and logged, and nothing is parsed; the body is handed on
            // only when WWW reports no error.
            if (string.IsNullOrEmpty(www.error))
            {
                Processjson_login(www.text,nickName);
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
    }
    private void Processjson_login(string jsonString, string nickName)
    {
        // The order of the checks below matters. auth 0 is reported before status is read.
        // "Expired" gets its own message, and any other status that is not "Active" shows the
        // server's message text.
        logininfo = JsonUtility.FromJson<USERDATA>(jsonString);

        if (logininfo.user_info.auth == 0)
        {
            ErrorManager.Instance.showError("Invalid Username or Password ! please try again");
        }
        else if (logininfo.user_info.status == "Expired")
        {
            ErrorManager.Instance.showError("Your account status has expired!");
        }
        else if (logininfo.user_info.status != "Active")
        {
            ErrorManager.Instance.showError(logininfo.user_info.message);
        }
        else
        {
            // A null or empty nickName falls back to the literal "Any Name".
            if (!string.IsNullOrEmpty(nickName))
            {
                logininfo.user_info.nickName = nickName;
            }
            else
            {
                logininfo.user_info.nickName = "Any Name";
            }
            // Users are keyed by username. A new username stores this USERDATA object; because the
            // dictionary holds the same object, the Default sort values set just after the Add
            // still reach the stored record. A known username keeps its stored record unchanged,
            // but the dictionary is saved either way.
            var users = DataHandler.GetUsersdata();
            if (!users.ContainsKey(logininfo.user_info.username))
            {
                users.Add(logininfo.user_info.username, logininfo);
                logininfo.SortData.SortChannelCategory = "Default";
                logininfo.SortData.SortChannels = "Default";
                logininfo.SortData.SortMovies = "Default";
                logininfo.SortData.SortSeries = "Default";
                logininfo.SortData.SortEpisode= "Default";
            }
            DataHandler.SaveUsersdata(users);
            // Two flows. Outside the client app, a login only registers the user and sets
            // PlayerLoginOnce to 1. In the client app, the checkbox decides that flag and the
            // channel download starts at once, using the URL built from this response's
            // server_info.
            if (!GameController.Instance.blnClientApp)
            {
                ErrorManager.Instance.showError("User Added Successfully");
                PlayerPrefs.SetInt("PlayerLoginOnce", 1);
            }
            else
            {
                if (GameController.Instance.UIControllerInstance.toggleCheckbox.GetComponent<Toggle>().isOn == true)
                {
                    PlayerPrefs.SetInt("PlayerLoginOnce", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("PlayerLoginOnce", 0);
                }
                GameController.Instance.GetChannels(logininfo.user_info.username, CreateClientUrl(), false);
            }
            // Runs in both flows after the user record is saved.
            GameController.Instance.Call_LoginSuccessful();
        }
    }

    /// <summary>
    /// Starts the full channel download; pass raw credentials, since ChannelAPI escapes them
    /// itself.
    /// </summary>
    public void GetUserChannels(string userName, string userPassword, string baseUrl)
    {
        StartCoroutine(ChannelAPI(userName, userPassword,baseUrl));
    }

    IEnumerator ChannelAPI(string userName, string userPassword, string baseUrl)
    {
            BaseURL = baseUrl;
            // Escaped once here and reused in every URL below.
            userName = Uri.EscapeDataString(userName);
            userPassword = Uri.EscapeDataString(userPassword);
            var url_live_categories = BaseURL+"/" + channelApi + "username=" + userName + "&password=" + userPassword + live_categories;
            var url_movie_categories = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + movie_categories;
            var url_series_categories = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + series_categories;
            var url_live_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + live_StreamAPI;
            var url_movie_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + movie_StreamAPI;
            var url_series_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + series_StreamAPI;
            var url_EPG = BaseURL + "/" + EPG_Api + "username=" + userName + "&password=" + userPassword;

            // Stream lists must be fetched before category lists. Each stream-type
            // Processjson_ServerAPI call stores its list before its first yield, so the list is
            // complete when StartCoroutine returns, and the later category passes group against
            // filled lists. Each request waits for the one before it, so the six downloads run one
            // after another.
            using (var www = new WWW(url_live_Stream))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Live_Stream"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }
            }

            using (var www = new WWW(url_movie_Stream))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Movie_Stream"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }
            }
            using (var www = new WWW(url_series_Stream))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Series_Stream"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }
            }

            // A failed request is reported, but the sequence still moves on to the next one. Only
            // a failed series-categories request turns the loader off here; otherwise that happens
            // at the end of Series_Cat processing.
            using (var www = new WWW(url_live_categories))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Live_Cat"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }
            }
            using (var www = new WWW(url_movie_categories))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Movie_Cat"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }
            }
            using (var www = new WWW(url_series_categories))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    StartCoroutine(Processjson_ServerAPI(www.text, "Series_Cat"));
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                    Loader.Instance.Loaderdeactivation();
                }
            }
    }
    /// <summary>
    /// Dispatches on type. Live_Stream and Movie_Stream replace their lists with JsonMapper output,
    /// and Series_Stream rebuilds its list by hand. Each *_Cat type parses its categories, adds
    /// FAVOURITES at index 0 and an UNCATEGORIES entry with a null id at the end, then groups the
    /// matching stream list into each entry, yielding one frame per entry. Only Series_Cat goes on
    /// to the save step; every other branch ends with yield break.
    /// </summary>
    IEnumerator Processjson_ServerAPI(string jsonString, string type)
    {
        if (type == "Live_Stream")
        {
            GameController.Instance.CurrentUserChannels.available_channels_LiveStream = JsonMapper.ToObject<List<AvailableChannel>>(jsonString);
            yield break;
        }
        else if (type == "Movie_Stream")
        {
            GameController.Instance.CurrentUserChannels.available_channele_Movie = JsonMapper.ToObject<List<AvailableChannel>>(jsonString);
            yield break;
        }
        else if (type == "Series_Stream")
        {
            // Both lists are emptied before the rebuild, so a second download does not append to
            // the first.
            GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Clear();
            GameController.Instance.Default_availableSeries.Clear();
            // LitJson's untyped parse lets each field be checked for null before it is converted.
            var parsedJSON = JsonMapper.ToObject(jsonString);
            for (int i = 0; i < parsedJSON.Count; i++)
            {
                AvailableChannel_Stream availableChannel_Stream = new AvailableChannel_Stream();
                // Every field except num is checked for null first; a null value leaves the string
                // fields null and series_id 0.
                availableChannel_Stream.num = (int)(parsedJSON[i]["num"]);
                if (parsedJSON[i]["name"] != null)
                    availableChannel_Stream.name = parsedJSON[i]["name"].ToString();
                else
                    availableChannel_Stream.name = null;
                availableChannel_Stream.stream_type = null;
                if (parsedJSON[i]["series_id"] != null)
                    availableChannel_Stream.series_id = (int)(parsedJSON[i]["series_id"]);
                else
                    availableChannel_Stream.series_id = 0;
                if (parsedJSON[i]["cover"] != null)
                    availableChannel_Stream.cover = parsedJSON[i]["cover"].ToString();
                else
                    availableChannel_Stream.cover = null;
                if (parsedJSON[i]["plot"] != null)
                    availableChannel_Stream.plot = parsedJSON[i]["plot"].ToString();
                else
                   availableChannel_Stream.plot = null;
                if (parsedJSON[i]["cast"] != null)
                    availableChannel_Stream.cast = parsedJSON[i]["cast"].ToString();
                else
                    availableChannel_Stream.cast = null;
                if (parsedJSON[i]["director"] != null)
                    availableChannel_Stream.director = parsedJSON[i]["director"].ToString();
                else
                    availableChannel_Stream.director = null;
                if (parsedJSON[i]["genre"] != null)
                    availableChannel_Stream.genre = parsedJSON[i]["genre"].ToString();
                else
                    availableChannel_Stream.genre = null;
                if (parsedJSON[i]["releaseDate"] != null)
                    availableChannel_Stream.releaseDate = parsedJSON[i]["releaseDate"].ToString();
                else
                    availableChannel_Stream.releaseDate = null;
                if (parsedJSON[i]["last_modified"] != null)
                    availableChannel_Stream.last_modified = parsedJSON[i]["last_modified"].ToString();
                else
                    availableChannel_Stream.last_modified = null;
                if (parsedJSON[i]["rating"] != null)
                    availableChannel_Stream.rating = parsedJSON[i]["rating"].ToString();
                else
                    availableChannel_Stream.rating = null;
                // backdrop_path always gets a list, and only the first array element is kept, so
                // ["a","b"] becomes ["a"]; a non-array or empty value leaves the list empty.
                availableChannel_Stream.backdrop_path = new List<string>();
                if (parsedJSON[i]["backdrop_path"] != null)
                {
                    if (parsedJSON[i]["backdrop_path"].IsArray)
                    {
                        if (parsedJSON[i]["backdrop_path"].Count > 0)
                        {
                            availableChannel_Stream.backdrop_path.Add(parsedJSON[i]["backdrop_path"][0].ToString());
                        }
                    }
                }
                if (parsedJSON[i]["youtube_trailer"] != null)
                    availableChannel_Stream.youtube_trailer = parsedJSON[i]["youtube_trailer"].ToString();
                else
                    availableChannel_Stream.youtube_trailer = null;
                if (parsedJSON[i]["episode_run_time"] != null)
                    availableChannel_Stream.episode_run_time = parsedJSON[i]["episode_run_time"].ToString();
                else
                    availableChannel_Stream.episode_run_time = null;
                if (parsedJSON[i]["category_id"] != null)
                    availableChannel_Stream.category_id = parsedJSON[i]["category_id"].ToString();
                else
                    availableChannel_Stream.category_id = null;

                GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Add(availableChannel_Stream);
            }
            // Default_availableSeries is set from the rebuilt list once every entry has been
            // added.
            GameController.Instance.Default_availableSeries = GameController.Instance.CurrentUserChannels.available_channels_SeriesStream;
            yield break;
        }
        else if (type == "Live_Cat")
        {
            GameController.Instance.CurrentUserChannels.categories_LiveStream= JsonMapper.ToObject<List<Categories>>(jsonString);
            // With N server categories the list ends with N+2 entries: FAVOURITES at 0, server
            // categories at 1..N, and UNCATEGORIES at N+1. Init gives FAVOURITES the channels
            // whose category_id is "FAV" and gives UNCATEGORIES those whose category_id is null.
            GameController.Instance.CurrentUserChannels.categories_LiveStream.Insert(0, new Categories("FAV", "FAVOURITES"));
            GameController.Instance.CurrentUserChannels.categories_LiveStream.Add(new Categories(null, "UNCATEGORIES"));
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
            {
                if (i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_LiveStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_LiveStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream);
                }
                // Yields one frame per category, so grouping a long list is spread across frames.
                yield return true;
            }
            // The live branch also records the grouped list as Default_categories_LiveStream; the
            // movie and series branches set no such default.
            GameController.Instance.Default_categories_LiveStream = GameController.Instance.CurrentUserChannels.categories_LiveStream;
            yield break;
        }
        else if (type == "Movie_Cat")
        {
            GameController.Instance.CurrentUserChannels.categories_Movie= JsonMapper.ToObject<List<Categories>>(jsonString);
            GameController.Instance.CurrentUserChannels.categories_Movie.Insert(0, new Categories("FAV", "FAVOURITES"));
            GameController.Instance.CurrentUserChannels.categories_Movie.Add(new Categories(null, "UNCATEGORIES"));
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                if (i < GameController.Instance.CurrentUserChannels.categories_Movie.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);

                }
                GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);
                yield return true;
            }
            yield break;
        }
        else if (type == "Series_Cat")
        {
            GameController.Instance.CurrentUserChannels.categories_SeriesStream= JsonMapper.ToObject<List<Categories>>(jsonString);
            GameController.Instance.CurrentUserChannels.categories_SeriesStream.Insert(0, new Categories("FAV", "FAVOURITES"));
            GameController.Instance.CurrentUserChannels.categories_SeriesStream.Add(new Categories(null, "UNCATEGORIES"));
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                if (i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                }
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                yield return true;
            }
        }

        // Reached only from Series_Cat, the last request ChannelAPI makes. After a five-second
        // wait, the whole CurrentUserChannels is stored under the current user's username,
        // replacing any older entry. The loader is turned off one second later.
        yield return new WaitForSeconds(5);

        var channelData = DataHandler.GetChannelInfo();
        if (channelData.ContainsKey(GameController.Instance.CurrentUserData.user_info.username))
        {
            channelData[GameController.Instance.CurrentUserData.user_info.username] = GameController.Instance.CurrentUserChannels;
        }
        else
        {
            channelData.Add(GameController.Instance.CurrentUserData.user_info.username, GameController.Instance.CurrentUserChannels);
        }
        DataHandler.SaveUsers_ChannelInfo(channelData);
        yield return new WaitForSeconds(1);
        Loader.Instance.Loaderdeactivation();
        ErrorManager.Instance.showError("Live, Movies and Series loaded successfully");
    }

    /// <summary>
    /// Public coroutine that the caller starts itself; it builds the request from CurrentUserData
    /// with the fixed action get_vod_info and vod_id set to streamId.
    /// </summary>
    public IEnumerator Movie_Info(string streamId)
    {
        string link= CreateURL();
        var url = link + "/" + loginApi + "username=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "&password=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) +"&action=get_vod_info&vod_id="+ streamId  ;
        using (var www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Processjson_MovieInfo(www.text);
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
    }

    /// <summary>
    /// Turns the loader on, parses with JsonUtility into Movie_INFO, then hands control to
    /// Call_MovieInfoGetSuccesFully.
    /// </summary>
    private void Processjson_MovieInfo(string jsonString)
    {
        Loader.Instance.LoaderActivation();
        GameController.Instance.currentMovieInfo= JsonUtility.FromJson<Movie_INFO>(jsonString);
        GameController.Instance.Call_MovieInfoGetSuccesFully();
    }

    /// <summary>
    /// Shows the loader and starts the episode download; isEpisode is passed unchanged to
    /// CallSeasonList.
    /// </summary>
    public void CallGetSeries_Channel(string seriesID,bool isEpisode)
    {
        Loader.Instance.LoaderActivation();

        StartCoroutine(GetSeries_Channel(seriesID,isEpisode));
    }
    public IEnumerator GetSeries_Channel(string seriesID, bool isEpisode)
    {
        string link = CreateURL();
        var url = link + "/" + loginApi + "username=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "&password=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + Series_EpisodeAPI + seriesID;
        using (var www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Processjson_SeriesEpisode(www.text);
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
        // CallSeasonList runs whether the request succeeded or failed; after a failure the season
        // and episode lists still hold their earlier contents. The ten-second wait only delays the
        // end of the coroutine.
        GameController.Instance.CallSeasonList(isEpisode);
        yield return new WaitForSeconds(10);
    }
    /// <summary>
    /// Expects "episodes" to hold one array per season, each an array of episode objects. Every
    /// episode goes into available_episodes in response order. Each season array adds one
    /// Categories entry whose id is the season of its last episode; for example, a group whose
    /// episodes have season 2 yields id "2" named "SEASON 2".
    /// </summary>
    private void Processjson_SeriesEpisode(string jsonString)
    {

        // Both lists are cleared first, so only the requested series' data remains.
        GameController.Instance.CurrentUserChannels.available_episodes.Clear();
        GameController.Instance.CurrentUserChannels.categories_Seasons.Clear();
        var parsedJSON = JsonMapper.ToObject(jsonString);
        for (int i = 0; i < parsedJSON["episodes"].Count; i++)
        {
            // Sized by the number of season groups; only slot i is written, once per episode, so
            // after the inner loop it holds the group's last episode.
            Episode[] episodes = new Episode[parsedJSON["episodes"].Count];
            for (int j = 0; j < parsedJSON["episodes"][i].Count; j++)
            {
                Episode ep1 = new Episode();
                if (parsedJSON["episodes"][i][j]["id"] != null)
                    ep1.id = (parsedJSON["episodes"][i][j]["id"]).ToString();
                else
                    ep1.id = null;
                if (parsedJSON["episodes"][i][j]["episode_num"] != null)
                    ep1.episode_num = (int)(parsedJSON["episodes"][i][j]["episode_num"]);
                else
                    ep1.episode_num = 0;
                if (parsedJSON["episodes"][i][j]["title"] != null)
                    ep1.title = (parsedJSON["episodes"][i][j]["title"]).ToString();
                else
                    ep1.title = null;
                if (parsedJSON["episodes"][i][j]["container_extension"] != null)
                    ep1.container_extension = (parsedJSON["episodes"][i][j]["container_extension"]).ToString();
                else
                    ep1.container_extension = null;
                if (parsedJSON["episodes"][i][j]["custom_sid"] != null)
                    ep1.custom_sid = parsedJSON["episodes"][i][j]["custom_sid"].ToString();
                else
                    ep1.custom_sid = null;
                // added is read as text and then parsed, so both a number and a numeric string
                // work; other text makes int.Parse throw FormatException.
                if (parsedJSON["episodes"][i][j]["added"] != null)
                    ep1.added = int.Parse(parsedJSON["episodes"][i][j]["added"].ToString());
                else
                    ep1.added = 0;
                if (parsedJSON["episodes"][i][j]["season"] != null)
                    ep1.season = (int)(parsedJSON["episodes"][i][j]["season"]);
                else
                    ep1.season = 0;
                if (parsedJSON["episodes"][i][j]["direct_source"] != null)
                    ep1.direct_source = parsedJSON["episodes"][i][j]["direct_source"].ToString();
                else
                    ep1.direct_source = null;
                episodes[i] = ep1;
                GameController.Instance.CurrentUserChannels.available_episodes.Add(ep1);
            }
            GameController.Instance.CurrentUserChannels.categories_Seasons.Add(new Categories(episodes[i].season.ToString(), "SEASON " + episodes[i].season.ToString()));

        }
        // The first episode becomes the current one, with EpisodeIndex 0 and its title shown
        // through the SeriesInformation component on this GameObject; with no episodes these are
        // left as they were.
        if (GameController.Instance.CurrentUserChannels.available_episodes.Count > 0)
        {
            GameController.Instance.currentEpisodes = GameController.Instance.CurrentUserChannels.available_episodes[0];
            this.GetComponent<SeriesInformation>().Seriesname_OnVlcPanel.text = GameController.Instance.currentEpisodes.title;
            GameController.Instance.EpisodeIndex = 0;
        }
        // Each season entry keeps only the episodes whose season matches its id.
        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
        {
            if (i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count - 1)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].Init(GameController.Instance.CurrentUserChannels.available_episodes);
            }
            else
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].Init(GameController.Instance.CurrentUserChannels.available_episodes);
            }
            GameController.Instance.CurrentUserChannels.categories_Seasons[i].Init(GameController.Instance.CurrentUserChannels.available_episodes);
        }
    }






    private string CreateLiveVideoURL(string streamID, string api, string extension)
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "."+extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port +"/" + api + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "."+ extension;

            }
    }
    /// <summary>
    /// create URL for Show channel after succesfull login
    /// </summary>
    string CreateClientUrl()
    {
        // Reads the response just parsed in Processjson_login rather than CurrentUserData, using
        // the same http/https rule as the other builders.
        if (logininfo.server_info.server_protocol == "http")
        {
            return "http://" + logininfo.server_info.url + ":" + logininfo.server_info.port;

        }
        else
        {
            return "https://" + logininfo.server_info.url + ":" + logininfo.server_info.port;

        }
    }
    /// <summary>
    /// Returns scheme, host and port with no trailing slash; Movie_Info and GetSeries_Channel add
    /// "/" themselves.
    /// </summary>
    private string CreateURL()
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port;

        }
    }

    void FindNonCategoryChannel(List<AvailableChannel> channels)
    {
        List<AvailableChannel> tempChannels = channels;
        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
        {
            for (int j = 0; j < tempChannels.Count; j++)
            {
                tempChannels.RemoveAt(j);
            }
        }
        GameController.Instance.CurrentUserChannels.categories_LiveStream.Add(new Categories(null, "UNCATEGORIES"));
        GameController.Instance.CurrentUserChannels.categories_LiveStream[GameController.Instance.CurrentUserChannels.categories_LiveStream.Count - 1].Init(tempChannels);
    }



}
