/*
 * A card for one saved user. Init fills its texts from a USERDATA. A left click logs in again with
 * the stored credentials over HTTP, checks the auth and status fields in the reply, and on success
 * hands off to GameController.GetChannels. A right click opens the logout dialog and records the
 * username as currentDeleteUser, which GameController.Delete later removes. The base URL is
 * rebuilt from the stored protocol, host and port.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ManageUser : MonoBehaviour, IPointerClickHandler
{
    private USERDATA userdata;
    [SerializeField]
    private Text nickname_text, Url_txt, userName_text, CreationData;

    public void Init(USERDATA userdata)
    {
        // Clears any onClick listeners on this Button; clicks on the card are handled by
        // OnPointerClick.
        this.GetComponent<Button>().onClick.RemoveAllListeners();
        this.userdata = userdata;
        nickname_text.text = userdata.user_info.nickName;
        Url_txt.text = "URL : " + userdata.server_info.url;
        userName_text.text = "Username : " + userdata.user_info.username;
        CreationData.text = "Created at " + System.Environment.NewLine + userdata.server_info.time_now;
    }

    IEnumerator Login()
    {
        // EscapeDataString percent-encodes the credentials, so characters like & or spaces cannot
        // break the query; for example, a&b becomes a%26b.
        string url = CreateURL() + "/" +
            GameController.Instance.APIhandlerInstance.loginApi + "username=" + System.Uri.EscapeDataString(userdata.user_info.username) + "&password=" + System.Uri.EscapeDataString(userdata.user_info.password);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                GameController.Instance.APIhandlerInstance.logininfo = JsonUtility.FromJson<USERDATA>(www.text);
                // Checks run in order: auth 0, then status "Expired", then any status other than
                // "Active", which shows the server's message. The reply is stored in
                // APIhandler.logininfo even when login fails.
                if (GameController.Instance.APIhandlerInstance.logininfo.user_info.auth == 0)
                {
                    ErrorManager.Instance.showError("Invalid Username or Password ! please try again");
                    // Yields once more and then reaches the end of the coroutine; nothing else
                    // runs.
                    yield return www.error;
                }
                else if (GameController.Instance.APIhandlerInstance.logininfo.user_info.status == "Expired")
                {
                    ErrorManager.Instance.showError("Your account status has expired!");
                    yield return www.error;
                }
                else if (GameController.Instance.APIhandlerInstance.logininfo.user_info.status != "Active")
                {
                    ErrorManager.Instance.showError(GameController.Instance.APIhandlerInstance.logininfo.user_info.message);
                    yield return www.error;
                }
                else
                {
                    // Passes the base URL, not the login URL. isRefresh false lets cached channel
                    // data be used when present.
                    GameController.Instance.GetChannels(userdata.user_info.username, CreateURL(), false);
                }
            }
            else
            {
                // Network or HTTP error text is shown as is.
                ErrorManager.Instance.showError(www.error);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Other buttons, such as middle, are ignored.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            StartCoroutine(Login());
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            GameController.Instance.logout.SetActive(true);
            GameController.Instance.currentDeleteUser = userdata.user_info.username;
        }
    }

    private string CreateURL()
    {
        if(userdata.server_info.server_protocol == "http")
        {
            return "http://" + userdata.server_info.url + ":" + userdata.server_info.port;
        }
        else
        {
            return "https://" + userdata.server_info.url + ":" + userdata.server_info.port;
        }
    }
}
