/*
 * Feeds a recycling scroll list of movies, series or episodes and loads a poster for each item
 * shown. An Init overload stores its source array in _Params and sets typeOfChannel.
 * UpdateViewsHolder then uses that value to pick the array and the image URL for each item index.
 * A poster is read from a PNG cache in persistentDataPath if the file exists. Otherwise it is
 * downloaded, scaled to 120x120 and saved there. posterTextures keeps one texture per Image so a
 * replaced one is destroyed.
 */
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using frame8.ScrollRectItemsAdapter.Util;
using frame8.ScrollRectItemsAdapter.Util.Drawer;
using frame8.ScrollRectItemsAdapter.Util.ExpandCollapseOnClick;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter
{
    /// <summary>
    /// The SRIA base creates and recycles the MovieItemViewsHolder instances. ISizeChangesHandler
    /// lets resize requests from an item reach the layout.
    /// </summary>
    public class IPTVScroolView_MovieCategory : SRIA<MyParams, MovieItemViewsHolder>, ISizeChangesHandler
	{
		/// <summary>
		/// Raised after an item is added or removed, or the count is reset.
		/// </summary>
		public UnityEvent OnItemsUpdated;
        /// <summary>
        /// Holds "Movie", "Series" or "Episode". Any other value falls into the episode branch of
        /// UpdateViewsHolder.
        /// </summary>
        public string typeOfChannel;
        //Poster texture each image shows, destroyed when it shows another
        Dictionary<Image, Texture2D> posterTextures = new Dictionary<Image, Texture2D>();

        /// <summary>
        /// Each Init replaces only its own array, so arrays from earlier calls stay in _Params.
        /// typeOfChannel decides which one is read.
        /// </summary>
        public void Init(AvailableChannel[] avaiableChannel)
        {           
            _Params.avaiableChannel = avaiableChannel;
            typeOfChannel = "Movie";
        }

        public void Init(AvailableChannel_Stream[] availableChannel_Streams)
        {
            _Params.avaiableChannel_Stream = availableChannel_Streams;
            typeOfChannel = "Series";
        }
        public void Init(Episode[] availableEpisode)
        {
            _Params.availableEpisode = availableEpisode;
            typeOfChannel = "Episode";
        }

        protected override void Start()
        {         
            // The lazy Data list calls this creator to build the model for an index when it needs
            // one.
            _Params.NewModelCreator = (index) => { return CreateNewModel(index); };
            base.Start();            
            FindObjectOfType<ScreenHandler>().Init(this, true, true, true, true, true);
        }

		protected override MovieItemViewsHolder CreateViewsHolder(int itemIndex)
		{
			var instance = new MovieItemViewsHolder();
			instance.Init(_Params.itemPrefab, itemIndex, true, true);
			return instance;
		}

        /// <summary>
        /// Runs for both new and recycled holders. ItemIndex indexes the chosen array directly, so
        /// that array must have an entry for every item.
        /// </summary>
        protected override void UpdateViewsHolder(MovieItemViewsHolder newOrRecycled)
        {
            ExampleItemModel model = _Params.Data[newOrRecycled.ItemIndex];
            // Stops the poster load left over from this holder's previous item, so a late download
            // cannot put an old poster on the reused view.
            if (newOrRecycled.posterLoad != null)
                StopCoroutine(newOrRecycled.posterLoad);
            if (typeOfChannel == "Movie")
            {
                newOrRecycled.moviePoster.Init(_Params.avaiableChannel[newOrRecycled.ItemIndex]);
                // With no icon URL, the poster is cleared and the image hidden instead of loaded.
                if (string.IsNullOrEmpty(_Params.avaiableChannel[newOrRecycled.ItemIndex].stream_icon))
                {
                    newOrRecycled.moviePoster.SetMoviePoster(null);
                    newOrRecycled.movieImg.gameObject.SetActive(false);
                }
                else
                    newOrRecycled.posterLoad = StartCoroutine(GetSprite_MoviePoster(_Params.avaiableChannel[newOrRecycled.ItemIndex].stream_icon, newOrRecycled.movieImg));
            }
            else if(typeOfChannel == "Series")
            {
                newOrRecycled.moviePoster.Init(_Params.avaiableChannel_Stream[newOrRecycled.ItemIndex]);
                if (string.IsNullOrEmpty(_Params.avaiableChannel_Stream[newOrRecycled.ItemIndex].cover))
                {
                    newOrRecycled.moviePoster.SetMoviePoster(null);
                    newOrRecycled.movieImg.gameObject.SetActive(false);
                }
                else
                    newOrRecycled.posterLoad = StartCoroutine(GetSprite_MoviePoster(_Params.avaiableChannel_Stream[newOrRecycled.ItemIndex].cover, newOrRecycled.movieImg));
            }
            else
            {
                newOrRecycled.moviePoster.Init(_Params.availableEpisode[newOrRecycled.ItemIndex]);
                // Every episode shows the cover of GameController's current series, not an image
                // of its own.
                newOrRecycled.posterLoad = StartCoroutine(GetSprite_MoviePoster(GameController.Instance.currentAvailableChannel_Stream.cover, newOrRecycled.movieImg));
            }
        }

		/// <summary>
		/// Returns false when the item is not visible, so the request is not applied. The freeze
		/// toggle decides which edge stays fixed during the resize.
		/// </summary>
		bool ISizeChangesHandler.HandleSizeChangeRequest(RectTransform rt, float newSize)
		{
			var vh = GetItemViewsHolderIfVisible(rt);
			if (vh == null)
				return false;

			RequestChangeItemSizeAndUpdateLayout(vh, newSize, DrawerCommandPanel.Instance.freezeItemEndEdgeToggle.isOn, true);
			return true;
		}
		public void OnExpandedStateChanged(RectTransform rt, bool expanded)
		{
			var vh = GetItemViewsHolderIfVisible(rt);
			// The expanded state is stored in the item's model, not in the views holder.
			if (vh != null)
				_Params.Data[vh.ItemIndex].expanded = expanded;
		}
        #region start call
        void OnAddItemRequested() 
		{
			// Using Count as the index appends the new item at the end of both the data and the
			// adapter.
			var newItemIndex = _Params.Data.Count;
			_Params.Data.Insert(newItemIndex, 1);
			InsertItems(newItemIndex, 1);
			if (OnItemsUpdated != null)
				OnItemsUpdated.Invoke();
		}

		void OnRemoveItemRequested(bool fromEnd)
		{
			var count = _Params.Data.Count;
			// With an empty list there is nothing to remove and no event is raised.
			if (count == 0)
				return;
			// With 3 items, fromEnd true removes index 2; false removes index 0.
			var index = fromEnd ? count - 1 : 0;
			_Params.Data.RemoveAt(index);
			RemoveItems(index, 1);
			if (OnItemsUpdated != null)
				OnItemsUpdated.Invoke();
		}

		public void OnItemCountChangeRequested(int newCount)
		{
			// Unity cannot start a coroutine on an inactive object, so the request is ignored
			// while this is hidden.
			if (gameObject.activeInHierarchy)
				StartCoroutine(FetchItemModelsFromServer(newCount, () => { OnReceivedNewModels(newCount); }));
		}

		void OnReceivedNewModels(int newCount)
		{
			// Data is cleared and sized to newCount, then ResetItems rebuilds the adapter with
			// that count.
			_Params.Data.Clear();
			_Params.Data.InitWithNewCount(newCount);
			ResetItems(_Params.Data.Count);
			if (OnItemsUpdated != null)
				OnItemsUpdated.Invoke();
		}

		IEnumerator FetchItemModelsFromServer(int count, Action onDone)
		{
			// Only waits one second and then calls onDone; nothing is fetched.
			yield return new WaitForSeconds(1f); // simulate delay
			onDone();
		}
        #endregion start call

        ExampleItemModel CreateNewModel(int itemIdex)
        {
            // Every model gets the same title and uses the prefab size as its collapsed size.
            return new ExampleItemModel { title = "Item ", nonExpandedSize = _Params.ItemPrefabSize };
        }


        /// <summary>
        /// Bilinear resample: each target pixel samples the source at normalized coordinates. For a
        /// 120-wide target, pixel index 250 gives x = 250 % 120 = 10 and y = 250 / 120 = 2, so it
        /// samples at (10/120, 2/120). The result has mipmaps, which Apply regenerates.
        /// </summary>
        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

            Color[] rpixels = result.GetPixels(0);
            float incX = (1.0f / targetWidth);
            float incY = (1.0f / targetHeight);
            for (int px = 0; px < rpixels.Length; px++)
            {
                rpixels[px] = source.GetPixelBilinear(incX * (px % targetWidth), incY * Mathf.Floor(px / targetWidth));
            }
            result.SetPixels(rpixels, 0);
            result.Apply();
            return result;
        }
        IEnumerator GetSprite_MoviePoster(string url, Image movieimg)
        {
            // The cache check and the file read below build the same file name, so a URL saved
            // once is loaded from disk after that.
            if(!GetImagesFromResources(url))
            {          
                WWW www = new WWW(url);
                yield return www;
                // A response counts as an image only if there is no error and the body is not
                // empty.
                if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text) )
                {
                    Texture2D poster = ScaleTexture(www.texture, 120, 120);
                    SetPosterTexture(movieimg, poster);
                    // The sprite covers the whole 120x120 texture, with its pivot at the
                    // bottom-left corner.
                    movieimg.sprite = Sprite.Create(poster, new Rect(0, 0, 120, 120), new Vector2(0, 0));
                    movieimg.gameObject.SetActive(true);

                    // The scaled texture is what gets saved, so cached posters are already
                    // 120x120.
                    StartCoroutine(SaveImageInResources(poster ,url));
                    yield return new WaitForSeconds(0);
                }
                // Disposed whether or not the download succeeded.
                www.Dispose();
            }
            else
            {
                // Same name mapping as ResolvePath.
                string filePath = url.Replace("/", string.Empty);
                filePath = filePath.Replace(".", string.Empty);
                filePath = filePath.Replace(":", string.Empty);
                filePath = filePath + ".png";               
                
                byte[] resources = File.ReadAllBytes(Application.persistentDataPath + "/" + filePath);
               
                // LoadImage resizes the texture to the stored PNG, so the 50x50 starting size does
                // not last.
                Texture2D texture = new Texture2D(50, 50);
                texture.LoadImage(resources);
                texture.Apply();
                SetPosterTexture(movieimg, texture);

                movieimg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));               
                movieimg.gameObject.SetActive(true);
                yield return new WaitForSeconds(0);
            }
        }
        /// <summary>
        /// Destroys the texture this Image showed before and records the new one, so each Image
        /// keeps at most one poster texture alive.
        /// </summary>
        void SetPosterTexture(Image movieimg, Texture2D texture)
        {
            Texture2D shown;
            if (posterTextures.TryGetValue(movieimg, out shown))
                Destroy(shown);
            posterTextures[movieimg] = texture;
        }
        /// <summary>
        /// Frees every poster texture still recorded when the list is destroyed.
        /// </summary>
        void OnDestroy()
        {
            foreach (Texture2D texture in posterTextures.Values)
                Destroy(texture);
        }
        private bool GetImagesFromResources(string fileName)
        {          
            if (!File.Exists(ResolvePath(fileName)))
            {          
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes only when no cached file exists, so an existing PNG is never overwritten.
        /// </summary>
        IEnumerator SaveImageInResources(Texture2D tex, string fileName)
        {
            byte[] bytes = tex.EncodeToPNG();
            if (!File.Exists(ResolvePath(fileName)))
            {                               
                FileStream file = File.Open(ResolvePath(fileName), FileMode.OpenOrCreate);
                BinaryWriter binary = new BinaryWriter(file);
                binary.Write(bytes);
                binary.Close();
                file.Close();
                yield return new WaitForEndOfFrame();
            }       
        }       
        private string ResolvePath(string fileName)
        {           
            fileName = fileName.Replace("/", string.Empty);
            fileName = fileName.Replace(".", string.Empty);
            fileName = fileName.Replace(":", string.Empty);
            return Application.persistentDataPath + "/" + fileName + ".png";
        }
    }

    /// <summary>
    /// State for one list item. Its color is picked at random once, when the model is created.
    /// </summary>
    public class ExampleItemModel
    {
        public string title;
		public int icon1Index;
		public int icon2Index;

		public bool expanded;
		public float nonExpandedSize;
		public readonly Color color = Utils.GetRandomColor(false);
    }

    /// <summary>
    /// Holds the three source arrays plus EpisodeInfo. A list reads only the one chosen by
    /// typeOfChannel.
    /// </summary>
    [Serializable]
	public class MyParams : BaseParamsWithPrefabAndLazyData<ExampleItemModel>
    {
        public AvailableChannel[] avaiableChannel;
        public AvailableChannel_Stream[] avaiableChannel_Stream;
        public Episode[] availableEpisode;
        public EpisodeInfo[] EpisodeInfo;
        public int initialSimulatedServerDelay;
        public void Init(AvailableChannel[] avaiableChannel)
        {
            this.avaiableChannel = avaiableChannel;
        }
        public void Init(AvailableChannel_Stream[] avaiableChannel_Stream)
        {
            this.avaiableChannel_Stream = avaiableChannel_Stream;
        }
        public void Init(Episode[] availableEpisode)
        {
            this.availableEpisode = availableEpisode;
        }
        public void Init(EpisodeInfo[] availableInfo)
        {
            this.EpisodeInfo = availableInfo;
        }
    }
}
