/*
 * Central singleton that drives login, saved-user handling, channel loading, the two video players
 * and list navigation. Awake forces the client-build flag and publishes Instance; Start then opens
 * the client login panel or the saved-user flow. Credentials are sent to APIhandler. GetChannels
 * loads the chosen user from DataHandler, then uses the cached channel file if it has data for
 * that user, or else clears the cache and asks APIhandler to fetch. The current user, category,
 * channel and episode selections, and the unfiltered Default_ lists, are shared with other
 * scripts. PlayerPrefs key PlayerLoginOnce records the remember-me state.
 */
using frame8.ScrollRectItemsAdapter;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the controller through it, so it is null until Awake has
    /// run.
    /// </summary>
    public static GameController Instance;
    public delegate void GameHandler();
    public event GameHandler LoginSuccessful;
    public delegate void UserDelete(USERDATA userdata);
    public event UserDelete DeleteUserSuccessful;
    public event GameHandler MovieInfoGetSuccesFully;
    public event GameHandler SeiesInfoGetSuccessFully;
    public bool clearPlayerPrefs;
    public UIController UIControllerInstance;
    public APIhandler APIhandlerInstance;
    public ScreenHandler ScreenHandlerInstance;
    [HideInInspector]
    public USERDATA CurrentUserData;
    [HideInInspector]
    public ServerAPIDATA CurrentUserChannels;
    [HideInInspector]
    public Categories CurrentCategories;
    [HideInInspector]
    public AvailableChannel currentAvailableChannel;
    public AvailableChannel_Stream currentAvailableChannel_Stream;
    public Episode currentEpisodes;
    public string LiveVideoPlayAPI, LiveVideoPlayLink;

    public PlayVLC vlcPlayer;
    public GameObject vlcPlayerObj;
    public GameObject FullScreenExitIndicator_Live;
    public bool funscreen_Live;
    public PlayVLC vlcPlayer_Mov;
    public GameObject vlcPlayerObj_Mov;
    public GameObject FullScreenExitIndicator_Mov;
    public bool funscreen_Mov;

    public Movie_INFO currentMovieInfo;
    public string currentDeleteUser;
    public GameObject logout;
    public int channelIndex, MovieIndex, EpisodeIndex;

    /// <summary>
    /// Awake overwrites any Inspector value with true, so Start and Logout take the client paths.
    /// </summary>
    public bool blnClientApp;

    //For Filtering Channel,MOvie.Series...If Any
    public List<Categories> Default_categories_LiveStream;
    /// <summary>
    /// Assigned by a category row when a live category is opened; it holds that category's full
    /// channel list.
    /// </summary>
    public List<AvailableChannel> Default_availableChannel;
    public List<AvailableChannel> Default_availableMovies;
    public List<AvailableChannel_Stream> Default_availableSeries;
    public List<Episode> Default_availableEpisode;

    public VideoController vidController;
    public VideoSeek SeekPos;


    private void Awake()
    {
        //for client application Build Only
        blnClientApp = true;

        Instance = this;
    }

    private void Start()
    {
        if (blnClientApp)
        {
            GetComponent<ScreenHandler>().OpenLoginPanelClient();
            // GetInt returns 0 when the key is absent, so the box is pre-ticked only after a value
            // of 1 has been stored.
            if (PlayerPrefs.GetInt("PlayerLoginOnce") == 1)
            {
                UIControllerInstance.toggleCheckbox.GetComponent<Toggle>().isOn = true;
            }

            // The listener is added after isOn is set, so the initial tick does not run the sprite
            // swap.
            UIControllerInstance.toggleCheckbox.onValueChanged.AddListener(OnTargetToggleValueChanged);
        }
        else
        {
            LoginUIProcess();
        }
    }

    #region ToggleCheckbox

    private void OnTargetToggleValueChanged(bool newValue)
    {
        // Get the Image component associated with the target Toggle
        Image targetGraphicImage = UIControllerInstance.toggleCheckbox.targetGraphic as Image;

        if (targetGraphicImage != null)
        {
            // Change the target Image component's override sprite in the corresponding way


            if (newValue)
            {
                // Index 0 is the sprite for on and index 1 for off; overrideSprite takes
                // precedence over the Image's own sprite.
                targetGraphicImage.overrideSprite = UIControllerInstance.check_uncheck[0];
            }
            else
            {
                targetGraphicImage.overrideSprite = UIControllerInstance.check_uncheck[1];
            }
        }
    }
    #endregion


    #region ClientApplication_Handling
    //If it's a Client side Application
    //Keeping User data in alertnate way
    public void ClientLoginUIProcess()
    {
        Dictionary<string, USERDATA> userData = DataHandler.GetUsersdata();
        // Keys are copied into a list and every saved user is visited. Each pass overwrites the
        // fields, so the last key in enumeration order wins. With no saved users, the fields are
        // left untouched.
        List<string> names = new List<string>(userData.Keys);
        foreach (string key in names)
        {
            if (PlayerPrefs.GetInt("PlayerLoginOnce") == 1)
            {
                UIControllerInstance.ClientPassword_InputField.text = userData[key].user_info.password;
                UIControllerInstance.ClientUserName_InputField.text = userData[key].user_info.username;
            }
            else
            {
                UIControllerInstance.ClientPassword_InputField.text = string.Empty;
                UIControllerInstance.ClientUserName_InputField.text = string.Empty;
            }
        }
    }
    #endregion

    public void LoginUIProcess()
    {
        // On the first run the key is missing. This opens login and stores 0, then execution falls
        // through to the else branch below, which opens login again.
        if (!PlayerPrefs.HasKey("PlayerLoginOnce"))
        {
            GetComponent<ScreenHandler>().OpenLoginPanel();
            UIControllerInstance.ManageUserVisiablity(false);
            PlayerPrefs.SetInt("PlayerLoginOnce", 0);
        }
        if (PlayerPrefs.GetInt("PlayerLoginOnce") == 1)
        {
            // The flag says remember-me, but if no users are saved, the flag is reset to 0 and the
            // login panel is shown.
            if (DataHandler.GetUsersdata().Count > 0)
            {
                GetComponent<ScreenHandler>().LoginSuccessful();
                UIControllerInstance.ManageUserVisiablity(true);
            }
            else
            {
                GetComponent<ScreenHandler>().OpenLoginPanel();
                PlayerPrefs.SetInt("PlayerLoginOnce", 0);
                UIControllerInstance.ManageUserVisiablity(false);
            }
        }
        else
        {
            GetComponent<ScreenHandler>().OpenLoginPanel();
            UIControllerInstance.ManageUserVisiablity(false);
        }
    }

    public void LoginUser()
    {
        // All four fields are required, including link and nickname; an empty one shows an error
        // and sends nothing.
        if (!string.IsNullOrEmpty(UIControllerInstance.UserName())
             && !string.IsNullOrEmpty(UIControllerInstance.Password())
             && !string.IsNullOrEmpty(UIControllerInstance.Link())
             && !string.IsNullOrEmpty(UIControllerInstance.NickName()))
        {
            APIhandlerInstance.Login_Method(UIControllerInstance.UserName(), UIControllerInstance.Password(),
                 UIControllerInstance.Link(), UIControllerInstance.NickName());
        }
        else
        {
            ErrorManager.Instance.showError("Please Fill All Credentials !!");
        }
    }

    public void Logout()
    {
        // The loader is shown at once and hidden by a coroutine one second after the panel switch.
        Loader.Instance.LoaderActivation();
        //For Web version
        if (!blnClientApp)
        {
            Dictionary<string, USERDATA> userData = DataHandler.GetUsersdata();
            if (userData.Count > 0)
            {
                GetComponent<ScreenHandler>().LoginSuccessful();
            }
            else
            {
                LoginUIProcess();
            }
        }
        //For Client Version
        else
        {
            GetComponent<ScreenHandler>().OpenLoginPanelClient();
        }
        Loader.Instance.Loaderdeactivation(1);
    }


    public void Delete()
    {
        Loader.Instance.LoaderActivation();
        Dictionary<string, USERDATA> userdata = DataHandler.GetUsersdata();
        // Remove on a missing key leaves the dictionary unchanged, and the file is rewritten
        // anyway. currentDeleteUser is set by a right click on a user row, and a null key throws.
        userdata.Remove(currentDeleteUser);
        DataHandler.SaveUsersdata(userdata);
        if (userdata.Count > 0)
        {
            GetComponent<ScreenHandler>().LoginSuccessful();
        }
        else
        {
            LoginUIProcess();
        }
        Loader.Instance.Loaderdeactivation(1);
    }

    public void GetChannels(string username, string URL, bool isRefresh)
    {
        Loader.Instance.LoaderActivation();
        GetComponent<ScreenHandler>().ShowDashBoard();

        Dictionary<string, USERDATA> userdata = DataHandler.GetUsersdata();
        // Precondition: username must be a saved key. Otherwise CurrentUserData stays null and the
        // next line throws NullReferenceException.
        userdata.TryGetValue(username, out CurrentUserData);
        UIControllerInstance.SetLoggedIn(CurrentUserData.user_info.nickName);
        UIControllerInstance.SetExpDate(CurrentUserData.user_info.exp_date);
        if (!isRefresh)
        {
            if (DataHandler.GetChannelInfo(CurrentUserData.user_info.username) != null)
            {
                // Invoke looks up the method by name string, so renaming GetChannelfromLocally
                // silently stops the loader from hiding after 1.5 seconds.
                Invoke("GetChannelfromLocally", 1.5f);
                CurrentUserChannels = DataHandler.GetChannelInfo(CurrentUserData.user_info.username);

                // These assign references, not copies, so the Default_ lists are the same List
                // objects as in CurrentUserChannels.
                Default_categories_LiveStream = CurrentUserChannels.categories_LiveStream;
                Default_availableMovies = CurrentUserChannels.available_channele_Movie;
                Default_availableSeries = CurrentUserChannels.available_channels_SeriesStream;
            }
            else
            {                
                // No cached data for this user: the channel file and image cache are cleared
                // before the server fetch.
                DeleteServerAPIBinFile();
                APIhandlerInstance.GetUserChannels(CurrentUserData.user_info.username, CurrentUserData.user_info.password, URL);
            }
        }
        else
        {
            // A refresh always discards the cache before fetching, even when cached data exists.
            DeleteServerAPIBinFile();
            APIhandlerInstance.GetUserChannels(CurrentUserData.user_info.username, CurrentUserData.user_info.password, URL);
        }

    }

    public void DeleteServerAPIBinFile()
    {
        string directory = Application.persistentDataPath;
        // Images are cleared only when the channel file existed. Extension includes the dot, as in
        // ".png", and EndsWith is case-sensitive, so ".PNG" files are kept. Only files directly in
        // persistentDataPath are checked, not subfolders.
        if (File.Exists(directory + "/" + "USERCHANNELDATA" + ".bin"))
        {
            File.Delete(directory + "/" + "USERCHANNELDATA" + ".bin");
            //Clearing Image cache
            DirectoryInfo dir = new DirectoryInfo(directory);

            foreach (FileInfo files in dir.GetFiles())
            {
                if (files.Extension.EndsWith(".png") || files.Extension.EndsWith(".jpg"))
                {
                    files.Delete();
                }
            }
        }
    }

    /// <summary>
    /// Reached only through the delayed Invoke in GetChannels.
    /// </summary>
    private void GetChannelfromLocally()
    {
        Loader.Instance.Loaderdeactivation();
    }


    public void Call_LoginSuccessful()
    {
        LoginSuccessful?.Invoke();
    }

    public void Call_MovieInfoGetSuccesFully()
    {
        MovieInfoGetSuccesFully?.Invoke();
    }
    public void OpenChannels()
    {
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void OpenChannelListPanel(Categories catergory)
    {
        ScreenHandlerInstance.OpenChannelListPanel(catergory);
    }

    public void OpenMovieListPanel(Categories catergory, IPTVScroolView_MovieCategory iptv, TypeOfChannels typeOfChannels)
    {
        ScreenHandlerInstance.OpenMovieListPanel(catergory, iptv, typeOfChannels);
    }

    public void CallMovieInfo(string streamId)
    {
        Loader.Instance.LoaderActivation();
        ScreenHandlerInstance.StopAllCoroutines();
        // The coroutine runs on APIhandler, so the StopAllCoroutines just called on ScreenHandler
        // does not stop it.
        APIhandlerInstance.StartCoroutine(APIhandlerInstance.Movie_Info(streamId));
    }

    public void CallSeriesInfo()
    {
        Loader.Instance.LoaderActivation();
        ScreenHandlerInstance.StopAllCoroutines();

        //Clearing list everytime Series selects Series for fresh list
        Instance.CurrentUserChannels.available_episodes.Clear();
        // Clears the season categories too, so the panel does not show seasons from the previous
        // series.
        Instance.CurrentUserChannels.categories_Seasons.Clear();
        FindObjectOfType<APIhandler>().CallGetSeries_Channel(currentAvailableChannel_Stream.series_id.ToString(), false);

        Loader.Instance.LoaderActivation();
        // The event fires as soon as CallGetSeries_Channel returns, whatever that call started,
        // and the loader hides 2 seconds later.
        SeiesInfoGetSuccessFully?.Invoke();
        Loader.Instance.Loaderdeactivation(2f);
    }

    public void CallSeasonList(bool isEpisode)
    {
        ScreenHandlerInstance.CallCreateEpisodeListPanel(isEpisode);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // In fullscreen, Escape leaves fullscreen on whichever player object is active,
            // checking live first; if neither is active, nothing happens. Outside fullscreen,
            // Escape opens the exit popup.
            if (funscreen_Mov || funscreen_Live)
            {
                if (vlcPlayerObj.activeInHierarchy)
                {
                    ToggleFullScreen("Live");
                }
                else if (vlcPlayerObj_Mov.activeInHierarchy)
                {
                    ToggleFullScreen("Movie");
                }
            }
            else
            {
                Instance.ScreenHandlerInstance.ExitPopup.SetActive(true);
            }
        }
    }

    #region FullscreenFunction
    public void ToggleFullScreen(string typeOfplayer)
    {
        switch (typeOfplayer)
        {
            case "Live":
                // The flag is flipped first so that PlayToFullScreenToggle receives the new state.
                // Any type other than "Live" or "Movie" does nothing.
                funscreen_Live = !funscreen_Live;
                UIControllerInstance.PlayToFullScreenToggle(funscreen_Live, vlcPlayer.GetComponent<RectTransform>(),
                    FullScreenExitIndicator_Live);
                break;
            case "Movie":
                funscreen_Mov = !funscreen_Mov;
                UIControllerInstance.PlayToFullScreenToggle(funscreen_Mov, vlcPlayer_Mov.GetComponent<RectTransform>(),
                    FullScreenExitIndicator_Mov);
                break;
            default:
                break;
        }
    }

    #endregion

    public void ShowHideSearchBox()
    {
        // Closing the search clears the box and rebuilds the list from CurrentCategories, so the
        // unfiltered channels return.
        if (!UIControllerInstance.blnSearch)
        {
            UIControllerInstance.blnSearch = true;
            UIControllerInstance.ShowHideSearchBox(true);
            UIControllerInstance.ClearChannelSearchBox();
        }
        else
        {
            UIControllerInstance.ClearChannelSearchBox();
            ScreenHandlerInstance.OpenChannelListPanel(CurrentCategories);
            UIControllerInstance.blnSearch = false;
            UIControllerInstance.ShowHideSearchBox(false);
        }
    }

    public void SearchBoxKeyPress()
    {
        // Rebuilds the channel list on each key press, using the current category.
        ScreenHandlerInstance.OpenChannelListPanel(CurrentCategories);
    }


    public void ShowHideSearchBoxMovie()
    {
        if (!UIControllerInstance.blnSearchMovie)
        {
            UIControllerInstance.blnSearchMovie = true;
            UIControllerInstance.ShowHideMovieSearchBox(true);
            UIControllerInstance.ClearChannelSearchBox();
        }
        else
        {
            UIControllerInstance.ClearChannelSearchBox();
            // Reruns the current panel's builder after clearing the box, which restores the full
            // list.
            MovieSearchBoxKeyPress();
            UIControllerInstance.blnSearchMovie = false;
            UIControllerInstance.ShowHideMovieSearchBox(false);
        }
    }

    public void MovieSearchBoxKeyPress()
    {
        // The panel heading picks the list builder; any other heading does nothing.
        if (ScreenHandlerInstance.strPanelHeading == "SERIES")
        {
            ScreenHandlerInstance.Call_CreateSeriesStreambyCategory();
        }
        else if (ScreenHandlerInstance.strPanelHeading == "MOVIES")
        {
            ScreenHandlerInstance.Call_CreateMovieListbyCategory();
        }
        else if (ScreenHandlerInstance.strPanelHeading == "EPISODE")
        {
            ScreenHandlerInstance.CallCreateEpisodeListPanel(true);
        }
    }

    public void PlayNextVideo()
    {
        // Only the "EPISODE" and "MOVIES" headings move to the next video; on "SERIES" or any
        // other heading the call does nothing.
        if (ScreenHandlerInstance.strPanelHeading == "EPISODE")
        {
            SeriesInformation.Instance.SetNextVideo();
        }
        else if (ScreenHandlerInstance.strPanelHeading == "MOVIES")
        {
            MovieInformation.Instance.SetNextVideo();
        }

    }
    public void PlayPreviousVideo()
    {
        if (ScreenHandlerInstance.strPanelHeading == "EPISODE")
        {
            SeriesInformation.Instance.SetPreviousVideo();
        }
        else if (ScreenHandlerInstance.strPanelHeading == "MOVIES")
        {
            MovieInformation.Instance.SetPreviousVideo();
        }
    }

    public void SetVid()
    {
        SeriesInformation.Instance.SetVideo();
    }

    public void VolIncrease()
    {
        vlcPlayer_Mov.VolumeUp();
    }
    public void VolDecrease()
    {
        vlcPlayer_Mov.VolumeDown();
    }


    #region WindowCloseMinimize
    /// <summary>
    /// These resolve only where user32.dll exists, which is Windows; elsewhere, calling them throws
    /// DllNotFoundException.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);
    [DllImport("user32.dll")]
    private static extern System.IntPtr GetActiveWindow();

    public void MinimizeApplication()
    {
        ShowWindow(GetActiveWindow(), 2);  // Minimize 
    }
    public void CloseApplication()
    {
        Application.Quit();
    }


    #endregion WindowCloseMinimize

    public void ComingSoon()
    {
        ErrorManager.Instance.showError("It's coming soon. Thanks");
    }

    public void checkUncheck()
    {
        // Check if the toggle is on or off
        if (UIControllerInstance.toggleCheckbox.GetComponent<Toggle>().isOn)
        {
            // Sets the Image's base sprite, not overrideSprite, with on mapped to index 1 and off
            // to index 0.
            UIControllerInstance.toggleCheckbox.GetComponent<Image>().sprite = UIControllerInstance.check_uncheck[1];
        }
        else
        {
            UIControllerInstance.toggleCheckbox.GetComponent<Image>().sprite = UIControllerInstance.check_uncheck[0];
        }
    }


    #region UserChannelRefresh

    private string CreateClientUrl()
    {
        if (CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + CurrentUserData.server_info.url + ":" + CurrentUserData.server_info.port;
        }
        else
        {
            return "https://" + CurrentUserData.server_info.url + ":" + CurrentUserData.server_info.port;
        }
    }
    
    public void UpdateMovieLiveSeries() {
        // Requires CurrentUserData, which is set by an earlier GetChannels call. isRefresh true
        // forces a fresh fetch.
        Instance.GetChannels(CurrentUserData.user_info.username, CreateClientUrl(), isRefresh: true);
    }

    #endregion
}
