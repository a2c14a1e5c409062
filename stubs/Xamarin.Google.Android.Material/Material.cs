// Stand-in for Xamarin.Google.Android.Material: text input layouts, tabs, app bars, bottom sheets, navigation drawers and snackbars keep what is set on them; nothing is drawn or animated.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    /// <summary>A text field frame: it keeps its hint and password toggle setting.</summary>
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Hint = global::Android.ResourceTable.ResolveText(attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "hint"));
        }

        public string Hint { get; set; }

        public bool PasswordVisibilityToggleEnabled { get; set; }

        /// <summary>
        /// This stub ignores the resource id and keeps nothing, unlike the Material
        /// TextInputLayout, which uses that drawable as the password toggle's icon.
        /// </summary>
        public void SetPasswordVisibilityToggleDrawable(int resId)
        {
        }
    }

    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>Tabs: SetupWithViewPager makes one tab per page; selecting a tab raises TabSelected and moves the pager.</summary>
    public class TabLayout : FrameLayout
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;

        private readonly List<Tab> _tabs = new List<Tab>();
        private AndroidX.ViewPager.Widget.ViewPager _pager;

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int TabMode { get; set; } = ModeFixed;

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition { get; private set; } = -1;

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab)
        {
            tab.Position = _tabs.Count;
            _tabs.Add(tab);
            if (SelectedTabPosition < 0)
            {
                SelectedTabPosition = tab.Position;
            }
        }

        /// <summary>
        /// Unlike the Material TabLayout, which listens to the pager and follows its page changes,
        /// this stub reads the pager's current page only here, so a later change of CurrentItem
        /// leaves SelectedTabPosition as it was.
        /// </summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            _pager = viewPager;
            _tabs.Clear();
            SelectedTabPosition = -1;
            var count = viewPager?.Adapter?.Count ?? 0;
            for (var i = 0; i < count; i++)
            {
                AddTab(NewTab().SetText(viewPager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            }

            if (viewPager != null && count > 0)
            {
                SelectedTabPosition = viewPager.CurrentItem;
            }
        }

        /// <summary>Acts as a tap on the tab.</summary>
        public void SelectTab(Tab tab)
        {
            SelectedTabPosition = tab.Position;
            if (_pager != null)
            {
                _pager.CurrentItem = tab.Position;
            }

            // This stub raises TabSelected even when the tab was already selected, whereas the
            // Material TabLayout reports a tap on the selected tab as a reselection.
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public sealed class Tab : Java.Lang.Object
        {
            private readonly TabLayout _parent;

            internal Tab(TabLayout parent)
            {
                _parent = parent;
            }

            public int Position { get; internal set; }

            public string Text { get; private set; }

            public int IconResource { get; private set; }

            public Drawable Icon { get; private set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetIcon(int resId)
            {
                IconResource = resId;
                return this;
            }

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public void Select() => _parent.SelectTab(this);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }
    }
}

namespace Google.Android.Material.AppBar
{
    /// <summary>An app bar: OffsetChanged is raised when the bar is moved (SetExpanded).</summary>
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>Never raised: the bar does not scroll here.</summary>
        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

        public class OffsetChangedEventArgs : EventArgs
        {
            public int VerticalOffset { get; }
        }

        public class Behavior : Java.Lang.Object
        {
            public abstract class DragCallback : Java.Lang.Object
            {
                public abstract bool CanDrag(Java.Lang.Object appBarLayout);
            }
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>The sheet behaviour of a view: it keeps its state and shows or hides the view to match.</summary>
    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior> Behaviors =
            new System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior>();

        private readonly View _view;
        private int _state = StateCollapsed;

        private BottomSheetBehavior(View view)
        {
            _view = view;
        }

        /// <summary>
        /// This stub gives a behaviour for any view and reuses it for that view while the view
        /// lives, unlike the Material library, which throws for a view that is not in a
        /// CoordinatorLayout with a BottomSheetBehavior.
        /// </summary>
        public static BottomSheetBehavior From(View view) => Behaviors.GetValue(view, v => new BottomSheetBehavior(v));

        public int State
        {
            get => _state;
            set
            {
                _state = value;
                _view.Visibility = value == StateHidden ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public int PeekHeight { get; set; }

        public bool Hideable { get; set; }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>A navigation drawer: it keeps its menu and header views; Menu.PerformIdentifierAction(id, 0) tells the item-selected listener.</summary>
    public class NavigationView : FrameLayout
    {
        private IOnNavigationItemSelectedListener _listener;

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Menu = new MenuBuilder(context, item => _listener != null && _listener.OnNavigationItemSelected(item));
        }

        public MenuBuilder Menu { get; }

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => _listener = listener;

        public void AddHeaderView(View view) => AddView(view);

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    public abstract class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthLong = 0;
    }

    /// <summary>A message bar: Show records its text like a toast.</summary>
    public class Snackbar : BaseTransientBottomBar
    {
        private readonly string _text;

        private Snackbar(string text)
        {
            _text = text;
        }

        /// <summary>
        /// This stub ignores the view and the duration; the Material Snackbar finds its parent from
        /// the view and stays shown for the duration.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar(text);

        public static Snackbar Make(View view, Java.Lang.ICharSequence text, int duration) => new Snackbar(text?.ToString());

        /// <summary>
        /// This stub drops the action's text and handler, so no action button exists to tap, unlike
        /// the Material Snackbar, which shows a button that calls the handler.
        /// </summary>
        public Snackbar SetAction(string text, Action<View> clickHandler) => this;

        public void Show() => global::Android.App.AndroidHost.RecordToast(_text);

        public override string ToString() => _text;
    }
}
