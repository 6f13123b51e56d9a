/*
 * Shows one category row and opens its content list. Each Init variant stores the category, shows
 * its name, and asks GameController to open the list panel with this row's scroll view. The
 * variants differ only in the type passed: movie, series or episode.
 */
using frame8.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.UI;

public class movieCategory : MonoBehaviour
{
    [SerializeField]
    private Text categoryNameTxt;
    [SerializeField]
    private Text categoryChannelNumberTxt;
    [SerializeField]
    private Transform movieListParent;
    [SerializeField]
    private IPTVScroolView_MovieCategory iptv;
    Categories mCategories;  
    /// <summary>
    /// Each Init call replaces the stored category, and the last call decides which list type is
    /// opened.
    /// </summary>
    public void Init_Movie(Categories mCategories)
    {
        this.mCategories = mCategories;
        categoryNameTxt.text = mCategories.category_name;     
        GameController.Instance.OpenMovieListPanel(mCategories, iptv, TypeOfChannels.MOVIE);
    }

    public void Init_Series(Categories mCategories)
    {
        this.mCategories = mCategories;
        categoryNameTxt.text = mCategories.category_name;      
        GameController.Instance.OpenMovieListPanel(mCategories, iptv, TypeOfChannels.SERIES);
    }

    public void Init_Episode(Categories mCategories)
    {
        this.mCategories = mCategories;
        categoryNameTxt.text = mCategories.category_name;      
        GameController.Instance.OpenMovieListPanel(mCategories, iptv, TypeOfChannels.EPISODE);
    }
    
   
}
