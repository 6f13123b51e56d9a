/*
 * Drives the app's screen flow from one GameObject. It switches panel GameObjects on and off,
 * builds the rows of the user, category, channel, movie, series and episode lists, and applies and
 * saves the user's sort choice. It reacts to GameController events for login and for movie or
 * series info, and reads the current user, channel data and sort settings from
 * GameController.Instance; search text and headings go through the UIController on the same
 * object. Each list is built in a coroutine that first destroys the old rows, then instantiates a
 * template per item and yields between items; screen switches call StopAllCoroutines to halt those
 * builds. The sort popup works out which list is on screen by looking up active objects by name,
 * stores the choice in memory and in saved user data, then rebuilds that list.
 */
using frame8.ScrollRectItemsAdapter.BasicExample;
using frame8.Logic.Examples;
using frame8.ScrollRectItemsAdapter.UtilitiesForUOTScrollView.ExamplesCommon;
using System.Linq;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.MyGridLayoutGroup;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT.CommonOptionalComponents;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT.CommonPoolComponents;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT._DemosCommon;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Handles different screens of app
/// </summary>
public class ScreenHandler : MonoBehaviour {
    /// <summary>
    /// Set when the episode list is opened with isEpisode true. BackMovieListPanelToDeshBoard reads
    /// it to go back to the series info panel instead of the dashboard, and clears it there.
    /// </summary>
    public bool blnEpisode;//for checking episodes panels     
    /// <summary>
    /// Holds "MOVIES", "SERIES" or "EPISODE", written when the shared movie-style list is opened.
    /// SortDefault and SortCategoryChannelsMoviesSeries compare against these exact strings to pick
    /// which stored sort setting applies to that panel. With any other value, including the initial
    /// empty one, neither method acts on the movie-style panel.
    /// </summary>
    public  string strPanelHeading=string.Empty;
    #region PanelsVariables
    /// <summary>
    /// Screen panels toggled with SetActive. A new panel stays visible on screen switches unless it
    /// is added to the SetActive(false) lists in LoginSuccessful, ShowDashBoard and
    /// OpenLoginPanelClient.
    /// </summary>
    [Header("Panels")]
    [SerializeField]
    GameObject loginPanel;
    [SerializeField]
    GameObject ManageUserPanel;
    [SerializeField]
    GameObject DashBoardPanel;
    [SerializeField]
    GameObject CatergoryListPanel;
    [SerializeField]
    GameObject ChannelListPanel;
    /// <summary>
    /// One panel serves movie categories, series categories and seasons with episodes;
    /// strPanelHeading tells which content it currently holds.
    /// </summary>
    [SerializeField]
    GameObject MovieListPanel;
    [SerializeField]
    GameObject MovieInfoPanel;
    [SerializeField]
    GameObject SeriesInfoPanel;
    [SerializeField]
    GameObject UserInfoPanel;
    [SerializeField]
    GameObject AboutUsPanel;
    [SerializeField]
    GameObject ClientLoginPanel;

    /// <summary>
    /// Taken from the same GameObject in OnEnable. OnDisable unsubscribes through this field, so it
    /// relies on OnEnable having run first.
    /// </summary>
    private GameController gameController;
    /// <summary>
    /// Case-insensitive name matches from the current live category, filled by CreateChannelList
    /// only while live search text is set.
    /// </summary>
    private List<AvailableChannel> AvailableChannelLive = new List<AvailableChannel>();
    /// <summary>
    /// Movie name matches from one category, reassigned for each category by
    /// CreateMovieListbyCategory while movie search text is set. OpenMovieListPanel hands this list
    /// to the scroll view instead of the category's own list whenever search text is present.
    /// </summary>
    private List<AvailableChannel> AvailableChannelMovie = new List<AvailableChannel>();
    /// <summary>
    /// Same role as AvailableChannelMovie for series, filled by CreateSeriesStreambyCategory.
    /// </summary>
    private List<AvailableChannel_Stream> AvailableChannelSeries = new List<AvailableChannel_Stream>();
    /// <summary>
    /// Same role for episodes, matched on title and filled by CreateEpisodeList.
    /// </summary>
    private List<Episode> AvailableChannelEpisode = new List<Episode>();
    [Header("ManageUserList")]
    public GameObject ManageUserListTemplate;
    public Transform ManageUserList_Parent;
    [Header("CategoryList")]
    public GameObject ChannelTemplate;
    public Transform ChannelList_Parent;
    /// <summary>
    /// Message object shown when the live stream category list holds no categories.
    /// </summary>
    public GameObject channel_Text;
    [Header("ChannelList")]
    public GameObject ChannelLISTTemplate;
    public Transform ChannelListing_Parent;
    /// <summary>
    /// Shown when the channel list to be displayed has no entries.
    /// </summary>
    public GameObject channelList_Text;
    [Header("MovieList")]
    public GameObject MovieListTemplate;
    public Transform MovieList_Parent;

    [Header("SeasonList")]
    public GameObject SeasonListTemplate;
    public Transform SeasonList_Parent;

    [Header("MovieListcategory")]
    public GameObject MovieListTemplate_category;
    public Transform MovieList_Parent_category;
    /// <summary>
    /// Shown when the movie-style list built no rows at all.
    /// </summary>
    public GameObject MovieListCategory_Text;

