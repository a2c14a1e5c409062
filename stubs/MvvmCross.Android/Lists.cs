// Replacement for MvvmCross (Android layer): list, spinner, date picker, expandable list and recycler views with their adapters; each item view is inflated from the item template (MvxItemTemplate / MvxGroupItemTemplate in the layout) in a binding context of its own whose data context is the item; item clicks and long clicks run the bound command; the pull-to-refresh layout runs its command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using RecyclerViewBase = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>
    /// The items of an adapter: an enumerable whose collection changes (INotifyCollectionChanged)
    /// are reported; and the binding contexts of the item views made for them.
    /// </summary>
    internal sealed class MvxItems
    {
        private readonly Action _changed;
        private readonly List<IMvxBindingContext> _itemContexts = new List<IMvxBindingContext>();
        private IEnumerable _source;

        public MvxItems(Action changed)
        {
            _changed = changed;
        }

        public IEnumerable Source
        {
            get => _source;
            set
            {
                if (ReferenceEquals(_source, value))
                {
                    return;
                }
                if (_source is INotifyCollectionChanged old)
                {
                    old.CollectionChanged -= OnCollectionChanged;
                }
                _source = value;
                if (value is INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += OnCollectionChanged;
                }
                _changed();
            }
        }

        public int Count => Children(_source).Count;

        public object this[int position] => Children(_source).ElementAtOrDefault(position);

        public static IList<object> Children(object group) =>
            group is IEnumerable children && !(group is string) ? children.Cast<object>().ToList() : new List<object>();

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => _changed();

        /// <summary>
        /// The item's view from the template (a plain text view without one), bound to the item.
        /// </summary>
        public View CreateView(Context context, IMvxAndroidBindingContext parentContext, int templateId, ViewGroup parent, object item)
        {
            if (templateId == 0)
            {
                return new TextView(context) { Text = item?.ToString() };
            }
            var itemContext = new MvxAndroidBindingContext(context, parentContext?.LayoutInflaterHolder, item);
            Track(itemContext);
            return itemContext.BindingInflate(templateId, parent, false);
        }

        /// <summary>
        /// Keeps the binding context of an item view (one made here, or a recycler's view holder's).
        /// </summary>
        public void Track(IMvxBindingContext itemContext)
        {
            lock (_itemContexts)
            {
                _itemContexts.Add(itemContext);
            }
        }

        /// <summary>
        /// Releases the bindings of the item views made so far (before they are made again).
        /// </summary>
        public void ClearItemViews()
        {
            IMvxBindingContext[] contexts;
            lock (_itemContexts)
            {
                contexts = _itemContexts.ToArray();
                _itemContexts.Clear();
            }
            foreach (var context in contexts)
            {
                context.ClearAllBindings();
            }
        }

        /// <summary>
        /// A resource id given in a layout attribute ("@layout/row"), 0 when there is none.
        /// </summary>
        public static int TemplateId(IAttributeSet attrs, string name) => attrs?.GetAttributeResourceValue(null, name, 0) ?? 0;
    }

    public class MvxAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly MvxItems _items;

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext = null)
        {
            _context = context;
            BindingContext = bindingContext ?? MvxAndroidBindingContext.Current;
            _items = new MvxItems(NotifyDataSetChanged);
        }

        public IMvxAndroidBindingContext BindingContext { get; }

        public IEnumerable ItemsSource
        {
            get => _items.Source;
            set => _items.Source = value;
        }

        public int ItemTemplateId { get; set; }

        public override int Count => _items.Count;

        public object GetRawItem(int position) => _items[position];

        public int GetPosition(object item) => MvxItems.Children(ItemsSource).IndexOf(item);

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) =>
            _items.CreateView(_context, BindingContext, ItemTemplateId, parent, GetRawItem(position));

        public override void NotifyDataSetChanged()
        {
            _items.ClearItemViews();
            base.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// A list bound through ItemsSource; ItemClick (ItemLongClick) runs with the clicked (long-pressed) item.
    /// </summary>
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = MvxItems.TemplateId(attrs, "MvxItemTemplate") };
            base.ItemClick += (s, e) => Execute(ItemClick, ThisAdapter?.GetRawItem(e.Position));
            base.ItemLongClick += (s, e) => Execute(ItemLongClick, ThisAdapter?.GetRawItem(e.Position));
        }

        public MvxAdapter ThisAdapter => Adapter as MvxAdapter;

        public IEnumerable ItemsSource
        {
            get => ThisAdapter?.ItemsSource;
            set => ThisAdapter.ItemsSource = value;
        }

        public new ICommand ItemClick { get; set; }

        public new ICommand ItemLongClick { get; set; }

        internal static void Execute(ICommand command, object parameter)
        {
            if (command?.CanExecute(parameter) == true)
            {
                command.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// A spinner bound through ItemsSource; SelectedItem follows the selection both ways.
    /// </summary>
    public class MvxSpinner : Spinner
    {
        private object _selectedItem;

        public MvxSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = MvxItems.TemplateId(attrs, "MvxItemTemplate") };
            ItemSelected += (s, e) => SelectedItem = ThisAdapter.GetRawItem(e.Position);
        }

        public MvxAdapter ThisAdapter => Adapter as MvxAdapter;

        public IEnumerable ItemsSource
        {
            get => ThisAdapter.ItemsSource;
            set
            {
                ThisAdapter.ItemsSource = value;
                ShowSelectedItem();
            }
        }

        public event EventHandler SelectedItemChanged;

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }
                _selectedItem = value;
                ShowSelectedItem();
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ShowSelectedItem()
        {
            var position = ThisAdapter.GetPosition(_selectedItem);
            if (position >= 0 && position != SelectedItemPosition)
            {
                SetSelection(position);
            }
        }
    }

    /// <summary>
    /// A date picker whose Value (the date picked) is reported by ValueChanged, so that Value binds
    /// both ways.
    /// </summary>
    public class MvxDatePicker : DatePicker
    {
        public MvxDatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler ValueChanged;

        public DateTime Value
        {
            get => DateTime;
            set
            {
                if (DateTime == value)
                {
                    return;
                }
                DateTime = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Groups (the items of ItemsSource) and their children (the items of each group).
    /// </summary>
    public class MvxExpandableListAdapter : BaseExpandableListAdapter
    {
        private readonly Context _context;
        private readonly MvxItems _items;

        public MvxExpandableListAdapter(Context context) : this(context, MvxAndroidBindingContext.Current)
        {
        }

        public MvxExpandableListAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            _context = context;
            BindingContext = bindingContext;
            _items = new MvxItems(NotifyDataSetChanged);
        }

        public IMvxAndroidBindingContext BindingContext { get; }

        public IEnumerable ItemsSource
        {
            get => _items.Source;
            set => _items.Source = value;
        }

        public int ItemTemplateId { get; set; }

        public int GroupTemplateId { get; set; }

        public int Count => GroupCount;

        public override int GroupCount => _items.Count;

        public override int GetChildrenCount(int groupPosition) => MvxItems.Children(_items[groupPosition]).Count;

        public object GetRawItem(int groupPosition) => _items[groupPosition];

        public object GetRawItem(int groupPosition, int childPosition) => MvxItems.Children(_items[groupPosition]).ElementAtOrDefault(childPosition);

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) =>
            _items.CreateView(_context, BindingContext, GroupTemplateId, parent, GetRawItem(groupPosition));

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) =>
            _items.CreateView(_context, BindingContext, ItemTemplateId, parent, GetRawItem(groupPosition, childPosition));

        public override void NotifyDataSetChanged()
        {
            _items.ClearItemViews();
            base.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// An expandable list whose ItemsSource and templates are its adapter's (also after the app
    /// sets an adapter of its own); ItemClick runs with the clicked child.
    /// </summary>
    public class MvxExpandableListView : ExpandableListView
    {
        public MvxExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetAdapter(new MvxExpandableListAdapter(context)
            {
                ItemTemplateId = MvxItems.TemplateId(attrs, "MvxItemTemplate"),
                GroupTemplateId = MvxItems.TemplateId(attrs, "MvxGroupItemTemplate")
            });
            ChildClick += (s, e) => MvxListView.Execute(ItemClick, ThisAdapter?.GetRawItem(e.GroupPosition, e.ChildPosition));
        }

        public MvxExpandableListAdapter ThisAdapter => ExpandableListAdapter as MvxExpandableListAdapter;

        public IEnumerable ItemsSource
        {
            get => ThisAdapter?.ItemsSource;
            set => ThisAdapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => ThisAdapter?.ItemTemplateId ?? 0;
            set => ThisAdapter.ItemTemplateId = value;
        }

        public int GroupTemplateId
        {
            get => ThisAdapter?.GroupTemplateId ?? 0;
            set => ThisAdapter.GroupTemplateId = value;
        }

        public ICommand ItemClick { get; set; }
    }
}

