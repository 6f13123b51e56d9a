/*
 * Builds the channel list for the current category and marks one channel as playing. Init stores
 * the chosen channel, sets the title to the category name, and removes the old panels. It then
 * creates one panel per channel and passes the matching panel to CheckCurrentPlayChannel.
 * CheckCurrentPlayChannel uses lastChannelplay so that only one panel has its Play flag set.
 */
using frame8.ScrollRectItemsAdapter.Util.Grid;
using frame8.Logic.Misc.Other;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LiveVideoPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so use it only after this component has woken. A later instance replaces it.
    /// </summary>
    public static LiveVideoPanel Instance;
    [SerializeField]
    private GameObject channelList_Template;
    [SerializeField]
    private Transform channelList_Parent;
    [SerializeField]
    private Text nameOfCategory;
    public AvailableChannel currentChannel;
    [SerializeField]
    private List<GameObject> videoPanel;
    [SerializeField]
    private GameObject lastChannelplay;

    void Awake()
    {
        Instance = this;
    }

    public void Init(AvailableChannel channel)
    {
        currentChannel = channel;

        nameOfCategory.text = "<size=40>" +  GameController.Instance.CurrentCategories.category_name + "</size>";
        
        // Destroy waits until the end of the frame, so childCount does not change and the index
        // loop reaches every old child.
        for (int i = 0; i < channelList_Parent.childCount; i++)
            Destroy(channelList_Parent.GetChild(i).gameObject);

        videoPanel.Clear();

        foreach (AvailableChannel availableChannel in GameController.Instance.CurrentCategories.availableChannel)
        {                     
                GameObject panel = Instantiate(channelList_Template, channelList_Parent);                
                panel.GetComponent<VideoPanelChannel>().Init(availableChannel);
                videoPanel.Add(panel);

                // Panels match by num. If several channels share the current num, each one becomes
                // the playing panel in turn and the last one stays.
                if (currentChannel.num == availableChannel.num)
                {
                    CheckCurrentPlayChannel(panel);
                }                       
        }
    }

    public void CheckCurrentPlayChannel(GameObject obj)
    {
        // Turns off the previous panel's flag before setting the new one, so at most one panel
        // plays.
        if (lastChannelplay != null)
        {
            lastChannelplay.GetComponent<VideoPanelChannel>().Play = false;
            obj.GetComponent<VideoPanelChannel>().Play = true;
            lastChannelplay = obj;
        }
        else
        {
            obj.GetComponent<VideoPanelChannel>().Play = true;
            lastChannelplay = obj;
        }
    }


}
