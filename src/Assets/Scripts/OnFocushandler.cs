/*
 * Empties the attached InputField each time its object is enabled.
 */
using UnityEngine;

public class OnFocushandler : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<UnityEngine.UI.InputField>().text = string.Empty;
    }
}
