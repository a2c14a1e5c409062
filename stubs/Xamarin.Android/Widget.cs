// Stand-in for Xamarin.Android's Android.Widget: widgets keep their text, checked state, values and adapters; list views lay out one child view per adapter item; toasts are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A short message: Show prints it.</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and duration are dropped in this stub; Android keeps the duration to decide
        /// how long the toast shows.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => AndroidHost.RecordToast(_text);
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GravityFlags Gravity { get; set; }

        public Orientation Orientation { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            var p = base.GenerateLayoutParams(attrs);
            // Only width and height carry over in this stub; Android also reads layout_weight,
            // layout_gravity and the margins from the attributes.
            return new LayoutParams(p.Width, p.Height);
        }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            private readonly HashSet<LayoutRules> _rules = new HashSet<LayoutRules>();

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb) => _rules.Add(verb);

            public void RemoveRule(LayoutRules verb) => _rules.Remove(verb);
        }
    }

    /// <summary>A view with text: it keeps its text, hint, error and colour; setting Text raises TextChanged and AfterTextChanged.</summary>
    public class TextView : View
    {
        private string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Built by the layout inflater: reads android:text and android:hint (resolving @string/...).</summary>
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _text = ResourceTable.ResolveText(attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "text")) ?? "";
            Hint = ResourceTable.ResolveText(attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "hint"));
        }

        public virtual string Text
        {
            get => _text;
            set
            {
                var text = value ?? "";
                _text = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => new Java.Lang.String(Text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }

        public string Error { get; set; }

        public Color CurrentTextColor { get; private set; }

        public float TextSize { get; set; }

        public Typeface Typeface { get; set; }

        public ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public InputTypes InputType { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public void SetCursorVisible(bool visible)
        {
        }

        /// <summary>
        /// The unit is ignored and the number is kept as given; Android converts it to pixels,
        /// which TextSize then returns.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        /// <summary>
        /// Does nothing in this stub; Android sets the drawables beside the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Does nothing in this stub; Android applies the text style from that resource.
        /// </summary>
        public void SetTextAppearance(int resId)
        {
        }

        public override string ToString() => base.ToString() + " \"" + Text + "\"";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public interface ICheckable
    {
        bool Checked { get; set; }
    }

    /// <summary>A two-state button: it keeps Checked; a click toggles it; a change raises CheckedChange.</summary>
    public class CompoundButton : Button, ICheckable
    {
        private bool _checked;

        /// <summary>Built by the layout inflater: also reads android:checked.</summary>
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = attrs?.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "checked", false) ?? false;
        }

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        /// <summary>
        /// Unlike Android, a disabled button here neither toggles nor runs click handlers and gives
        /// false, and an enabled one gives true even with no click listener; Android toggles
        /// regardless of Enabled and returns whether a listener ran.
        /// </summary>
        public override bool PerformClick()
        {
            if (!Enabled)
            {
                return false;
            }

            Toggle();
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context) : base(context)
        {
        }

        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Checked { get; set; }
    }

    /// <summary>An image view: it keeps the resource, bitmap or drawable set on it; nothing is drawn.</summary>
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ImageResource { get; private set; }

        public Drawable Drawable { get; private set; }

        /// <summary>
        /// Drawable is left unchanged here; on Android it becomes the drawable loaded from the
        /// resource.
        /// </summary>
        public void SetImageResource(int resId) => ImageResource = resId;

        /// <summary>
        /// The bitmap is dropped in this stub; Android shows it, and Drawable then returns a
        /// drawable wrapping it.
        /// </summary>
        public void SetImageBitmap(Bitmap bitmap)
        {
        }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Max { get; set; } = 100;

        /// <summary>
        /// Any number is kept here; Android clamps progress into the bar's range, at most Max.
        /// </summary>
        public virtual int Progress { get; set; }

        public int SecondaryProgress { get; set; }
    }

    /// <summary>A slider: setting Progress raises ProgressChanged (FromUser false).</summary>
    public class SeekBar : ProgressBar
    {
        private int _progress;

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override int Progress
        {
            get => _progress;
            set
            {
                // Raised on every set, even with the same value, and without clamping; Android
                // calls its listener only when the progress actually changes.
                _progress = value;
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, false));
            }
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }
    }

    /// <summary>A number wheel: setting Value reports the change to the listener.</summary>
    public class NumberPicker : LinearLayout
    {
        private int _value;
        private IOnValueChangeListener _listener;

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int Value
        {
            get => _value;
            set
            {
                // Android's setter neither calls the listener, which hears only user changes, nor
                // keeps a value outside MinValue..MaxValue; this stub keeps any value and reports
                // every change.
                var old = _value;
                _value = value;
                if (old != value)
                {
                    _listener?.OnValueChange(this, old, value);
                }
            }
        }

        public void SetOnValueChangedListener(IOnValueChangeListener listener) => _listener = listener;

        public interface IOnValueChangeListener
        {
            void OnValueChange(NumberPicker picker, int oldVal, int newVal);
        }
    }

    /// <summary>A time picker: setting Hour or Minute raises TimeChanged.</summary>
    public class TimePicker : FrameLayout
    {
        private int _hour;
        private int _minute;

        public TimePicker(Context context) : base(context)
        {
        }

        public int Hour
        {
            get => _hour;
            set
            {
                _hour = value;
                TimeChanged?.Invoke(this, new TimeChangedEventArgs(_hour, _minute));
            }
        }

        public int Minute
        {
            get => _minute;
            set
            {
                _minute = value;
                TimeChanged?.Invoke(this, new TimeChangedEventArgs(_hour, _minute));
            }
        }

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    /// <summary>A date picker: it keeps the date (Month counts from 0, as on Android).</summary>
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DateTime DateTime { get; set; } = DateTime.Today;

        public int Year => DateTime.Year;

        public int Month => DateTime.Month - 1;

        public int DayOfMonth => DateTime.Day;

        /// <summary>The earliest and latest dates offered, in milliseconds since 1970 (kept only).</summary>
        public long MinDate { get; set; }

        public long MaxDate { get; set; }

    }

    public interface IAdapter
    {
        int Count { get; }

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);

        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    /// <summary>An adapter base: NotifyDataSetChanged tells the list views showing it to lay out their items again.</summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnChanged();
            }
        }

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    /// <summary>Shows the text of each item; the framework row layouts are built in code.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly int _resource;
        private readonly List<object> _items;

        public ArrayAdapter(Context context, int resource, System.Collections.IList objects)
        {
            _context = context;
            _resource = resource;
            _items = objects.Cast<object>().ToList();
        }

        public override int Count => _items.Count;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? (_resource == Android.Resource.Layout.SimpleListItemSingleChoice
                ? new CheckedTextView(_context) { Id = Android.Resource.Id.Text1 }
                : (TextView)LayoutInflater.From(_context).Inflate(_resource, parent, false));
            view.Text = _items[position]?.ToString();
            return view;
        }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    /// <summary>A view showing an adapter's items: it holds one child view per item (rebuilt when the adapter's data changes); PerformItemClick acts as a tap on an item.</summary>
    public abstract class AdapterView : ViewGroup
    {
        private readonly Android.Database.DataSetObserver _observer;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _observer = new Android.Database.DataSetObserver(LayoutItems);
        }

        public View EmptyView { get; set; }

        /// <summary>The number of items of the adapter.</summary>
        public int Count => RawAdapter?.Count ?? 0;

        public int SelectedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        protected IAdapter RawAdapter { get; private set; }

        protected void SetRawAdapter(IAdapter adapter)
        {
            RawAdapter?.UnregisterDataSetObserver(_observer);
            RawAdapter = adapter;
            adapter?.RegisterDataSetObserver(_observer);
            LayoutItems();
        }

        /// <summary>Rebuilds the child views from the adapter; the empty view shows while there is none.</summary>
        protected virtual void LayoutItems()
        {
            RemoveAllViews();
            var count = RawAdapter?.Count ?? 0;
            for (var i = 0; i < count; i++)
            {
                // Every item gets its own new view, with no convertView passed; Android builds
                // views only for visible rows and passes recycled ones.
                AddView(RawAdapter.GetView(i, null, this));
            }

            if (EmptyView != null)
            {
                EmptyView.Visibility = count == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        /// <summary>Acts as a long press on an item; true when a handler took it.</summary>
        public bool PerformItemLongClick(View view, int position, long id)
        {
            var args = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick?.Invoke(this, args);
            return ItemLongClick != null && args.Handled;
        }

        /// <summary>Chooses an item as the user would; ItemSelected is raised.</summary>
        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
            // Fires on every call, with the child at that index and the position as id; Android
            // reports only a changed selection, with the adapter's item id.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ChoiceMode ChoiceMode { get; set; }

        public int CheckedItemPosition { get; private set; } = -1;

        /// <summary>
        /// Clearing any position clears the checked item here, whatever the choice mode; Android
        /// unchecks only that position and ignores calls when the mode is None.
        /// </summary>
        public void SetItemChecked(int position, bool value) => CheckedItemPosition = value ? position : -1;

        /// <summary>A tap also checks the item when the list allows a choice.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Single)
            {
                SetItemChecked(position, true);
            }

            return base.PerformItemClick(view, position, id);
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : this(context, null)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get => (IListAdapter)RawAdapter;
            set => SetRawAdapter(value);
        }

        public int DividerHeight { get; set; }

        /// <summary>
        /// Selects index 0 here even when headers stand before the items; Android selects the first
        /// item after the header views.
        /// </summary>
        public void SetSelectionAfterHeaderView() => SetSelection(0);

        private readonly List<View> _headers = new List<View>();
        private readonly List<View> _footers = new List<View>();

        /// <summary>Header views stand before the items, footer views after them.</summary>
        public void AddHeaderView(View view)
        {
            _headers.Add(view);
            LayoutItems();
        }

        public void AddFooterView(View view)
        {
            _footers.Add(view);
            LayoutItems();
        }

        protected override void LayoutItems()
        {
            base.LayoutItems();
            AddHeadersAndFooters();
        }

        protected void AddHeadersAndFooters()
        {
            for (var i = 0; i < _headers.Count; i++)
            {
                AddView(_headers[i], i);
            }

            foreach (var footer in _footers)
            {
                AddView(footer);
            }
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)RawAdapter;
            set => SetRawAdapter(value);
        }

    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }

        int GetChildrenCount(int groupPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        void OnGroupExpanded(int groupPosition);

        void OnGroupCollapsed(int groupPosition);

        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);

        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    /// <summary>An expandable adapter base: NotifyDataSetChanged lays the list out again.</summary>
    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        public abstract int GroupCount { get; }

        public abstract int GetChildrenCount(int groupPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        public virtual void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnChanged();
            }
        }

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }

    /// <summary>A list of groups: it holds each group's view and, under an expanded group, its children's views.</summary>
    public class ExpandableListView : ListView
    {
        private readonly HashSet<int> _expanded = new HashSet<int>();
        private readonly Android.Database.DataSetObserver _groupObserver;
        private IOnGroupClickListener _groupClickListener;

        public ExpandableListView(Context context) : this(context, null)
        {
        }

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _groupObserver = new Android.Database.DataSetObserver(LayoutItems);
        }

        public IExpandableListAdapter ExpandableListAdapter { get; private set; }

        public event EventHandler<ChildClickEventArgs> ChildClick;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            ExpandableListAdapter?.UnregisterDataSetObserver(_groupObserver);
            ExpandableListAdapter = adapter;
            adapter?.RegisterDataSetObserver(_groupObserver);
            LayoutItems();
        }

        public void SetOnGroupClickListener(IOnGroupClickListener listener) => _groupClickListener = listener;

        public bool IsGroupExpanded(int groupPosition) => _expanded.Contains(groupPosition);

        public bool ExpandGroup(int groupPosition)
        {
            if (!_expanded.Add(groupPosition))
            {
                return false;
            }

            ExpandableListAdapter?.OnGroupExpanded(groupPosition);
            LayoutItems();
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!_expanded.Remove(groupPosition))
            {
                return false;
            }

            ExpandableListAdapter?.OnGroupCollapsed(groupPosition);
            LayoutItems();
            return true;
        }

        /// <summary>Acts as a tap on a group: the listener may take it, otherwise the group opens or closes.</summary>
        public bool PerformGroupClick(int groupPosition)
        {
            // The listener gets a null view and the group position as id; Android passes the
            // tapped group view and the adapter's group id.
            if (_groupClickListener != null && _groupClickListener.OnGroupClick(this, null, groupPosition, groupPosition))
            {
                return true;
            }

            return IsGroupExpanded(groupPosition) ? CollapseGroup(groupPosition) : ExpandGroup(groupPosition);
        }

        /// <summary>Acts as a tap on a child item.</summary>
        public bool PerformChildClick(int groupPosition, int childPosition)
        {
            // A null view and the child position as id are passed here; Android gives the tapped
            // view and the adapter's child id.
            var args = new ChildClickEventArgs(this, null, groupPosition, childPosition, childPosition);
            ChildClick?.Invoke(this, args);
            return args.Handled;
        }

        protected override void LayoutItems()
        {
            if (ExpandableListAdapter == null)
            {
                base.LayoutItems();
                return;
            }

            RemoveAllViews();
            for (var group = 0; group < ExpandableListAdapter.GroupCount; group++)
            {
                var expanded = IsGroupExpanded(group);
                AddView(ExpandableListAdapter.GetGroupView(group, expanded, null, this));
                if (!expanded)
                {
                    continue;
                }

                var children = ExpandableListAdapter.GetChildrenCount(group);
                for (var child = 0; child < children; child++)
                {
                    AddView(ExpandableListAdapter.GetChildView(group, child, child == children - 1, null, this));
                }
            }

            AddHeadersAndFooters();
        }

        public interface IOnGroupClickListener
        {
            bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id);
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }

            public ExpandableListView Parent { get; }

            public View ClickedView { get; }

            public int GroupPosition { get; }

            public int ChildPosition { get; }

            public long Id { get; }
        }
    }

    /// <summary>Playback controls do nothing here.</summary>
    public class MediaController : FrameLayout
    {
        public MediaController(Context context, bool useFastForward) : base(context)
        {
        }

        public void SetAnchorView(View view)
        {
        }

        public void SetMediaPlayer(IMediaPlayerControl player)
        {
        }

        public void Show(int timeout)
        {
        }

        public interface IMediaPlayerControl
        {
        }
    }

    /// <summary>A video view keeps its source; nothing is played.</summary>
    public class VideoView : View, MediaController.IMediaPlayerControl
    {
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Android.Net.Uri VideoUri { get; private set; }

        public void SetVideoURI(Android.Net.Uri uri) => VideoUri = uri;

        public void SetMediaController(MediaController controller)
        {
        }

        /// <summary>The stand-in never prepares a video, so the listener is not called.</summary>
        public void SetOnPreparedListener(Android.Media.MediaPlayer.IOnPreparedListener listener)
        {
        }

        /// <summary>The stand-in plays nothing, so no error is reported.</summary>
        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener listener)
        {
        }

        public void Start()
        {
        }
    }

    /// <summary>A pop-up menu keeps its items; nothing is drawn.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            Menu = new MenuBuilder(context, item =>
            {
                MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
                return true;
            });
        }

        public MenuBuilder Menu { get; }

        public void Inflate(int menuRes) => new MenuInflater(Menu.Context).Inflate(menuRes, Menu);

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show() => Android.App.AndroidHost.RecordPopup(this);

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
}

namespace Android.Database
{
    /// <summary>Told when an adapter's data changes.</summary>
    public class DataSetObserver : Java.Lang.Object
    {
        private readonly Action _onChanged;

        public DataSetObserver(Action onChanged)
        {
            _onChanged = onChanged;
        }

        public virtual void OnChanged() => _onChanged?.Invoke();
    }
}