    [Header("Userinfo")]
    [SerializeField]
    Text Username;
    [SerializeField]
    Text AccountStatus;
    [SerializeField]
    Text ExpiryDate;
    [SerializeField]
    Text IsTrial;
    [SerializeField]
    Text ActiveConnection;
    [SerializeField]
    Text CreatedAt;
    [SerializeField]
    Text MaxConnection;

    /// <summary>
    /// Clock labels rewritten every frame in Update.
    /// </summary>
    [SerializeField]
    Text TimeTxt;
    [SerializeField]
    Text DateTxt;

    /// <summary>
    /// Shown by dropdown option 1 in MenuOption.
    /// </summary>
    [SerializeField]
    GameObject RefreshLiveMoviesSeries;

    /// <summary>
    /// Shown by dropdown option 3 in MenuOption.
    /// </summary>
    [SerializeField]
    GameObject LogoutPopupPanel;

    /// <summary>
    /// Sort popup, shown by dropdown option 2 in MenuOption.
    /// </summary>
    [SerializeField]
    GameObject SortingPanel;

    /// <summary>
    /// Top-added sort option. It is hidden while the category list is on screen, because category
    /// sorting handles only Default, Ascending and Descending.
    /// </summary>
    [SerializeField]
    GameObject SortTopAdded;

    //Exit PopupPanel
    [SerializeField]
    public GameObject ExitPopup;

    //Exit PopupPanel
    [SerializeField]
    public GameObject Menu;
    public bool blnMenu = false;

    // Dropdown    
    [SerializeField]
    public Dropdown menuDropDown;
    public Sprite[] menuimage;

    //Sorting Image    
    [SerializeField]
    public Image imgDefault;
    [SerializeField]
    public Image imgAtoZ;
    [SerializeField]
    public Image imgZtoA;
    [SerializeField]
    public Image imgTopAdded;

    /// <summary>
    /// Index 0 marks the selected sort option and index 1 every other option. SortDefault gives
    /// exactly one of the four images index 0 when the stored value is a choice it recognises.
    /// </summary>
    [SerializeField]
    public Sprite[] ToggleImg;

    public string strSort;
    public bool blnPageChanged;

    #endregion
    /// <summary>
    /// 1. IT SUPERPOSE EVENTS WHEN ESTABLISHING COMMUCICATION BETWEEN CLASSES WHEN A CLASS IS PASSING A EVENT TO ANOTHER CLASS.
    /// 2. IT ALSO MARK THE SCREEN TO BE ACTIVE OR NON ACTIVE
    /// </summary>
    
    private void OnEnable()
    {
        // Every OnEnable looks the component up again before subscribing.
        gameController = GetComponent<GameController>();
        // These subscriptions are paired with the removals in OnDisable, so disabling and
        // re-enabling the object does not leave duplicate handlers.
        gameController.LoginSuccessful += LoginSuccessful;
        gameController.MovieInfoGetSuccesFully += OpenMovieInfoPanel;
        gameController.SeiesInfoGetSuccessFully += OpenSeriesInfoPanel;
        // Menu starts hidden each time the component is enabled; ShowHideMenu toggles it later.
        Menu.SetActive(false);
    }
    private void OnDisable()
    {
        // The handlers removed here must be the same method groups added in OnEnable for the
        // unsubscription to match.
        gameController.LoginSuccessful -= LoginSuccessful;
        gameController.MovieInfoGetSuccesFully -= OpenMovieInfoPanel;
        gameController.SeiesInfoGetSuccessFully -= OpenSeriesInfoPanel;
    }
    /// <summary>
    /// 1. IT IS AN EVENT HANDLER THAT MARK SCREENS TO BE ACTIVE OR UN ACTIVE WHEN A CLIENT GETS SUCCESSFUL LOGIN
    /// </summary>
    public void LoginSuccessful()
    {
        // Hides every panel except DashBoardPanel and ManageUserPanel; the dashboard keeps
        // whatever active state it had.
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        ClientLoginPanel.SetActive(false);
        
        // Only the non-client app shows and rebuilds the user list after login; the client app
        // just hides the panels above.
        if (!GameController.Instance.blnClientApp)
        {
            ManageUserPanel.SetActive(true);
            StartCoroutine(Genrateuser());
        }
        // Runs in both app modes.
        GameController.Instance.UIControllerInstance.HideSwitchUser();
    }

    /// <summary>
    /// Generate the ManageUser Lists
    /// </summary>
    public void Deleteuser()
    {
        // Rebuilds the whole user list from stored data, so a user removed from storage loses its
        // row.
        StartCoroutine(Genrateuser());
    }

    IEnumerator Genrateuser()
    {
        // Read from storage on every call, so the rows reflect the last SaveUsersdata.
        var dictMyList = DataHandler.GetUsersdata();        
        // Unity defers Destroy to the end of the frame, so childCount does not shrink during this
        // index loop and every old row is reached.
        for (int i = 0; i < ManageUserList_Parent.childCount; ++i)
            Destroy(ManageUserList_Parent.GetChild(i).gameObject);
        foreach (var item in dictMyList)
        {
            var obj = Instantiate(ManageUserListTemplate, ManageUserList_Parent);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<ManageUser>().Init(item.Value);
            // Yields after each row, so one user row appears per frame; five stored users fill the
            // list over five frames.
            yield return true;
        }        
    }

    /// <summary>
    /// Close all panels and open dashboard panel
    /// </summary>
    public void ShowDashBoard()
    {
        // Halts any list-building coroutine of this component so that no rows are added to lists
        // hidden by this switch.
        StopAllCoroutines();
        loginPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        ClientLoginPanel.SetActive(false);
        MovieListPanel.SetActive(false);        
        // Dashboard is the only panel left active after this call.
        DashBoardPanel.SetActive(true);
    }

