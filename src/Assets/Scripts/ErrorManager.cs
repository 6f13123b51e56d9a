/*
 * Shows a timed error banner. showError always replaces the text; if the tween panel is closed, it
 * opens the panel and starts a coroutine that closes it 1.5 seconds later. While the banner is
 * open, further calls only swap the text and do not extend its time on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ErrorManager : MonoBehaviour
{
    public static ErrorManager Instance;
    [SerializeField]
    private EasyTween mErrorTween;
    [SerializeField]
    private Text errorText;
    private string LoginError_notFillCredinitial = "Please Enter The Credentials !!";
    public string LoginError_TokenMsgFailed;
    public string AskQuestionError;

    private void Awake()
    {
        Instance = this;
    }

    public void showError(string error)
    {

        errorText.text = error;
        if (!mErrorTween.IsObjectOpened())
        {
            mErrorTween.OpenCloseObjectAnimation();
            // Cancels any earlier close timer so that only one pending close runs.
            StopAllCoroutines();
            StartCoroutine(AfterSomeTime());
        }
    }

    IEnumerator AfterSomeTime()
    {
        yield return new WaitForSeconds(1.5f);
        mErrorTween.OpenCloseObjectAnimation();
    }
}