namespace MvvmCross.DroidX
{
    /// <summary>
    /// Pull to refresh that runs RefreshCommand.
    /// </summary>
    public class MvxSwipeRefreshLayout : AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout
    {
        public MvxSwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Refresh += (s, e) => MvvmCross.Platforms.Android.Binding.Views.MvxListView.Execute(RefreshCommand, null);
        }

        public ICommand RefreshCommand { get; set; }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int ItemTemplateId { get; set; }
        ICommand ItemClick { get; set; }
    }

    /// <summary>
    /// An item's view and its own binding context (DataContext is the item).
    /// </summary>
    public class MvxRecyclerViewHolder : RecyclerViewBase.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        internal bool ClickHooked { get; set; }
    }

    /// <summary>
    /// Makes one view holder per item from ItemTemplateId; a click on an item view runs ItemClick
    /// with the item. A change of the items lays the list out again.
    /// </summary>
    public class MvxRecyclerAdapter : RecyclerViewBase.Adapter, IMvxRecyclerAdapter
    {
        private readonly MvvmCross.Platforms.Android.Binding.Views.MvxItems _items;

        public MvxRecyclerAdapter() : this(null)
        {
        }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext ?? MvxAndroidBindingContext.Current;
            _items = new MvvmCross.Platforms.Android.Binding.Views.MvxItems(OnItemsChanged);
        }

        public IMvxAndroidBindingContext BindingContext { get; }

        public IEnumerable ItemsSource
        {
            get => _items.Source;
            set => _items.Source = value;
        }

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        public override int ItemCount => _items.Count;

        public virtual object GetItem(int viewPosition) => _items[viewPosition];

        public override RecyclerViewBase.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(itemContext.BindingInflate(ItemTemplateId, parent, false), itemContext);
        }

        public override void OnBindViewHolder(RecyclerViewBase.ViewHolder holder, int position)
        {
            if (!(holder is MvxRecyclerViewHolder itemHolder))
            {
                return;
            }
            itemHolder.DataContext = GetItem(position);
            if (!itemHolder.ClickHooked)
            {
                // The holder's context is kept whoever made the holder (an adapter of the app's may).
                _items.Track(itemHolder.BindingContext);
                itemHolder.ClickHooked = true;
                itemHolder.ItemView.Click += (s, e) => MvvmCross.Platforms.Android.Binding.Views.MvxListView.Execute(ItemClick, itemHolder.DataContext);
            }
        }

        private void OnItemsChanged()
        {
            _items.ClearItemViews();
            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// A recycler view bound through ItemsSource and ItemClick, which stay with the adapter the
    /// app sets (with the item template).
    /// </summary>
    public class MvxRecyclerView : RecyclerViewBase
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetAdapter(new MvxRecyclerAdapter { ItemTemplateId = MvvmCross.Platforms.Android.Binding.Views.MvxItems.TemplateId(attrs, "MvxItemTemplate") });
        }

        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var existing = Adapter;
                if (existing != null && value != null && existing != value)
                {
                    value.ItemsSource ??= existing.ItemsSource;
                    value.ItemClick ??= existing.ItemClick;
                    if (value.ItemTemplateId == 0)
                    {
                        value.ItemTemplateId = existing.ItemTemplateId;
                    }
                }
                SetAdapter((RecyclerViewBase.Adapter)value);
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }
    }
}
