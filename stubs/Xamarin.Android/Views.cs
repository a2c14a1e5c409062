// Stand-in for Xamarin.Android's Android.Views: views keep what is set on them (id, visibility, enabled, focus, listeners), PerformClick raises Click, ViewGroups hold their children, menus hold their items.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        AdjustPan = 32,
    }

    public enum MotionEventActions
    {
        Up = 1,
        Mask = 255,
    }

    public class MotionEvent : Java.Lang.Object
    {
        /// <summary>
        /// Never set here, so it is always 0, unlike Android, where it reports the event's action.
        /// </summary>
        public MotionEventActions Action { get; }
    }

    /// <summary>A view: it keeps what is set on it; PerformClick raises Click as a tap would.</summary>
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private ViewStates _visibility;
        private bool _enabled = true;
        private IOnClickListener _clickListener;

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>Built by the layout inflater: reads android:id, android:visibility and android:enabled.</summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs == null)
            {
                return;
            }

            Id = attrs.GetIdAttributeResourceValue(NoId);
            switch (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "visibility"))
            {
                case "gone":
                    _visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    _visibility = ViewStates.Invisible;
                    break;
            }

            _enabled = attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "enabled", true);
        }

        public Context Context { get; }

        public int Id { get; set; } = NoId;

        public IViewParent Parent { get; internal set; }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set => _visibility = value;
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public bool Focusable { get; set; } = true;

        public bool FocusableInTouchMode { get; set; }

        public bool Clickable { get; set; }

        public bool Activated { get; set; }

        public bool IsFocused { get; private set; }

        public float Alpha { get; set; } = 1f;

        public int Height { get; set; }

        public int MeasuredHeight => Height;

        public bool NestedScrollingEnabled { get; set; }

        public int Width { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; set; }

        public Resources Resources => Context.Resources;

        /// <summary>
        /// Always null in this stub; on Android an attached view returns its window's token.
        /// </summary>
        public IBinder WindowToken => null;

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent)
                {
                    view = parent;
                }

                return view;
            }
        }

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>Acts as a tap: raises Click (and the click listener); returns whether anything handled it.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view returns false here without raising Click; Android's performClick
            // calls the listener whatever the enabled state.
            if (!Enabled)
            {
                return false;
            }

            var handled = Click != null || _clickListener != null;
            Click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            return handled;
        }

        public void SetOnClickListener(IOnClickListener listener) => _clickListener = listener;

        /// <summary>
        /// The listener is dropped here, unlike Android, which keeps it and calls it on touch
        /// events.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener listener)
        {
        }

        public bool RequestFocus()
        {
            // Always succeeds here, ignoring Focusable, Visibility and Enabled; Android returns
            // false for a view that cannot take focus.
            if (RootView.FindFocus() is View focused && focused != this)
            {
                focused.ClearFocus();
            }

            SetFocused(true);
            return true;
        }

        public void ClearFocus() => SetFocused(false);

        private void SetFocused(bool focused)
        {
            if (IsFocused == focused)
            {
                return;
            }

            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        public virtual View FindFocus() => IsFocused ? this : null;

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        protected internal virtual View FindViewTraversal(int id) => id != NoId && Id == id ? this : null;

        /// <summary>This view and every view under it.</summary>
        public virtual IEnumerable<View> FindAll()
        {
            yield return this;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid) => Background = new Drawable(resid);

        /// <summary>Nothing is laid out here; a view measures as its set Height.</summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        /// <summary>
        /// Empty here; Android schedules a new layout pass.
        /// </summary>
        public void RequestLayout()
        {
        }

        public void StartAnimation(Animations.Animation animation)
        {
        }

        public override string ToString() => GetType().Name + (ResourceTable.GetName(Id).Name is string name ? "#" + name : "");

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public static class MeasureSpec
        {
            /// <summary>
            /// Returns the size with the mode dropped, unlike Android, which packs the mode into
            /// the top two bits.
            /// </summary>
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public interface IBinder
    {
    }

    /// <summary>A view holding child views.</summary>
    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public int ChildCount
        {
            get { lock (_children) return _children.Count; }
        }

        public View GetChildAt(int index)
        {
            lock (_children) return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here; Android throws instead. An index
            // above ChildCount also appends here rather than throwing.
            if (child.Parent is ViewGroup old)
            {
                old.RemoveView(child);
            }

            lock (_children)
            {
                if (index < 0 || index > _children.Count)
                {
                    _children.Add(child);
                }
                else
                {
                    _children.Insert(index, child);
                }
            }

            child.Parent = this;
            child.LayoutParameters ??= GenerateLayoutParams(null);
        }

        /// <summary>The layout parameters of a child, read from its layout_width and layout_height.</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(LayoutParams.Size(attrs, "layout_width"), LayoutParams.Size(attrs, "layout_height"));

        public virtual void RemoveView(View view)
        {
            lock (_children)
            {
                if (!_children.Remove(view))
                {
                    return;
                }
            }

            view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            View[] children;
            lock (_children)
            {
                children = _children.ToArray();
                _children.Clear();
            }

            foreach (var child in children)
            {
                child.Parent = null;
            }
        }

        public override View FindFocus() => base.FindFocus() ?? Children().Select(c => c.FindFocus()).FirstOrDefault(f => f != null);

        protected internal override View FindViewTraversal(int id) =>
            base.FindViewTraversal(id) ?? Children().Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        public override IEnumerable<View> FindAll() => base.FindAll().Concat(Children().SelectMany(c => c.FindAll()));

        private View[] Children()
        {
            lock (_children) return _children.ToArray();
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }

            internal static int Size(IAttributeSet attrs, string name)
            {
                var value = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, name);
                switch (value)
                {
                    case "match_parent":
                    case "fill_parent":
                        return MatchParent;
                    case null:
                    case "wrap_content":
                        return WrapContent;
                    default:
                        // The leading digits are kept without unit conversion, so "16dp" gives 16,
                        // where Android would convert it to pixels by density; text with no
                        // leading digits falls back to WrapContent.
                        return int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out var size) ? size : WrapContent;
                }
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int BottomMargin { get; set; }
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        View ActionView { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetChecked(bool isChecked);

        IMenuItem SetCheckable(bool checkable);

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetActionView(View view);

        bool ExpandActionView();
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        void RemoveItem(int id);

        bool PerformIdentifierAction(int id, int flags);
    }

    /// <summary>A menu: it keeps its items; PerformIdentifierAction(id, 0) chooses an item as a tap would.</summary>
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> _items = new List<MenuItem>();
        private readonly Func<IMenuItem, bool> _onItemSelected;

        public MenuBuilder(Context context, Func<IMenuItem, bool> onItemSelected)
        {
            Context = context;
            _onItemSelected = onItemSelected;
        }

        public Context Context { get; }

        public IReadOnlyList<IMenuItem> Items
        {
            get { lock (_items) return _items.ToArray(); }
        }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // The order argument is ignored and items stay in insertion order; Android sorts menu
            // items by order.
            var item = new MenuItem(groupId, itemId, title);
            lock (_items) _items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => Items[index];

        public void RemoveItem(int id)
        {
            lock (_items) _items.RemoveAll(i => i.ItemId == id);
        }

        public void RemoveGroup(int groupId)
        {
            lock (_items) _items.RemoveAll(i => i.GroupId == groupId);
        }

        public void Clear()
        {
            lock (_items) _items.Clear();
        }

        public bool PerformIdentifierAction(int id, int flags)
        {
            // The flags argument is ignored here.
            var item = FindItem(id);
            return item != null && item.IsVisible && item.IsEnabled && _onItemSelected != null && _onItemSelected(item);
        }

        private sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int groupId, int itemId, string title)
            {
                GroupId = groupId;
                ItemId = itemId;
                TitleFormatted = title;
            }

            public int ItemId { get; }

            public int GroupId { get; }

            public string TitleFormatted { get; private set; }

            public bool IsVisible { get; private set; } = true;

            public bool IsChecked { get; private set; }

            public bool IsEnabled { get; private set; } = true;

            public View ActionView { get; private set; }

            public IMenuItem SetTitle(string title)
            {
                TitleFormatted = title;
                return this;
            }

            public IMenuItem SetVisible(bool visible)
            {
                IsVisible = visible;
                return this;
            }

            public IMenuItem SetChecked(bool isChecked)
            {
                IsChecked = isChecked;
                return this;
            }

            /// <summary>
            /// Ignored here; Android marks the item checkable.
            /// </summary>
            public IMenuItem SetCheckable(bool checkable) => this;

            /// <summary>
            /// The resource icon is ignored here, unlike Android, which loads and sets it.
            /// </summary>
            public IMenuItem SetIcon(int iconRes) => this;

            public IMenuItem SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public Drawable Icon { get; private set; }

            public IMenuItem SetActionView(View view)
            {
                ActionView = view;
                return this;
            }

            public bool ExpandActionView() => ActionView != null;

            public override string ToString() => TitleFormatted;
        }
    }

    /// <summary>Reads Resources/menu/&lt;name&gt;.xml into a menu: each item's id, title, visibility and action view class.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var element in ResourceTable.LoadXml("menu", menuRes).Descendants("item"))
            {
                var attrs = new AttributeSet(element);
                // Only id, title, visible and actionViewClass are read; attributes such as
                // enabled, icon and orderInCategory are ignored, unlike Android's MenuInflater.
                var item = menu.Add(0, attrs.GetIdAttributeResourceValue(View.NoId), 0, ResourceTable.ResolveText(attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "title")));
                item.SetVisible(attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "visible", true));
                var actionViewClass = attrs.GetAttributeValue(AttributeSet.AppNamespace, "actionViewClass") ?? attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "actionViewClass");
                if (actionViewClass != null && LayoutInflater.FindViewType(actionViewClass) is Type viewType)
                {
                    item.SetActionView((View)Activator.CreateInstance(viewType, _context));
                }
            }
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>Fills in the size the stand-in host reports for its screen.</summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var metrics = new DisplayMetrics();
            outMetrics.Density = metrics.Density;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
        }
    }

    /// <summary>A text selection action bar; the app's callback is kept, no action mode is ever started here.</summary>
    public abstract class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    /// <summary>The activity's window: it holds the content views (DecorView); flags and modes are kept, nothing is drawn.</summary>
    public class Window : Java.Lang.Object, IWindowManager
    {
        internal Window(Context context, View decorView)
        {
            Context = context;
            DecorView = decorView;
        }

        public Context Context { get; }

        public View DecorView { get; }

        public IWindowManager WindowManager => this;

        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    /// <summary>There is no on-screen keyboard here; requests succeed and do nothing.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;

        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => true;
    }
}

namespace Android.Views.Animations
{
    /// <summary>Animations do nothing here.</summary>
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        /// <summary>
        /// Returns false here; Android's Animation returns true by default.
        /// </summary>
        public virtual bool WillChangeBounds() => false;
    }

    public class Transformation : Java.Lang.Object
    {
    }
}
