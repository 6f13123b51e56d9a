/*
 * A list row for one category that shows its name and count text. Depending on the Type given to
 * Init, it wires its Button to open the live channel list or just to record the category as
 * current in GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class Categorys : MonoBehaviour
{
    [SerializeField]
    private Text categoryNameTxt, categoryChannelNumberTxt;

    private Categories mCategories;

    public void Init(string categoryName, string categoryChannelNumber, Categories mCategories, string Type = null)
    {
        this.mCategories = mCategories;
        categoryNameTxt.text = categoryName;
        categoryChannelNumberTxt.text = categoryChannelNumber;
        // Any Type other than "Live" or "Movie", including the default null, adds no listener, so
        // clicking the row does nothing.
        if (Type == "Live")
        {
            GetComponent<Button>().onClick.AddListener(SetCategoryChannel);
        }
        else if(Type == "Movie")
        {
            GetComponent<Button>().onClick.AddListener(SetMovieChannel);
        }
    }

    void SetCategoryChannel()
    {
        GameController.Instance.CurrentCategories = mCategories;
        // Stores the category's full channel list as the unfiltered set before the panel opens, so
        // filtering can start from it.
        GameController.Instance.Default_availableChannel = mCategories.availableChannel;
        GameController.Instance.OpenChannelListPanel(mCategories);
    }

    void SetMovieChannel()
    {
        GameController.Instance.CurrentCategories = mCategories;
    }
}
