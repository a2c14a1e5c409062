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
    /// <summary>A toolbar: it keeps its title and its menu; Menu.PerformIdentifierAction(id, 0) raises MenuItemClick.</summary>
    public class Toolbar : ViewGroup
    {
        private MenuBuilder _menu;

        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }

        public MenuBuilder Menu => _menu ??= new MenuBuilder(Context, item =>
        {
            var args = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, args);
            return MenuItemClick != null && args.Handled;
        });

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context)
        {
        }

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
        public AppCompatImageButton(Context context) : base(context)
        {
        }

        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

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
            public QueryTextSubmitEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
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

        public RecyclerView(Context context) : base(context)
        {
        }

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

        /// <summary>Supplies the items: NotifyDataSetChanged and the other Notify calls lay the lists out again.</summary>
        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Observers = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => -1;

            public void NotifyDataSetChanged() => Relayout();

            public void NotifyItemChanged(int position) => Relayout();

            public void NotifyItemInserted(int position) => Relayout();

            public void NotifyItemRemoved(int position) => Relayout();

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Relayout();

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Relayout();

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Relayout();

            public void NotifyItemMoved(int fromPosition, int toPosition) => Relayout();

            private void Relayout()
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

            protected ViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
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
        internal readonly List<ViewPager> Observers = new List<ViewPager>();

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
        }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object obj);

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

        public virtual void NotifyDataSetChanged()
        {
            foreach (var pager in Observers.ToArray())
            {
                pager.Populate();
            }
        }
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

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter?.Observers.Remove(this);
                _adapter = value;
                _pages.Clear();
                _currentItem = 0;
                value?.Observers.Add(this);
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
    /// <summary>A side drawer: it keeps whether it is open and tells its listeners when that changes.</summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private bool _open;

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int DrawerLockMode { get; private set; }

        public void SetDrawerLockMode(int lockMode) => DrawerLockMode = lockMode;

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public bool IsDrawerOpen(int gravity) => _open;

        public void OpenDrawer(int gravity)
        {
            if (_open)
            {
                return;
            }

            _open = true;
            foreach (var listener in _listeners.ToArray())
            {
                listener.OnDrawerOpened(this);
            }
        }

        public void CloseDrawers()
        {
            if (!_open)
            {
                return;
            }

            _open = false;
            foreach (var listener in _listeners.ToArray())
            {
                listener.OnDrawerClosed(this);
            }
        }

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull to refresh: Refreshing is kept; a pull raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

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