    /// <summary>
    /// Shows the user list without rebuilding it, so its rows stay as Genrateuser last built them.
    /// </summary>
    public void OpenManageuser()
    {
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(true);
        loginPanel.SetActive(false);
    }

    /// <summary>
    /// Open login panel
    /// </summary>
    public void OpenLoginPanel()
    {
        // Hides only the dashboard, user-list and user-info panels before showing the login panel.
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        loginPanel.SetActive(true);
    }
    /// <summary>
    /// Open login panel
    /// </summary>
    public void OpenLoginPanelClient()
    {
        // Hides every panel and shows only the client login panel, then GameController runs the
        // client login steps.
        loginPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        MovieListPanel.SetActive(false);
        DashBoardPanel.SetActive(false);
        ClientLoginPanel.SetActive(true);
        // Called after the panel is active, so the client login UI exists when GameController
        // works on it.
        GameController.Instance.ClientLoginUIProcess();
    }
    /// <summary>
    /// Open catergory list again
    /// </summary>
    public void BackFromChannelListPanelToCategorie()
    {
        // Hides and clears the live search state, so the next channel list is built without
        // filtering.
        GetComponent<UIController>().ShowHideSearchBox(false);
        GetComponent<UIController>().blnSearch = false;
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);
        ChannelListPanel.SetActive(false);     
    }
    /// <summary>
    /// Open catergory list again
    /// </summary>
    public void BackTomoviePanelToCategorie()
    {
        // Unlike BackFromChannelListPanelToCategorie, this leaves the movie search state
        // untouched.
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);
        MovieListPanel.SetActive(false);
    }

    /// <summary>
    /// Open Movie Info Panel
    /// </summary>
    public void OpenMovieInfoPanel()
    {
        // Called through the MovieInfoGetSuccesFully event. It stops any movie-list coroutine
        // first, so that coroutine cannot add rows after the rows are destroyed below.
        StopAllCoroutines();
        // Clears the movie search state, so the list rebuilt on the way back is unfiltered.
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        // Removes the rows of the shared movie-style list; BackMovieListPanel builds them again.
        for (int i = 0; i < MovieList_Parent_category.childCount; ++i)
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        MovieListPanel.SetActive(false);
        MovieInfoPanel.SetActive(true);        
    }

    /// <summary>
    /// Open Series Info panel
    /// </summary>
    public void OpenSeriesInfoPanel()
    {
        // Same steps as OpenMovieInfoPanel, triggered by the SeiesInfoGetSuccessFully event and
        // ending on the series info panel.
        StopAllCoroutines();
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        for (int i = 0; i < MovieList_Parent_category.childCount; ++i)
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        MovieListPanel.SetActive(false);
        SeriesInfoPanel.SetActive(true);
    }

    /// <summary>
    /// Back Movie To Dashboard
    /// </summary>
    public void BackMovieListPanel()
    {
        // Starts a full rebuild of movie rows, which also resets strPanelHeading to "MOVIES". The
        // rebuild coroutine keeps running after this method returns, while the loader is shown and
        // scheduled to hide.
        Loader.Instance.LoaderActivation();
        Call_CreateMovieListbyCategory();
        MovieListPanel.SetActive(true);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        Loader.Instance.Loaderdeactivation(2f);
    }

    /// <summary>
    /// Back Series To Movie
    /// </summary>
    public void BackSeriesToMovieListPanel()
    {
        Loader.Instance.LoaderActivation();
        // Same as BackMovieListPanel, but rebuilds series rows and sets strPanelHeading to
        // "SERIES".
        Call_CreateSeriesStreambyCategory();
        MovieListPanel.SetActive(true);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        Loader.Instance.Loaderdeactivation(2f);
    }

    /// <summary>
    /// Back button of the shared movie-style list. Its target depends on whether that list was
    /// opened as an episode list.
    /// </summary>
    public void BackMovieListPanelToDeshBoard()
    {
        StopAllCoroutines();
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        // blnEpisode false means the list showed movie or series categories, so the dashboard is
        // shown.
        if (!blnEpisode)
        {
            Loader.Instance.LoaderActivation();            
            DashBoardPanel.SetActive(true);
            Loader.Instance.Loaderdeactivation(2f);
            MovieListPanel.SetActive(false);
        }
        else
        {
            // The list showed episodes opened from series info, so the flag is cleared and the
            // series info panel comes back.
            blnEpisode = false;
            DashBoardPanel.SetActive(false);
            MovieInfoPanel.SetActive(false);
            MovieListPanel.SetActive(false);
            SeriesInfoPanel.SetActive(true);
        }
        
    }

    public void OpenDashBoard()
    {
        
    }

    /// <summary>
    /// Popup Sorting
    /// </summary>
    /// 
    public void SortDefault()
    {
        // GameObject.Find only returns active objects, so these lookups tell which list panel is
        // on screen. They are checked in the order category, live channel, movie-style list, and
        // only the first hit is used.
        var catergory = GameObject.Find("CategoryList");
        var liveChannel = GameObject.Find("ChannelList");
        var movie = GameObject.Find("MovieList");
        if (catergory)
        {
            // The image for the stored choice gets ToggleImg[0] and the other three get
            // ToggleImg[1]. Category sorting has no TopAdded case, and an unrecognised value
            // leaves all four sprites as they were.
            if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Default")
            {
                imgDefault.sprite = ToggleImg[0];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Ascending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[0];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Descending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[0];
                imgTopAdded.sprite = ToggleImg[1];
            }

        }
        else if (liveChannel)
        {
            // Live channel list: the same marking as above, plus the TopAdded case.
            if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Default")
            {
                imgDefault.sprite = ToggleImg[0];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Ascending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[0];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Descending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[0];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "TopAdded")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[0];
            }          
        }
        else if (movie)
        {
            // The movie-style panel holds movies, series or episodes, and strPanelHeading picks
            // which stored setting the toggles reflect.
            if (strPanelHeading == "MOVIES")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }
            else if (strPanelHeading == "SERIES")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }
            else if(strPanelHeading== "EPISODE")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }                        
        }        
    }

    /// <summary>
    /// Stores strSortingType for the list on screen and rebuilds that list. The builders match
    /// "Default", "Ascending", "Descending" and "TopAdded" exactly; other strings are saved but
    /// give no reordering.
    /// </summary>
    public void SortCategoryChannelsMoviesSeries(string strSortingType)
    {                
        var catergory = GameObject.Find("CategoryList");
        var liveChannel = GameObject.Find("ChannelList");
        var movie = GameObject.Find("MovieList");
        if (catergory)
        {
            // The in-memory copy drives the rebuild, and the copy saved through DataHandler keeps
            // the choice for later loads. The stored data needs an entry under the current
            // username.
            GameController.Instance.CurrentUserData.SortData.SortChannelCategory = strSortingType;
            var dictMyList = DataHandler.GetUsersdata();    
            dictMyList[GameController.Instance.CurrentUserData.user_info.username].SortData.SortChannelCategory = strSortingType;
            DataHandler.SaveUsersdata(dictMyList);
            // Rebuilds the category list as the "Live_Stream" type.
            OpenCatergotyListPanel("Live_Stream");
        }
        else if (liveChannel)
        {
            GameController.Instance.CurrentUserData.SortData.SortChannels = strSortingType;
            var dictMyList = DataHandler.GetUsersdata();
            dictMyList[GameController.Instance.CurrentUserData.user_info.username].SortData.SortChannels = strSortingType;
            DataHandler.SaveUsersdata(dictMyList);            
            // Rebuilds using GameController.Instance.CurrentCategories as the category.
            OpenChannelListPanel(GameController.Instance.CurrentCategories);
        }
        else if (movie)
        {
            if (strPanelHeading == "MOVIES")
            {
                GameController.Instance.CurrentUserData.SortData.SortMovies = strSortingType;
                var dictMyList = DataHandler.GetUsersdata();
                dictMyList[GameController.Instance.CurrentUserData.user_info.username].SortData.SortMovies = strSortingType;
                DataHandler.SaveUsersdata(dictMyList);
                // Rebuild sets strPanelHeading again and restarts the delayed build coroutine.
                Call_CreateMovieListbyCategory();
            }
            else if (strPanelHeading == "SERIES")
            {
                GameController.Instance.CurrentUserData.SortData.SortSeries = strSortingType;
                var dictMyList = DataHandler.GetUsersdata();
                dictMyList[GameController.Instance.CurrentUserData.user_info.username].SortData.SortSeries = strSortingType;
                DataHandler.SaveUsersdata(dictMyList);
                Call_CreateSeriesStreambyCategory();
            }
            else if(strPanelHeading== "EPISODE")
            {
                GameController.Instance.CurrentUserData.SortData.SortEpisode = strSortingType;
                var dictMyList = DataHandler.GetUsersdata();
                dictMyList[GameController.Instance.CurrentUserData.user_info.username].SortData.SortEpisode = strSortingType;
                DataHandler.SaveUsersdata(dictMyList);
                // Passes true, so the rebuild also switches panels, sets blnEpisode and shows the
                // loader.
                CallCreateEpisodeListPanel(true);
            }
        }        
    }

    /// <summary>
    /// Hides the top-added option while the category list is on screen, matching the three sort
    /// cases that category lists support.
    /// </summary>
    public void ShowHideTopAdded()
    {
        var catergory = GameObject.Find("CategoryList");
        if (catergory)
        {
            SortTopAdded.SetActive(false);
        }
        else
        {
            SortTopAdded.SetActive(true);
        }
    }   

    /// <summary>
    /// Opens Catergory List for movie,series and liveTv
    /// </summary>
    /// <param name="streamType">double data for listing</param>
    public void OpenCatergotyListPanel(string streamType)
    {
        // The loader is hidden at the end of CreateCatergotyList, after the last row.
        Loader.Instance.LoaderActivation();        
        StartCoroutine(CreateCatergotyList(streamType));        
    }
    /// <summary>
    /// streamType must be "Live_Stream", "Movie_Stream" or "Series_Stream". Any other value only
    /// clears old rows, shows the category panel and hides the loader.
    /// </summary>
    IEnumerator CreateCatergotyList(string streamType)
    {
        for (int i = 0; i < ChannelList_Parent.childCount; ++i)
            Destroy(ChannelList_Parent.GetChild(i).gameObject);
        /// Live Stream
        DashBoardPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);
        if (streamType== "Live_Stream")
        {
            // "Default" swaps in the list held in Default_categories_LiveStream. The other choices
            // reorder whatever list is current, so going from Descending to Ascending still gives
            // A-to-Z order.
            if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Default")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.Default_categories_LiveStream;                
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Ascending")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.CurrentUserChannels.categories_LiveStream.OrderBy(o => o.category_name).ToList();
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Descending")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.CurrentUserChannels.categories_LiveStream.OrderByDescending(o => o.category_name).ToList();
            }
            GetComponent<UIController>().SetChannelListHeading("LIVE TV");
            // The empty message depends on the number of categories, while the loop below adds
            // rows only for categories with at least one channel.
            if (GameController.Instance.CurrentUserChannels.categories_LiveStream.Count == 0)
            {
                channel_Text.SetActive(true);
            }
            else
            {
                channel_Text.SetActive(false);
            }
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
            {
                if (GameController.Instance.CurrentUserChannels.categories_LiveStream[i].availableChannel.Count > 0)
                {
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_LiveStream[i].category_name, GameController.Instance.CurrentUserChannels.categories_LiveStream[i].availableChannel.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_LiveStream[i], "Live");
                    // Yields once per created row, so categories without channels take no frame.
                    yield return true;
                }
            }            
        }
        /// Movie Stream
        else if(streamType== "Movie_Stream")
        {            
            // x walks categories_Movie while i also counts the two fixed rows. For 3 categories, i
            // runs 0 to 4: i 0 and 1 make ALL and FAVOURITES, and i 2, 3 and 4 read x 0, 1 and 2.
            x = 0;
            GetComponent<UIController>().SetChannelListHeading("MOVIES");
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count + 2; i++)
            {
                if (i == 0)
                {
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    // ALL shows the size of the whole movie list and passes no category;
                    // FAVOURITES always shows a count of "0".
                    obj.GetComponent<Categorys>().Init("ALL", GameController.Instance.CurrentUserChannels.available_channele_Movie.Count.ToString(), null, "Movie");
                    yield return true;
                }
                else if (i == 1)
                {
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Categorys>().Init("FAVOURITES", "0", null, "Movie");
                    yield return true;
                }
                else
                {
                    // Empty movie categories get no row, but x still advances so the next category
                    // is read.
                    if (GameController.Instance.CurrentUserChannels.categories_Movie[x].availableChannel.Count > 0)
                    {
                        var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_Movie[x].category_name, GameController.Instance.CurrentUserChannels.categories_Movie[x].availableChannel.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_Movie[x], "Movie");                        
                    }
                    x += 1;
                    yield return true;
                }
            }            
        }
        /// Series Stream
        else if(streamType== "Series_Stream")
        {            
            // Same two fixed rows and x indexing as movies, but series categories get a row even
            // when empty, and the last argument is null instead of a type string.
            x = 0;
            GetComponent<UIController>().SetChannelListHeading("SERIES");
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count + 2; i++)
            {
                if (i == 0)
                {
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Categorys>().Init("ALL", GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Count.ToString(), null, null);
                    yield return true;
                }
                else if (i == 1)
                {
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Categorys>().Init("FAVOURITES", "0", null, null);
                    yield return true;
                }
                else
                {                    
                    var obj = Instantiate(ChannelTemplate, ChannelList_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_SeriesStream[x].category_name, GameController.Instance.CurrentUserChannels.categories_SeriesStream[x].availableChannel_Stream.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_SeriesStream[x], null);                    
                    x += 1;
                    yield return true;
                }
            }
        }
        // Reached only after the last row has been created.
        Loader.Instance.Loaderdeactivation();
    }    

    /// <summary>
    /// Opens ChannelList Panel
    /// </summary>
    /// <param name="catergory">double data for listing</param>
    public void OpenChannelListPanel(Categories catergory)
    {
        // The loader is hidden at the end of CreateChannelList.
        Loader.Instance.LoaderActivation();
        StartCoroutine(CreateChannelList(catergory));
    }
    /// <summary>
    /// A null category stands for the ALL entry: every live channel, with no sorting or search
    /// filtering.
    /// </summary>
    IEnumerator CreateChannelList(Categories catergory)
    {
        for (int i = 0; i < ChannelListing_Parent.childCount; ++i)
            Destroy(ChannelListing_Parent.GetChild(i).gameObject);        
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(true);

        if (catergory==null)
        {
            GetComponent<UIController>().SetLiveChannelHeading("ALL");
        }
        else
        {
            // The rich-text size tag shrinks the "LIVE TV |" prefix. The name comes from
            // GameController.Instance.CurrentCategories, not from the parameter.
            GetComponent<UIController>().SetLiveChannelHeading("<size=50>LIVE TV |</size> "+GameController.Instance.CurrentCategories.category_name);
        }
        if (catergory != null)
        {
            // The new order is written back onto the category object. Default takes
            // GameController.Instance.Default_availableChannel; the other cases sort
            // GameController.Instance.CurrentCategories.availableChannel by name, or by added
            // descending for TopAdded.
            if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Default")
            {
                catergory.availableChannel = GameController.Instance.Default_availableChannel;            
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Ascending")
            {
                catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderBy(o => o.name).ToList();
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Descending")
            {
                catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderByDescending(o => o.name).ToList();
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "TopAdded")
            {
                catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderByDescending(o => o.added).ToList();
            }
        }
        if (catergory != null)
        {
            // Search is a case-insensitive substring match on the channel name; with search text
            // "news", a channel named "World NEWS" is kept.
            if (GetComponent<UIController>().SearchText() != String.Empty)
            {
                AvailableChannelLive = catergory.availableChannel.Where(x => x.name.ToLower().Contains((GetComponent<UIController>().SearchText()).ToLower())).ToList();
                if (AvailableChannelLive.Count == 0)
                {
                    channelList_Text.SetActive(true);
                }
                else
                {
                    channelList_Text.SetActive(false);
                }
                for (int i = 0; i < AvailableChannelLive.Count; i++)
                {
                    var obj = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<VideoPanelChannel>().Init(AvailableChannelLive[i]);
                    // Yields when i is a multiple of 100. With 250 channels, the build pauses
                    // after rows 0, 100 and 200 and spreads over four frames.
                    if (i % 100 == 0) yield return true;
                }
            }
            else
            {
                if (catergory.availableChannel.Count == 0)
                {
                    channelList_Text.SetActive(true);
                }
                else
                {
                    channelList_Text.SetActive(false);
                }
                for (int i = 0; i < catergory.availableChannel.Count; i++)
                {
                    var obj = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<VideoPanelChannel>().Init(catergory.availableChannel[i]);
                    if (i % 100 == 0) yield return true;
                }
            }
        }
        else
        {            
            if (GameController.Instance.CurrentUserChannels.available_channels_LiveStream.Count == 0)
            {
                channelList_Text.SetActive(true);
            }
            else
            {
                channelList_Text.SetActive(false);
            }
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.available_channels_LiveStream.Count; i++)
            {
                var obj = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<VideoPanelChannel>().Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream[i]);
                // The ALL list yields every 50 rows instead of every 100.
                if (i % 50 == 0) yield return true;
            }
        }
        Loader.Instance.Loaderdeactivation();
    }

    /// <summary>
    /// OPen Movie Listing
    /// </summary>
    /// <param name="catergory">double data for list</param>
    /// <param name="iptv">Scroll View</param>
    public void OpenMovieListPanel(Categories catergory, frame8.ScrollRectItemsAdapter.IPTVScroolView_MovieCategory iptv, TypeOfChannels typeOfChannels)
    {
        // Fills a row's scroll view adapter with an array built by ToArray, from either the stored
        // search result or the category's full list, then passes the item count.
        DashBoardPanel.SetActive(false);
        if (typeOfChannels == TypeOfChannels.MOVIE)
        {
            // While movie search text is set, the items come from AvailableChannelMovie, the last
            // filter result the movie builder stored, not from catergory.
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AvailableChannelMovie.ToArray());
                iptv.OnItemCountChangeRequested(AvailableChannelMovie.Count);
            }
            else
            {
                iptv.Init(catergory.availableChannel.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableChannel.Count);
            }
        }
        /// Series Info and listing
        else if (typeOfChannels == TypeOfChannels.SERIES)
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AvailableChannelSeries.ToArray());
                iptv.OnItemCountChangeRequested(AvailableChannelSeries.Count);
            }
            else
            {
                iptv.Init(catergory.availableChannel_Stream.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableChannel_Stream.Count);
            }
        }
        // Episode for Seasons
        else
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AvailableChannelEpisode.ToArray());
                iptv.OnItemCountChangeRequested(AvailableChannelEpisode.Count);
            }
            else
            {
                iptv.Init(catergory.availableEpisode.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableEpisode.Count);
            }
        }
    }

    /// <summary>
    /// Sets strPanelHeading so the sort popup targets SortMovies, removes old rows right away and
    /// starts the delayed rebuild.
    /// </summary>
    public void Call_CreateMovieListbyCategory()
    {
        strPanelHeading = "MOVIES";
        DashBoardPanel.SetActive(false);
        GetComponent<UIController>().SetMovieChannelheading("MOVIES");
        for (int i = 0; i < MovieList_Parent_category.childCount; ++i)
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        MovieListPanel.SetActive(true);
        StartCoroutine(CreateMovieListbyCategory());      
    }
    /// <summary>
    /// Waits half a second, reorders each movie category's channels in place by SortMovies, then
    /// adds one row per category that has channels or, with search text set, has name matches.
    /// </summary>
    public IEnumerator CreateMovieListbyCategory()
    {
        bool blnNotFound = false;
        yield return new WaitForSeconds(.5f);
        // Default orders by stream_id ascending, TopAdded by added descending, and Ascending and
        // Descending by name.
        if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderBy(o => o.stream_id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderBy(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderByDescending(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderByDescending(o => o.added).ToList();
            }
        }
        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
        {
            // Search text is read on every pass, so text changed during the build affects only
            // categories not yet processed.
            if (GetComponent<UIController>().SearchTextMovie() != String.Empty)
            {
                AvailableChannelMovie = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.Where(x => x.name.ToLower().Contains((GetComponent<UIController>().SearchTextMovie()).ToLower())).ToList();
                if (AvailableChannelMovie.Count > 0)
                {
                    // blnNotFound turns true once any row is created; from then on the empty
                    // message stays hidden.
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    obj.GetComponent<movieCategory>().Init_Movie(GameController.Instance.CurrentUserChannels.categories_Movie[i]);
                }
            }
            else
            {                
                if (GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.Count > 0)
                {
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    obj.GetComponent<movieCategory>().Init_Movie(GameController.Instance.CurrentUserChannels.categories_Movie[i]);
                }
            }
            // Checked inside the loop, so the message may show during early passes and then hide
            // once a later category adds a row.
            if(blnNotFound) {
                MovieListCategory_Text.SetActive(false);
            }else {
                MovieListCategory_Text.SetActive(true);
            }
            // A zero wait resumes on a later frame, so movie categories are handled one per frame.
            yield return new WaitForSeconds(0);
        }
    }

    /// <summary>
    /// Open Series List based on category
    /// </summary>
    public void Call_CreateSeriesStreambyCategory()
    {
        // Same setup as the movie variant, for series, with the sort popup then targeting
        // SortSeries.
        strPanelHeading = "SERIES";
        GetComponent<UIController>().SetMovieChannelheading("SERIES");        
        for (int i = 0; i < MovieList_Parent_category.childCount; ++i)
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        DashBoardPanel.SetActive(false);
        MovieListPanel.SetActive(true);
        StartCoroutine(CreateSeriesStreambyCategory());        
    }
    public IEnumerator CreateSeriesStreambyCategory()
    {
        bool blnNotFound = false;
        yield return new WaitForSeconds(.5f);
        // Default orders by series_id ascending and TopAdded by series_id descending; Ascending
        // and Descending use name.
        if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderBy(o => o.series_id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderBy(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderByDescending(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderByDescending(o => o.series_id).ToList();
            }
        }
        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
        {
            if (GetComponent<UIController>().SearchTextMovie() != String.Empty)
            {
                // Same case-insensitive substring match as for movies, on the series name.
                AvailableChannelSeries = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.Where(x => x.name.ToLower().Contains((GetComponent<UIController>().SearchTextMovie()).ToLower())).ToList();
                if (AvailableChannelSeries.Count > 0)
                {
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    obj.GetComponent<movieCategory>().Init_Series(GameController.Instance.CurrentUserChannels.categories_SeriesStream[i]);
                }
            }
            else
            {
                if (GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.Count > 0)
                {
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);                    
                    obj.GetComponent<movieCategory>().Init_Series(GameController.Instance.CurrentUserChannels.categories_SeriesStream[i]);
                }
                // This wait sits only in the non-search branch, so a search pass creates all its
                // rows within one frame.
                yield return new WaitForSeconds(0);
            }            
        }
        // Checked once after the loop, unlike the movie builder.
        if(blnNotFound) {
            MovieListCategory_Text.SetActive(false);
        }else {
            MovieListCategory_Text.SetActive(true);
        }
    }
    /// <summary>
    /// Shared category index for the movie and series branches of CreateCatergotyList, reset to 0
    /// at the start of each.
    /// </summary>
    public int x = 0;

    /// <summary>
    /// With isEpisode true, also marks blnEpisode, shows the loader, hides the info panels and
    /// shows the list panel. With false, it only clears and rebuilds the rows where they are.
    /// </summary>
    public void CallCreateEpisodeListPanel(bool isEpisode)
    {
        strPanelHeading = "EPISODE";
        if (isEpisode)
        {
            blnEpisode = true;
        }
        // Heading is the name of GameController.Instance.currentAvailableChannel_Stream, so that
        // has to be set before this call.
        GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.currentAvailableChannel_Stream.name);
        for (int i = 0; i < MovieList_Parent_category.childCount; ++i)
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        if (isEpisode)
        {
            Loader.Instance.LoaderActivation();
            DashBoardPanel.SetActive(false);
            MovieInfoPanel.SetActive(false);
            SeriesInfoPanel.SetActive(false);
            MovieListPanel.SetActive(true);
        }
        StartCoroutine(CreateEpisodeList());
    }

    /// <summary>
    /// Works like the movie builder, but over categories_Seasons: it matches search text on episode
    /// title and creates rows through Init_Episode.
    /// </summary>
    IEnumerator CreateEpisodeList()
    {
        bool blnNotFound= false;
        yield return new WaitForSeconds(.5f);

        // Default orders by id ascending and TopAdded by id descending; Ascending and Descending
        // use title.
        if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderBy(o => o.id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderBy(o => o.title).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderByDescending(o => o.title).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderByDescending(o => o.id).ToList();
            }
        }

        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
        {
            if (GetComponent<UIController>().SearchTextMovie() != String.Empty)
            {
                // Title match is case-insensitive: both the title and the search text are lowered
                // before Contains.
                AvailableChannelEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.Where(x => x.title.ToLower().Contains((GetComponent<UIController>().SearchTextMovie()).ToLower())).ToList();
                if (AvailableChannelEpisode.Count > 0)
                {
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    obj.GetComponent<movieCategory>().Init_Episode(GameController.Instance.CurrentUserChannels.categories_Seasons[i]);
                }
            }
            else
            {
                if (GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.Count > 0)
                {
                    blnNotFound = true;
                    var obj = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    obj.GetComponent<movieCategory>().Init_Episode(GameController.Instance.CurrentUserChannels.categories_Seasons[i]);
                }
            }
            yield return new WaitForSeconds(0);
        }
        if(blnNotFound) {
            MovieListCategory_Text.SetActive(false);
        }else {
            MovieListCategory_Text.SetActive(true);
        }
        // Hides the loader shown in CallCreateEpisodeListPanel; this line also runs when isEpisode
        // was false.
        Loader.Instance.Loaderdeactivation(2f);
    }

    public void UserInfo()
    {
        // Loader is shown and hidden within this one call, since all fields are filled
        // synchronously.
        Loader.Instance.LoaderActivation();
        DashBoardPanel.SetActive(false);
        UserInfoPanel.SetActive(true);
        Username.text = GameController.Instance.CurrentUserData.user_info.username;
        AccountStatus.text = GameController.Instance.CurrentUserData.user_info.status;

        // An empty exp_date shows "Unlimited". Otherwise the string is parsed as a double and
        // converted by UIController.UnixTimeStampToDateTime.
        if (GameController.Instance.CurrentUserData.user_info.exp_date == string.Empty)
        {
            ExpiryDate.text = "Unlimited";
        }
        else
        {
            // "MMMM dd,yyyy" gives the full month name, a two-digit day, then a comma and the
            // four-digit year with no space.
            ExpiryDate.text = UIController.UnixTimeStampToDateTime(double.Parse(GameController.Instance.CurrentUserData.user_info.exp_date)).ToString("MMMM dd,yyyy");
        }
        // is_trial must be an integer string: 0 shows NO, any other number shows YES, and a
        // non-numeric value makes int.Parse throw.
        if (int.Parse(GameController.Instance.CurrentUserData.user_info.is_trial) == 0)
        {
            IsTrial.text = "NO";
        }
        else
        {
            IsTrial.text = "YES";
        }
        // Connection counts are shown as received, with no parsing.
        ActiveConnection.text = GameController.Instance.CurrentUserData.user_info.active_cons;
        // created_at has no empty check, so it must hold a number for double.Parse to succeed.
        CreatedAt.text = UIController.UnixTimeStampToDateTime(double.Parse(GameController.Instance.CurrentUserData.user_info.created_at)).ToString("MMMM dd,yyyy");
        MaxConnection.text = GameController.Instance.CurrentUserData.user_info.max_connections;
        Loader.Instance.Loaderdeactivation();
    }
    public void BacktoDashboardFromUserInfo()
    {
        // Only swaps these two panels; the dashboard comes back with its previous content.
        UserInfoPanel.SetActive(false);
        DashBoardPanel.SetActive(true);
    }

    public void OpenAboutUs()
    {
        DashBoardPanel.SetActive(false);
        AboutUsPanel.SetActive(true);
    }
    public void BaxkToDashboardFromAboutUs()
    {
        DashBoardPanel.SetActive(true);
        AboutUsPanel.SetActive(false);
    }

    private void Update()
    {
        // Rewritten every frame: "h:mm tt" gives the hour without a leading zero, the minutes and
        // the AM/PM designator.
        TimeTxt.text = DateTime.Now.ToString("h:mm tt");
        DateTxt.text = DateTime.Now.ToString("MMMM dd,yyyy");
    }
    public void OpenAndroidAppLink()
    {
        // Fixed store link handed to Application.OpenURL, which opens it with the platform's
        // handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tvplayer");
    }
    public void OpeniOsAppLink()
    {
        Application.OpenURL("https://itunes.apple.com/us/app/tv-player/id0000000000?mt=8");
    }
    public void OpenWebsiteLink()
    {
        Application.OpenURL("http://vendor.example/");
    }
    public void OpenEmailLink()
    {
        // A mailto link, so Application.OpenURL hands it to the device's mail handler.
        Application.OpenURL("mailto:help@vendor.example");
    }

    /// <summary>
    /// Acts on the dropdown's selected index: 0 shows the dashboard, 1 the refresh popup, 2 the
    /// sort popup and 3 the logout popup. Other values do nothing.
    /// </summary>
    public void MenuOption()
    {
        if (menuDropDown.value == 0)
        {
            Loader.Instance.LoaderActivation();
            ShowDashBoard();
            Loader.Instance.Loaderdeactivation();            
        }
        else if (menuDropDown.value == 1)
        {
            RefreshLiveMoviesSeries.SetActive(true);
        }
        else if (menuDropDown.value == 2)
        {
            // Same top-added visibility rule as ShowHideTopAdded, applied before the sort popup
            // opens.
            var catergory = GameObject.Find("CategoryList");
            if (catergory)
            {
                SortTopAdded.SetActive(false);
            }
            else
            {
                SortTopAdded.SetActive(true);
            }
            SortingPanel.SetActive(true);
        }
        else if (menuDropDown.value == 3)
        {
            LogoutPopupPanel.SetActive(true);
        }
    }

    public void ShowHideMenu()
    {
        // Toggles by presence: Find sees only active objects, so an active "MenuPanel" hides Menu,
        // and an absent or inactive one shows it.
        var catergory = GameObject.Find("MenuPanel");
        if (catergory)
        {
            Menu.SetActive(false);
        }
        else
        {
            Menu.SetActive(true);
        }
    }

    /// <summary>
    /// Initializes this instance
    /// </summary>
    /// <param name="adapter">IPTV Scroll View Integlisence CLasses</param>
    public void Init(frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ISRIA adapter, bool addGravityCommand = true, bool addItemEdgeFreezeCommand = true, bool addContentEdgeFreezeCommand = true, bool addServerDelaySetting = true, bool addOneItemAddRemovePanel = true)
    {
        // Wraps the single adapter in a one-element array and forwards all flags to the array
        // overload.
        Init(new frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ISRIA[] { adapter }, addGravityCommand, addItemEdgeFreezeCommand, addContentEdgeFreezeCommand, addServerDelaySetting, addOneItemAddRemovePanel);
    }
    /// <param name="adapters">IPTV Scroll View Integresive Classes</param>
    public void Init(frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ISRIA[] adapters, bool addGravityCommand = true, bool addItemEdgeFreezeCommand = true, bool addContentEdgeFreezeCommand = true, bool addServerDelaySetting = true, bool addOneItemAddRemovePanel = true)
    {
        // Keeps the reference to the array passed in.
        _Adapters = adapters;
    }
    frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ISRIA[] _Adapters;
}
