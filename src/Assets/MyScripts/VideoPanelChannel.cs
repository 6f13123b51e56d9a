/*
 * Drives one channel entry in a live-TV list. It shows the channel name and an icon that is either
 * cached or downloaded, and on a click or on next/previous it builds a stream URL and restarts the
 * shared player held by GameController. Init must run first, because it sets mChannel and hooks
 * the button click to SetVideo. Playback routines stop the player, wait until the end of the
 * frame, write VideoPaths[0] and then call Play. The channel position is shared state in
 * GameController.Instance.channelIndex, which indexes the current category's availableChannel
 * list. Icons are cached as PNG files in persistentDataPath, under a name that ResolvePath derives
 * from the URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VideoPanelChannel : MonoBehaviour
{

    #region Declaration
    /// <summary>
    /// Backing field of Play; set it through the property so the button, the font and playBtn stay
    /// in step.
    /// </summary>
    [SerializeField] private bool play;
    [SerializeField] private GameObject playBtn;
    /// <summary>
    /// Channel this panel plays. Init sets it, and next/previous navigation replaces it, after
    /// which SetVideo also plays the new channel.
    /// </summary>
    private AvailableChannel mChannel;

    [SerializeField] private Text Name;
    [SerializeField] private Image Img;
    [SerializeField] Font[] fonts;

    //variable for mute
    bool blnMute;
    /// <summary>
    /// Handle of the last PlayVideo routine, so a repeated click cancels a pending one before
    /// starting another.
    /// </summary>
    Coroutine playRoutine;
    #endregion

    #region Unity Methods



    public bool Play
    {
        get
        {
            return play;
        }

        // Playing shows playBtn, disables clicking and uses fonts[1]. Stopped hides playBtn,
        // re-enables the button and uses fonts[0], so fonts needs at least two entries.
        set
        {
            play = value;
            playBtn.SetActive(play);
            GetComponent<Button>().interactable = !play;

            if (play)
            {
                Name.font = fonts[1];
            }
            else
            {
                Name.font = fonts[0];
            }
        }
    }
    #endregion
    public void Init(AvailableChannel channel)
    {
     
        mChannel = channel;
        Name.text = channel.name;
     // An empty icon URL skips loading and keeps whatever sprite Img already has.
     if(!String.IsNullOrEmpty(mChannel.stream_icon))
       StartCoroutine( GetSprite(mChannel.stream_icon));
       
        GetComponent<Button>().onClick.AddListener(SetVideo);
    }

    #region Private Methods

    private void SetVideo()
    {
        // IndexOf gives -1 if the channel is not in the current category; the next PlayNextChannel
        // then starts at index 0.
        GameController.Instance.channelIndex =
            GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);

        if (playRoutine != null)
            StopCoroutine(playRoutine);
        // The player is stopped at once, while the new path is written only after the end of the
        // frame, in PlayVideo.
        GameController.Instance.vlcPlayer.StopVideo();
        playRoutine = StartCoroutine(PlayVideo());
    }

    IEnumerator PlayVideo()
    {
        yield return new WaitForEndOfFrame();
        GameController.Instance.vlcPlayer.VideoPaths[0] = CreateLiveVideoURL(
            mChannel.stream_id.ToString(),
            "live",
            "ts");

        LiveVideoPanel.Instance.CheckCurrentPlayChannel(gameObject);

        GameController.Instance.vlcPlayer.Play();
    }

    #endregion
    #region Public Methods

    public void PlayNextChannel()
    {
        GameController.Instance.channelIndex++;
        // Example with 5 channels: index 3 becomes 4 and plays. Index 4 becomes 5, fails this
        // check and is set back to 4, so nothing new plays at the end of the list.
        if (GameController.Instance.CurrentCategories.availableChannel.Count >
            GameController.Instance.channelIndex)
        {
            mChannel = GameController.Instance.CurrentCategories.availableChannel[
                GameController.Instance.channelIndex];
            SetNextVideo();
        }
        else
        { 
            GameController.Instance.channelIndex =
            GameController.Instance.CurrentCategories.availableChannel.Count - 1;
        }
    }

    public void PlayPreviousChannel()
    {
        GameController.Instance.channelIndex--;
        // At the first channel, index 0 drops to -1 and is clamped back to 0 without playing
        // anything.
        if (GameController.Instance.channelIndex < 0)
        {
            GameController.Instance.channelIndex = 0;
        }
        else
        {
            mChannel = GameController.Instance.CurrentCategories.availableChannel[
                GameController.Instance.channelIndex];
            SetNextVideo();
        }
    }

    #endregion
    #region Private Methods

    private void SetNextVideo()
    {
        // Recomputes the index from mChannel; if the same channel is listed twice, IndexOf returns
        // its first position.
        GameController.Instance.channelIndex =
            GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);

        // Stops every coroutine on this panel, including a pending icon download or save, not only
        // playback.
        StopAllCoroutines();
        GameController.Instance.vlcPlayer.StopVideo();
        StartCoroutine(PlayNextVideo());
    }

    IEnumerator PlayNextVideo()
    {
        yield return new WaitForEndOfFrame();
        GameController.Instance.vlcPlayer.VideoPaths[0] = CreateLiveVideoURL(
            mChannel.stream_id.ToString(),
            "live",
            "ts");

        // Unlike PlayVideo, this refreshes LiveVideoPanel with the new channel instead of passing
        // this panel's object.
        LiveVideoPanel.Instance.Init(mChannel);
        GameController.Instance.vlcPlayer.Play();
    }

    private string CreateLiveVideoURL(string streamID, string api, string extension)
    {
        // Only the exact string "http" selects plain HTTP; any other value, including null or
        // "HTTP", gives https.
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" +
                  GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" +
                    Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" +
                     Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" +
                  GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" +
                    Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" +
                     Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
    }
    #endregion

    #region Image And Files Methods

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // The target keeps the source's format and has mipmaps; its GetPixels(0) array is used
        // only for its length and is overwritten below.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Index px maps to column px % targetWidth and row px / targetWidth, sampled at that
            // fraction of the source. With width 120, px 241 gives column 1 and row 2, so u =
            // 1/120 and v = 2/120.
            rpixels[px] = source.GetPixelBilinear(incX * (px % targetWidth),
                incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /*---------->>  Coroutine to get sprite <<----------*/
    IEnumerator GetSprite(string url)
    {
        // if the image not resource get from server and save it in resource
        if (!GetImagesFromResources(url))
        {
            // if the image resource not exist get image from url
            
            WWW www = new WWW(url);
            yield return www;
            // A request with no error but an empty body leaves Img unchanged and caches nothing.
            if (String.IsNullOrEmpty(www.error) && !String.IsNullOrEmpty(www.text))
            {
                // Pivot (0,0) puts the sprite's origin at its bottom-left corner.
                Img.sprite = Sprite.Create(ScaleTexture(www.texture, 120, 120), new Rect(0, 0, 120, 120), new Vector2(0, 0));

                //  save image for next time
                StartCoroutine(SaveImageInResources(ScaleTexture(www.texture, 120, 120), url));
            }
            www.Dispose();
        }
        else
        {
            // if resource exist set image from resource
            string filePath = url.Replace("/", string.Empty);
            filePath = filePath.Replace(".", string.Empty);
            filePath = filePath.Replace(":", string.Empty);
            filePath = filePath.Replace("=", string.Empty);
            filePath = filePath.Replace("?", string.Empty);
            filePath = filePath + ".png";
            var fileData = File.ReadAllBytes(Application.persistentDataPath + "/" + filePath);
            // LoadImage replaces this 50x50 size with the file's own dimensions.
            Texture2D tex = new Texture2D(50, 50);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimentions.
            tex.Apply();
            Img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }


    }

    /*---------->>  check if file is exist or not. <<----------*/
    bool GetImagesFromResources(string fileName)
    {
        
       if (!File.Exists(ResolvePath(fileName)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /*---------->>  Coroutine to save image in Resources <<----------*/
    IEnumerator SaveImageInResources(Texture2D tex, string fileName)
    {
        var imagebytes = tex.EncodeToPNG();

        // Writes only when no cached file exists yet, so an existing icon is never overwritten.
        // The PNG is encoded even when the write is skipped.
        if (!File.Exists(ResolvePath(fileName)))
        {
            var file = File.Open(ResolvePath(fileName), FileMode.OpenOrCreate);
            var binary = new BinaryWriter(file);
            binary.Write(imagebytes);
            binary.Close();
            file.Close();
            // The file is written synchronously above; this yield only ends the coroutine one
            // frame later.
            yield return new WaitForEndOfFrame();
        }
    }

    /*---------->>  resolve path and return full path of file <<----------*/
    string ResolvePath(string fileName)
    {
        // Strips "/", ".", ":", "=" and "?" to make a flat file name; for example, a/b.c?d=e
        // becomes abcde.png. Inputs that differ only in these characters share one cache file.
        string filePath = fileName.Replace("/", string.Empty);
        filePath = filePath.Replace(".", string.Empty);
        filePath = filePath.Replace(":", string.Empty);
        filePath = filePath.Replace("=", string.Empty);
        filePath = filePath.Replace("?", string.Empty);
        
        return Application.persistentDataPath + "/" + filePath + ".png";
    }
#endregion
    #region vlc
    /// <summary>
    /// Volume and mute calls go straight to the shared player; this panel keeps no volume state.
    /// </summary>
    public void VolIncrease()
    {
        GameController.Instance.vlcPlayer.VolumeUp();

    }
    public void VolDecrease()
    {

        GameController.Instance.vlcPlayer.VolumeDown();

    }
    public void VolMute()
    {
      
        GameController.Instance.vlcPlayer.ToggleMute();
 
    }

    #endregion
}
