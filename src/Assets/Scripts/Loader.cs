/*
 * Controls a single loading overlay object. LoaderActivation shows it; Loaderdeactivation hides it
 * at once, or after the given number of seconds by coroutine. A delayed hide still runs even if
 * the loader was shown again in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour
{
    public static Loader Instance;
    [SerializeField]
    private GameObject LoaderObj;

    private void Awake()
    {
        Instance = this;
    }

    public void LoaderActivation()
    {
        LoaderObj.SetActive(true);
    }
    public void Loaderdeactivation()
    {
        LoaderObj.SetActive(false);
    }
    public void Loaderdeactivation(float delayTime)
    {
        StartCoroutine(LoaderDeactivation(delayTime));
    }

    IEnumerator LoaderDeactivation(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        LoaderObj.SetActive(false);
    }
}
