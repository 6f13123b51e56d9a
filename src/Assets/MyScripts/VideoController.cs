/*
 * Keeps one static reference to itself and toggles the play/pause sprite of a single button. A
 * click only flips play and swaps between play_pause[0] for playing and play_pause[1] for paused.
 * Stop resets the button to the playing state.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DateTime = System.DateTime;

public class VideoController : MonoBehaviour
{
    #region Declaration

    /// <summary>
    /// Set in Awake, so if several instances exist, the last one awakened is kept.
    /// </summary>
    public static VideoController Instance;

    [SerializeField] private PlayVLC vlcPlayerInstance;
    [SerializeField] public GameObject ToggleButtonVlc;

    [SerializeField] public Sprite[] play_pause;

    public bool play;
  #endregion

   private void Awake()
    {
        Instance = this;
    }

      private void Start()
    {

        play = true;

        ToggleButtonVlc.GetComponent<Button>().onClick.AddListener(OnToggleUI);
    }

    private void OnToggleUI()
    {

        play = !play;

        if (play)
        {
            ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[0];
        }
        else
        {
              ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[1];
        }
    }

    public void Stop()
    {
        play = true;
         ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[0];
    }

    #region vlc

    void StartPlayback()
    {
        GameController.Instance.vlcPlayer_Mov.Play();

     

        GameController.Instance.vlcPlayer_Mov.StopVideo();
    }

    #endregion
}
