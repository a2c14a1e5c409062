// Stand-in for the Xamarin.AndroidX widgets (AppCompat widgets, RecyclerView, ViewPager, DrawerLayout, SwipeRefreshLayout, CardView): they keep what is set on them; a RecyclerView holds one item view per adapter item and a ViewPager instantiates its pages.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A toolbar: it keeps its title.</summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>A search box: SetQuery keeps the text and raises QueryTextChange (and QueryTextSubmit when asked).</summary>
    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Query { get; private set; } = "";

        public string QueryHint { get; set; }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, Query));
            if (submit)
            {
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query));
            }
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }

            public string Query { get; }
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>A list of item views: it holds one view holder per adapter item, rebuilt whenever the adapter reports a change.</summary>
    public class RecyclerView : ViewGroup
    {
        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly List<ItemTouchHelper> _touchHelpers = new List<ItemTouchHelper>();
        private Adapter _adapter;
        private LayoutManager _layoutManager;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Adapter GetAdapter() => _adapter;

        public void SetAdapter(Adapter adapter)
        {
            _adapter?.Observers.Remove(this);
            _adapter = adapter;
            adapter?.Observers.Add(this);
            LayoutItems();
        }

        /// <summary>The layout manager is kept; items are not laid out on a screen.</summary>
        public virtual void SetLayoutManager(LayoutManager layout) => _layoutManager = layout;

        public bool HasFixedSize { get; set; }

        /// <summary>
        /// The position is ignored in this stub, unlike RecyclerView, which scrolls to bring that
        /// item into view.
        /// </summary>
        public void ScrollToPosition(int position)
        {
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            lock (_holders) return _holders.FirstOrDefault(h => h.AdapterPosition == position);
        }

        /// <summary>Acts as a swipe on the item at the position for each attached ItemTouchHelper.</summary>
        public void SwipeItem(int position, int direction)
        {
            foreach (var helper in _touchHelpers.ToArray())
            {
                helper.TouchCallback.OnSwiped(FindViewHolderForAdapterPosition(position), direction);
            }
        }

        internal void AttachTouchHelper(ItemTouchHelper helper) => _touchHelpers.Add(helper);

        /// <summary>
        /// Every item gets a new view holder, bound once and added as a child view, each time the
        /// adapter changes. The real RecyclerView creates holders only for the visible items and
        /// recycles them while scrolling.
        /// </summary>
        internal void LayoutItems()
        {
            RemoveAllViews();
            lock (_holders) _holders.Clear();
            var count = _adapter?.ItemCount ?? 0;
            for (var position = 0; position < count; position++)
            {
                var holder = _adapter.OnCreateViewHolder(this, _adapter.GetItemViewType(position));
                holder.AdapterPosition = position;
                _adapter.OnBindViewHolder(holder, position);
                lock (_holders) _holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        /// <summary>Supplies the items: NotifyDataSetChanged lays the lists out again.</summary>
        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Observers = new List<RecyclerView>();

            protected Adapter()
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged()
            {
                foreach (var view in Observers.ToArray())
                {
                    view.LayoutItems();
                }
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }

        public int Orientation { get; set; } = Vertical;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    /// <summary>Swipe and drag support: it keeps its callback; RecyclerView.SwipeItem acts as a swipe.</summary>
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Left = 4;
        public const int Right = 8;

        public ItemTouchHelper(Callback callback)
        {
            TouchCallback = callback;
        }

        internal Callback TouchCallback { get; }

        public void AttachToRecyclerView(RecyclerView recyclerView) => recyclerView?.AttachTouchHelper(this);

        public abstract class Callback : Java.Lang.Object
        {
            protected Callback()
            {
            }

            protected Callback(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
        }

        public abstract class SimpleCallback : Callback
        {
            /// <summary>
            /// Both direction masks are ignored in this stub. The real SimpleCallback keeps them as
            /// the default drag and swipe directions it reports for each item.
            /// </summary>
            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
            }

            protected SimpleCallback(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    /// <summary>Supplies the pages of a ViewPager.</summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
        }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
    }

    /// <summary>
    /// Pages: as Android's ViewPager, it instantiates the current page and the pages within the off-screen limit (1) on
    /// each side, each once (pages are not recycled), and keeps the current one.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> _pages = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _pages.Clear();
                _currentItem = 0;
                Populate();
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set
            {
                if (_currentItem == value)
                {
                    return;
                }

                _currentItem = value;
                Populate();
            }
        }

        public int PageMargin { get; set; }

        public void SetClipToPadding(bool clipToPadding)
        {
        }

        /// <summary>
        /// Pages that fall outside the limit after CurrentItem changes stay in the dictionary, and
        /// DestroyItem is never called. The real ViewPager destroys pages beyond the off-screen
        /// limit through its adapter.
        /// </summary>
        internal void Populate()
        {
            if (_adapter == null)
            {
                return;
            }

            _adapter.StartUpdate(this);
            for (var position = Math.Max(0, _currentItem - 1); position < Math.Min(_adapter.Count, _currentItem + 2); position++)
            {
                if (!_pages.ContainsKey(position))
                {
                    _pages[position] = _adapter.InstantiateItem(this, position);
                }
            }

            if (_pages.TryGetValue(_currentItem, out var current))
            {
                _adapter.SetPrimaryItem(this, _currentItem, current);
            }

            _adapter.FinishUpdate(this);
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>A side drawer: nothing opens it here, so it stays closed and tells its listeners of no change.</summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The lock mode is dropped in this stub, unlike DrawerLayout, which stores it and uses it
        /// to allow or block opening the drawer.
        /// </summary>
        public void SetDrawerLockMode(int lockMode)
        {
        }

        /// <summary>
        /// The listener is not kept, so it never receives drawer events. The real DrawerLayout
        /// calls its listeners as drawers slide, open and close.
        /// </summary>
        public void AddDrawerListener(IDrawerListener listener)
        {
        }

        /// <summary>
        /// This gives false for any gravity in this stub. The real DrawerLayout reports whether the
        /// drawer at that gravity is open.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => false;

        /// <summary>
        /// Nothing is closed in this stub, unlike DrawerLayout, which animates every open drawer
        /// shut.
        /// </summary>
        public void CloseDrawers()
        {
        }

        public interface IDrawerListener
        {
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull to refresh: Refreshing is kept; a pull raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>Acts as the user's pull.</summary>
        public void PerformRefresh()
        {
            if (!Enabled)
            {
                return;
            }

            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
    }
}
