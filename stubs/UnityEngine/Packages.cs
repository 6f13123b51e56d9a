// Stand-ins for the Asset Store packages the scripts use: the frame8 Optimized ScrollView Adapter (SRIA),
// the PlayVLC video player (a device: it keeps and shows what it plays, and fetches nothing), EasyTween,
// MaterialUI and PathologicalGames. Called members only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public interface ISRIA { }

    public interface ISizeChangesHandler
    {
        bool HandleSizeChangeRequest(RectTransform rt, float newSize);
    }

    /// <summary>Item models made on first access through NewModelCreator.</summary>
    public class LazyList<T> where T : class
    {
        readonly List<T> items = new List<T>();
        readonly Func<int, T> creator;
        public LazyList(Func<int, T> creator) { this.creator = creator; }

        public int Count { get { return items.Count; } }
        public T this[int index] { get { return items[index] ?? (items[index] = creator(index)); } }
        public void Insert(int index, int count) { items.InsertRange(index, new T[count]); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public void Clear() { items.Clear(); }
        public void InitWithNewCount(int count) { items.Clear(); Insert(0, count); }
    }

    [Serializable]
    public class BaseParamsWithPrefabAndLazyData<TItemModel> where TItemModel : class
    {
        public RectTransform itemPrefab;
        public float ItemPrefabSize;
        [NonSerialized] public Func<int, TItemModel> NewModelCreator;
        [NonSerialized] public LazyList<TItemModel> Data;

        public BaseParamsWithPrefabAndLazyData() { Data = new LazyList<TItemModel>(index => NewModelCreator(index)); }
    }

    public class BaseItemViewsHolder
    {
        public RectTransform root;
        public int ItemIndex;

        public void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject, bool callCollectViews)
        {
            root = (RectTransform)UnityEngine.Object.Instantiate(rootPrefab.gameObject).transform;
            ItemIndex = itemIndex;
            if (activateRootGameObject) root.gameObject.SetActive(true);
            if (callCollectViews) CollectViews();
        }

        public virtual void CollectViews() { }
    }

    /// <summary>A list of item views under this object: each item made by CreateViewsHolder and filled by UpdateViewsHolder.</summary>
    public abstract class SRIA<TParams, TItemViewsHolder> : MonoBehaviour, ISRIA
        where TParams : class, new() where TItemViewsHolder : BaseItemViewsHolder
    {
        [SerializeField] protected TParams _Params;
        readonly List<TItemViewsHolder> items = new List<TItemViewsHolder>();

        public TParams Parameters { get { return _Params; } }

        protected virtual void Start() { }
        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);
        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

        public void ResetItems(int itemsCount)
        {
            RemoveItems(0, items.Count);
            InsertItems(0, itemsCount);
        }

        /// <summary>
        /// In this stub every item gets its own view at once. SRIA makes views only for visible
        /// items and recycles them while scrolling.
        /// </summary>
        public void InsertItems(int index, int itemsCount)
        {
            for (int i = index; i < index + itemsCount; i++)
            {
                var holder = CreateViewsHolder(i);
                holder.root.SetParent(transform);
                items.Insert(i, holder);
            }
            Renumber();
            for (int i = index; i < index + itemsCount; i++) UpdateViewsHolder(items[i]);
        }

        public void RemoveItems(int index, int itemsCount)
        {
            for (int i = index; i < index + itemsCount; i++) Destroy(items[i].root.gameObject);
            items.RemoveRange(index, itemsCount);
            Renumber();
        }

        void Renumber() { for (int i = 0; i < items.Count; i++) items[i].ItemIndex = i; }

        /// <summary>
        /// Because every item has a view here, any holder with that root is found, whether on
        /// screen or not.
        /// </summary>
        public TItemViewsHolder GetItemViewsHolderIfVisible(RectTransform withRoot) { return items.Find(h => h.root == withRoot); }

        /// <summary>
        /// This is empty in this stub, so item sizes never change. SRIA resizes the item and lays
        /// out the list again.
        /// </summary>
        public void RequestChangeItemSizeAndUpdateLayout(TItemViewsHolder withRoot, float requestedSize, bool itemEndEdgeStationary = false, bool computeVisibility = true) { }
    }
}

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>The component of type T on the child at the given path.</summary>
        public static bool GetComponentAtPath<T>(this Transform transform, string path, out T component) where T : Component
        {
            var child = transform.Find(path);
            component = child != null ? child.GetComponent<T>() : null;
            return component != null;
        }
    }
}

namespace frame8.ScrollRectItemsAdapter.Util
{
    public static class Utils
    {
        static readonly System.Random random = new System.Random();
        public static Color GetRandomColor(bool fullAlpha) { return new Color((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble(), fullAlpha ? 1f : (float)random.NextDouble()); }
    }
}

namespace frame8.ScrollRectItemsAdapter.Util.Drawer
{
    public class DrawerCommandPanel : MonoBehaviour
    {
        public static DrawerCommandPanel Instance;
        public Toggle freezeItemEndEdgeToggle;
    }
}

// Namespaces that the scripts name in their usings and take nothing from.
namespace frame8.ScrollRectItemsAdapter.Util.ExpandCollapseOnClick { public static class NamespaceMarker { } }
namespace frame8.ScrollRectItemsAdapter.Util.Grid { public static class NamespaceMarker { } }
namespace frame8.ScrollRectItemsAdapter.BasicExample { public static class NamespaceMarker { } }
namespace frame8.ScrollRectItemsAdapter.UtilitiesForUOTScrollView.ExamplesCommon { public static class NamespaceMarker { } }
namespace frame8.Logic.Examples { public static class NamespaceMarker { } }
namespace frame8.Logic.Misc.Visual.UI.MyGridLayoutGroup { public static class NamespaceMarker { } }
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT { public static class NamespaceMarker { } }
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT.CommonOptionalComponents { public static class NamespaceMarker { } }
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT.CommonPoolComponents { public static class NamespaceMarker { } }
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.UOT._DemosCommon { public static class NamespaceMarker { } }
namespace PathologicalGames { public static class NamespaceMarker { } }

namespace MaterialUI
{
    public class MaterialInputField : MonoBehaviour { }
    public class RippleData { }
    public class OptionDataList { }
}

/// <summary>The VLC video player: keeps what it is given to play, its state, volume and mute.</summary>
public class PlayVLC : MonoBehaviour
{
    public string[] VideoPaths = new string[1];
    public bool playing;
    public string nowPlaying = "";
    public int volume = 100;
    public bool muted;

    public void Play() { nowPlaying = VideoPaths[0]; playing = true; }
    public void StopVideo() { playing = false; }
    public void VolumeUp() { volume = Mathf.Clamp(volume + 10, 0, 200); }
    public void VolumeDown() { volume = Mathf.Clamp(volume - 10, 0, 200); }
    public void ToggleMute() { muted = !muted; }
}

/// <summary>The VLC seek bar; the scripts only hold a field of this type.</summary>
public class VideoSeek : MonoBehaviour { }

/// <summary>EasyTween's open and close animation, here shown or hidden at once.</summary>
public class EasyTween : MonoBehaviour
{
    public bool IsObjectOpened() { return gameObject.activeSelf; }
    /// <summary>
    /// EasyTween animates opening and closing, while this stub switches the object's active state
    /// at once.
    /// </summary>
    public void OpenCloseObjectAnimation() { gameObject.SetActive(!gameObject.activeSelf); }
}
