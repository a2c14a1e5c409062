// Stand-in for Xamarin.AndroidX.Fragment and AppCompat's activity, dialogs and action bar: fragments get their lifecycle from a fragment manager that follows its activity (or parent fragment), puts each fragment's view into its container and keeps a back stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>An activity that hosts fragments: its lifecycle moves its fragments along; back pops the fragment back stack first.</summary>
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager _fragments;

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this, null);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.CreatedState);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.StartedState);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.DispatchState(Fragment.ResumedState);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.StartedState);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.ViewCreatedState);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.InitialState);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        public override bool OnCreatePanelMenu(int featureId, IMenu menu)
        {
            var show = base.OnCreatePanelMenu(featureId, menu);
            SupportFragmentManager.DispatchMenu(f => f.OnCreateOptionsMenu(menu, MenuInflater));
            return show;
        }

        public override bool OnPreparePanel(int featureId, View view, IMenu menu)
        {
            var show = base.OnPreparePanel(featureId, view, menu);
            SupportFragmentManager.DispatchMenu(f => f.OnPrepareOptionsMenu(menu));
            return show;
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item) =>
            base.OnMenuItemSelected(featureId, item) || SupportFragmentManager.DispatchOptionsItemSelected(item);
    }

    /// <summary>A part of a screen with its own lifecycle and view (see FragmentManager for the order of the calls).</summary>
    public class Fragment : Java.Lang.Object
    {
        internal const int InitialState = 0;
        internal const int CreatedState = 1;
        internal const int ViewCreatedState = 2;
        internal const int StartedState = 3;
        internal const int ResumedState = 4;

        private FragmentManager _childFragmentManager;
        private bool _hasOptionsMenu;

        public Fragment()
        {
        }

        internal int State { get; set; }

        internal int ContainerId { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Android.Content.Res.Resources Resources => RequireContext().Resources;

        public View View { get; internal set; }

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public int Id => ContainerId;

        public bool IsAdded => FragmentManager != null && Activity != null;

        public bool IsHidden { get; internal set; }

        /// <summary>
        /// Only stored: nothing here reads it, whereas AndroidX keeps such a fragment across a
        /// configuration change.
        /// </summary>
        public bool RetainInstance { get; set; }

        public bool MenuVisible { get; private set; } = true;

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                _hasOptionsMenu = value;
                if (IsAdded && !IsHidden)
                {
                    Activity.InvalidateOptionsMenu();
                }
            }
        }

        /// <summary>The manager this fragment is added to.</summary>
        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(Activity, this);

        internal FragmentManager ChildManagerIfAny => _childFragmentManager;

        public FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");

        public Context RequireContext() => RequireActivity();

        /// <summary>
        /// Only records the flag, unlike AndroidX, which also invalidates the options menu when the
        /// fragment has one and is added and not hidden.
        /// </summary>
        public void SetMenuVisibility(bool menuVisible) => MenuVisible = menuVisible;

        public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState) => RequireActivity().LayoutInflater;

        public virtual void OnAttach(Context context)
        {
            if (context is Android.App.Activity activity)
            {
                OnAttach(activity);
            }
        }

        public virtual void OnAttach(Android.App.Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual void OnPrepareOptionsMenu(IMenu menu)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        /// <summary>The result comes back to this fragment's OnActivityResult.</summary>
        public void StartActivityForResult(Intent intent, int requestCode) =>
            AndroidHost.StartActivity(RequireActivity(), intent, (code, data) => OnActivityResult(requestCode, (int)code, data));

        /// <summary>The stand-in host grants every permission at once.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray());

        public override string ToString() => GetType().Name + (Tag != null ? " (" + Tag + ")" : "");
    }

    /// <summary>A fragment shown as a dialog: Show adds it; its dialog (OnCreateDialog) holds the view from OnCreateView and is shown on start.</summary>
    public class DialogFragment : Fragment
    {
        private bool _dismissed;

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext());

        public override LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState)
        {
            if (Dialog == null)
            {
                Dialog = OnCreateDialog(savedInstanceState);
                // Only dismissal is hooked, so a cancelled dialog never reaches OnCancel, unlike
                // AndroidX, which sets a cancel listener that calls it.
                Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
            }

            return base.OnGetLayoutInflater(savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (View != null && Dialog != null && View.Parent == null)
            {
                Dialog.SetContentView(View);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            Dialog?.Show();
        }

        public void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss()
        {
            if (_dismissed)
            {
                return;
            }

            _dismissed = true;
            Dialog?.Dismiss();
            if (IsAdded)
            {
                FragmentManager.BeginTransaction().Remove(this).Commit();
            }
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog) => Dismiss();

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            Dialog?.Dismiss();
            Dialog = null;
        }
    }

    /// <summary>
    /// Adds, removes and replaces fragments and keeps the back stack. Each fragment follows the state of its host (the activity,
    /// or the parent fragment for a child manager): OnAttach, OnCreate; then, once the host has its views, OnCreateView (the view
    /// goes into the container with the given id), OnViewCreated, OnActivityCreated; OnStart; OnResume; and back down with
    /// OnPause, OnStop, OnDestroyView, OnDestroy, OnDetach. A commit made while another lifecycle change runs waits until it is over.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        /// <summary>Flag for PopBackStack: also pop the named entry.</summary>
        public const int PopBackStackInclusive = 1;

        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
        private readonly List<BackStackRecord> _pending = new List<BackStackRecord>();
        private int _state;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            _activity = activity;
            Parent = parent;
            _state = parent?.State ?? Fragment.InitialState;
        }

        internal Fragment Parent { get; }

        private FragmentActivity Host => _activity ?? Parent?.Activity;

        public IList<Fragment> Fragments
        {
            get { lock (_added) return _added.ToList(); }
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// Only added fragments are searched, last added first; AndroidX also finds fragments that
        /// only the back stack still holds.
        /// </summary>
        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.Tag == tag);

        public void PopBackStack() => AndroidHost.Run(() => Pop(null, 0));

        public void PopBackStack(string name, int flags) => AndroidHost.Run(() => Pop(name, flags));

        public bool PopBackStackImmediate()
        {
            var popped = false;
            AndroidHost.Run(() => popped = Pop(null, 0));
            return popped;
        }

        /// <summary>A commit waits while another lifecycle change runs: it is carried out when that change is over, or when the host moves on (as Android runs pending transactions when the activity starts).</summary>
        internal void Commit(BackStackRecord record)
        {
            lock (_pending) _pending.Add(record);
            AndroidHost.Run(ExecutePending);
        }

        private void ExecutePending()
        {
            while (true)
            {
                BackStackRecord record;
                lock (_pending)
                {
                    if (_pending.Count == 0)
                    {
                        return;
                    }

                    record = _pending[0];
                    _pending.RemoveAt(0);
                }

                Execute(record);
            }
        }

        private void Execute(BackStackRecord record)
        {
            if (record.AddToBackStack)
            {
                lock (_backStack) _backStack.Add(record);
            }

            foreach (var op in record.Ops.ToList())
            {
                switch (op.Kind)
                {
                    case OpKind.Add:
                        Add(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case OpKind.Replace:
                        foreach (var old in Fragments.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment))
                        {
                            record.Removed.Add(old);
                            Remove(old, record.AddToBackStack);
                        }

                        Add(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case OpKind.Remove:
                        record.Removed.Add(op.Fragment);
                        Remove(op.Fragment, record.AddToBackStack);
                        break;
                    case OpKind.Hide:
                        SetHidden(op.Fragment, true);
                        break;
                }
            }

            InvalidateMenu();
        }

        private bool Pop(string name, int flags)
        {
            BackStackRecord[] popped;
            lock (_backStack)
            {
                var index = _backStack.Count - 1;
                if (name != null)
                {
                    index = _backStack.FindLastIndex(r => r.Name == name);
                    if (index < 0)
                    {
                        return false;
                    }

                    if ((flags & PopBackStackInclusive) == 0)
                    {
                        index++;
                    }
                }

                if (index < 0 || index >= _backStack.Count)
                {
                    return false;
                }

                popped = _backStack.Skip(index).Reverse().ToArray();
                _backStack.RemoveRange(index, _backStack.Count - index);
            }

            foreach (var record in popped)
            {
                foreach (var op in record.Ops.AsEnumerable().Reverse())
                {
                    switch (op.Kind)
                    {
                        case OpKind.Add:
                        case OpKind.Replace:
                            Remove(op.Fragment, false);
                            break;
                        case OpKind.Hide:
                            SetHidden(op.Fragment, false);
                            break;
                    }
                }

                foreach (var fragment in record.Removed)
                {
                    Add(fragment, fragment.ContainerId, fragment.Tag);
                }
            }

            InvalidateMenu();
            return true;
        }

        private void Add(Fragment fragment, int containerId, string tag)
        {
            lock (_added)
            {
                if (_added.Contains(fragment))
                {
                    return;
                }

                _added.Add(fragment);
            }

            fragment.FragmentManager = this;
            fragment.ContainerId = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            MoveToState(fragment, _state);
        }

        private void Remove(Fragment fragment, bool keepInstance)
        {
            lock (_added)
            {
                if (!_added.Remove(fragment))
                {
                    return;
                }
            }

            MoveToState(fragment, keepInstance ? Math.Min(fragment.State, Fragment.CreatedState) : Fragment.InitialState);
        }

        private static void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden)
            {
                return;
            }

            fragment.IsHidden = hidden;
            if (fragment.View != null)
            {
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }

            fragment.OnHiddenChanged(hidden);
        }

        /// <summary>Moves every added fragment (and their children) to the host's new state.</summary>
        internal void DispatchState(int state)
        {
            _state = state;
            if (state >= Fragment.StartedState)
            {
                ExecutePending();
            }

            var fragments = Fragments;
            if (state < Fragment.ViewCreatedState)
            {
                fragments.Reverse();
            }

            foreach (var fragment in fragments)
            {
                MoveToState(fragment, state);
            }

            if (state == Fragment.InitialState)
            {
                // The host is destroyed: so are the fragments kept on its back stack.
                BackStackRecord[] records;
                lock (_backStack) records = _backStack.ToArray();
                foreach (var fragment in records.SelectMany(r => r.Removed).Distinct().Reverse())
                {
                    MoveToState(fragment, state);
                }
            }
        }

        private void MoveToState(Fragment f, int target)
        {
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.InitialState:
                        f.Activity = Host;
                        f.OnAttach((Context)Host);
                        // The arguments go where Android passes the saved instance state, which is
                        // null on a first creation, so code that tests savedInstanceState for null
                        // sees the arguments here; CreateView passes them the same way to the view
                        // callbacks.
                        f.OnCreate(f.Arguments);
                        break;
                    case Fragment.CreatedState:
                        CreateView(f);
                        break;
                    case Fragment.ViewCreatedState:
                        f.OnStart();
                        break;
                    case Fragment.StartedState:
                        f.OnResume();
                        break;
                }

                f.State++;
                f.ChildManagerIfAny?.DispatchState(f.State);
                if (f.State == Fragment.ResumedState)
                {
                    AndroidHost.RaiseShown(f);
                }
            }

            while (f.State > target)
            {
                f.ChildManagerIfAny?.DispatchState(f.State - 1);
                switch (f.State)
                {
                    case Fragment.ResumedState:
                        f.OnPause();
                        break;
                    case Fragment.StartedState:
                        f.OnStop();
                        break;
                    case Fragment.ViewCreatedState:
                        f.OnDestroyView();
                        (f.View?.Parent as ViewGroup)?.RemoveView(f.View);
                        f.View = null;
                        break;
                    case Fragment.CreatedState:
                        f.OnDestroy();
                        f.OnDetach();
                        f.Activity = null;
                        f.FragmentManager = null;
                        break;
                }

                f.State--;
            }
        }

        private void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0)
            {
                var root = Parent != null ? Parent.View : Host.Window.DecorView;
                // Throws InvalidOperationException where AndroidX throws IllegalArgumentException
                // with a like message.
                container = root?.FindViewById<ViewGroup>(f.ContainerId)
                    ?? throw new InvalidOperationException("No view found for id " + ResourceName(f.ContainerId) + " for fragment " + f);
            }

            var inflater = f.OnGetLayoutInflater(f.Arguments);
            f.View = f.OnCreateView(inflater, container, f.Arguments);
            if (f.View != null)
            {
                container?.AddView(f.View);
                if (f.IsHidden)
                {
                    f.View.Visibility = ViewStates.Gone;
                }

                f.OnViewCreated(f.View, f.Arguments);
            }

            f.OnActivityCreated(f.Arguments);
        }

        private string ResourceName(int id)
        {
            try
            {
                return Host.Resources.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return id.ToString();
            }
        }

        private void InvalidateMenu()
        {
            if (Host?.OptionsMenu != null)
            {
                Host.InvalidateOptionsMenu();
            }
        }

        internal void DispatchMenu(Action<Fragment> call)
        {
            foreach (var fragment in Fragments.Where(f => f.State >= Fragment.CreatedState && !f.IsHidden))
            {
                if (fragment.HasOptionsMenu && fragment.MenuVisible)
                {
                    call(fragment);
                }

                fragment.ChildManagerIfAny?.DispatchMenu(call);
            }
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item) =>
            Fragments.Where(f => f.State >= Fragment.CreatedState && !f.IsHidden).Any(f =>
                (f.HasOptionsMenu && f.MenuVisible && f.OnOptionsItemSelected(item)) || (f.ChildManagerIfAny?.DispatchOptionsItemSelected(item) ?? false));

        internal enum OpKind
        {
            Add,
            Replace,
            Remove,
            Hide,
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
        }

        internal sealed class BackStackRecord
        {
            public readonly List<Op> Ops = new List<Op>();
            public readonly List<Fragment> Removed = new List<Fragment>();
            public bool AddToBackStack;
            public string Name;
        }
    }

    /// <summary>A set of fragment changes, carried out by Commit.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly FragmentManager.BackStackRecord _record = new FragmentManager.BackStackRecord();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(FragmentManager.OpKind.Add, fragment, containerViewId, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(FragmentManager.OpKind.Add, fragment, containerViewId, tag);

        public FragmentTransaction Add(Fragment fragment, string tag) => Op(FragmentManager.OpKind.Add, fragment, 0, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(FragmentManager.OpKind.Replace, fragment, containerViewId, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(FragmentManager.OpKind.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => Op(FragmentManager.OpKind.Remove, fragment, fragment.ContainerId, null);

        public FragmentTransaction Hide(Fragment fragment) => Op(FragmentManager.OpKind.Hide, fragment, fragment.ContainerId, null);

        public FragmentTransaction AddToBackStack(string name)
        {
            _record.AddToBackStack = true;
            _record.Name = name;
            return this;
        }

        public int Commit()
        {
            // A second Commit of the same transaction queues its record again instead of throwing
            // as AndroidX does, and 0 is returned where AndroidX returns the back stack entry id,
            // or a negative number without AddToBackStack.
            _manager.Commit(_record);
            return 0;
        }

        private FragmentTransaction Op(FragmentManager.OpKind kind, Fragment fragment, int containerId, string tag)
        {
            _record.Ops.Add(new FragmentManager.Op { Kind = kind, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    /// <summary>The activity's action bar: it keeps its title and the flags set on it.</summary>
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

        public string Title
        {
            get => Toolbar?.Title;
            set
            {
                if (Toolbar != null)
                {
                    Toolbar.Title = value;
                }
            }
        }

        /// <summary>
        /// This and the next two setters do nothing, so the toolbar gets no up indicator, unlike
        /// AppCompat.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetHomeAsUpIndicator(int resId)
        {
        }
    }

    public static class AppCompatDelegate
    {
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    /// <summary>An activity with an action bar made from a toolbar (SetSupportActionBar); the activity's title shows in it.</summary>
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private string _title;

        public ActionBar SupportActionBar { get; private set; }

        public override string Title
        {
            get => _title;
            set
            {
                _title = value;
                if (SupportActionBar != null)
                {
                    SupportActionBar.Title = value;
                }
            }
        }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar != null && _title != null)
            {
                toolbar.Title = _title;
            }
        }
    }

    /// <summary>AppCompat's alert dialog; see Android.App.AlertDialog (buttons, log of shown dialogs).</summary>
    public class AlertDialog : Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context)
        {
        }

        public new class Builder : Java.Lang.Object
        {
            private readonly Android.App.AlertDialog.Builder _builder;

            public Builder(Context context)
            {
                _builder = new Android.App.AlertDialog.Builder(context);
            }

            public Builder SetTitle(string title) => Do(() => _builder.SetTitle(title));

            public Builder SetMessage(string message) => Do(() => _builder.SetMessage(message));

            public Builder SetView(View view) => Do(() => _builder.SetView(view));

            public Builder SetCancelable(bool cancelable) => Do(() => _builder.SetCancelable(cancelable));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Do(() => _builder.SetPositiveButton(text, handler));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Do(() => _builder.SetNegativeButton(text, handler));

            public AlertDialog Create() => _builder.Apply(new AlertDialog(_builder.Context));

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            private Builder Do(Action step)
            {
                step();
                return this;
            }
        }
    }

    /// <summary>Opens and closes the drawer with the toolbar's menu button; nothing is drawn.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        /// <summary>
        /// All arguments are dropped and no listener is set on the toolbar, so its navigation
        /// button neither opens nor closes the drawer, unlike AndroidX; SyncState draws no
        /// indicator either.
        /// </summary>
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }
    }
}
