/*
 * Shows the manage-user UI only when the PlayerLoginOnce preference is 1 and at least one stored
 * user exists. Every other case hides it. On first run the key is created as 0, so the UI stays
 * hidden until the value becomes 1.
 */
using UnityEngine;

public class ManageUserhandler : MonoBehaviour
{
    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey("PlayerLoginOnce"))
        {
            FindObjectOfType<UIController>().ManageUserVisiablity(false);
            PlayerPrefs.SetInt("PlayerLoginOnce", 0);
        }

        if(PlayerPrefs.GetInt("PlayerLoginOnce") == 1)
        {
            if (DataHandler.GetUsersdata().Count > 0)
            {
                FindObjectOfType<UIController>().ManageUserVisiablity(true);
            }
            else
            {
                FindObjectOfType<UIController>().ManageUserVisiablity(false);
            }
        }
        else
        {
            FindObjectOfType<UIController>().ManageUserVisiablity(false);
        }
    }
}
