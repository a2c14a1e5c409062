// Stand-in for Xamarin.Android's Android.App: activities with their lifecycle, the application, dialogs and the stand-in host (AndroidHost) that starts and finishes activities, prints toasts and records dialogs, pop-up menus and outside intents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Xamarin.AndroidX")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Xamarin.Google.Android.Material")]

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }

        public string Icon { get; set; }

        public bool MainLauncher { get; set; }

        /// <summary>The host finishes such an activity once another one is shown over it.</summary>
        public bool NoHistory { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    /// <summary>The process-wide application object; its OnCreate runs before the first activity.</summary>
    public class Application : ContextWrapper
    {
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The running application (set by AndroidHost.StartApplication).</summary>
        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>A screen. The stand-in host (AndroidHost) drives its lifecycle: OnCreate, OnStart, OnResume, OnPostResume; OnPause, OnStop, OnDestroy when it leaves.</summary>
    public class Activity : ContextWrapper
    {
        private LayoutInflater _inflater;
        private FrameLayout _content;
        private Window _window;

        public Activity()
        {
        }

        public Intent Intent { get; set; }

        public virtual string Title { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        /// <summary>The activity's options menu (action bar items), built once it resumes and on InvalidateOptionsMenu.</summary>
        public MenuBuilder OptionsMenu { get; private set; }


        public virtual LayoutInflater LayoutInflater => _inflater ??= ((LayoutInflater)base.GetSystemService(LayoutInflaterService)).CloneInContext(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public virtual Window Window => _window ??= new Window(this, Content);

        public IWindowManager WindowManager => Window.WindowManager;

        public View CurrentFocus => Content.FindFocus();

        /// <summary>The root all content views go into.</summary>
        internal FrameLayout Content => _content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content };

        public override object GetSystemService(string name) => name == LayoutInflaterService ? LayoutInflater : base.GetSystemService(name);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Builds the options menu; AndroidX's FragmentActivity adds its fragments' items.</summary>
        public virtual bool OnCreatePanelMenu(int featureId, IMenu menu) => OnCreateOptionsMenu(menu);

        public virtual bool OnPreparePanel(int featureId, View view, IMenu menu) => OnPrepareOptionsMenu(menu);

        /// <summary>Runs a chosen menu item; AndroidX's FragmentActivity passes it on to its fragments when the activity does not handle it.</summary>
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);

        public virtual void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public View FindViewById(int id) => Content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        /// <summary>There is one thread for the views here, so the action runs at once.</summary>
        public void RunOnUiThread(Action action) => action();

        /// <summary>
        /// The menu is rebuilt at once, while Android posts the rebuild to run later; before the
        /// first resume there is no menu, so nothing happens.
        /// </summary>
        public void InvalidateOptionsMenu()
        {
            if (OptionsMenu == null)
            {
                return;
            }

            OptionsMenu.Clear();
            OnCreatePanelMenu(0, OptionsMenu);
            OnPreparePanel(0, null, OptionsMenu);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            // The result callback reaches only outside intents, through OutsideIntent.Reply; for
            // an activity of the app it is dropped, so OnActivityResult never runs, whereas
            // Android calls it once that activity finishes.
            AndroidHost.StartActivity(this, intent, (code, data) => OnActivityResult(requestCode, code, data));
        }

        public virtual void Finish()
        {
            AndroidHost.Finish(this);
        }

        /// <summary>Finishes this activity and every one below it.</summary>
        public void FinishAffinity()
        {
            // Affinity is not checked: every activity below is finished too, this one first and
            // then downward (with the stack A, B, C and this being B, B finishes, then A); C above
            // stays.
            foreach (var activity in AndroidHost.Activities.TakeWhile(a => a != this).Append(this).Reverse())
            {
                activity.Finish();
            }
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart() => OnStart();

        internal void PerformRestart() => OnRestart();

        internal void PerformResume()
        {
            OnResume();
            OnPostResume();
            if (OptionsMenu == null)
            {
                OptionsMenu = new MenuBuilder(this, item => OnMenuItemSelected(0, item));
                OnCreatePanelMenu(0, OptionsMenu);
                OnPreparePanel(0, null, OptionsMenu);
            }
        }

        internal void PerformPause() => OnPause();

        internal void PerformStop() => OnStop();

        internal void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
        }

    }

    /// <summary>An intent that names no activity class of the app (a browser link, a file picker...): recorded, and a test may answer it (StartActivityForResult).</summary>
    public sealed class OutsideIntent
    {
        private readonly Action<Result, Intent> _receiver;

        internal OutsideIntent(Intent intent, Action<Result, Intent> receiver)
        {
            Intent = intent;
            _receiver = receiver;
        }

        public Intent Intent { get; }

        /// <summary>Answers the request as the outside app would (for example a picked file).</summary>
        public void Reply(Result resultCode, Intent data) => _receiver?.Invoke(resultCode, data);
    }

    /// <summary>
    /// The stand-in for Android's system side: it keeps the activity stack, runs activity lifecycles on the calling thread,
    /// prints toasts and records what the app shows (dialogs, pop-up menus) or asks of other apps (outside intents).
    /// </summary>
    public static class AndroidHost
    {
        private static readonly object Gate = new object();
        private static readonly List<Activity> Stack = new List<Activity>();
        private static readonly List<Dialog> DialogList = new List<Dialog>();
        private static readonly List<OutsideIntent> IntentList = new List<OutsideIntent>();
        private static readonly List<PopupMenu> PopupList = new List<PopupMenu>();

        /// <summary>Raised with an Activity once it is resumed and with a fragment once its view is in place.</summary>
        public static event Action<object> Shown;

        /// <summary>The activity stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (Gate) return Stack.ToArray(); }
        }

        /// <summary>The activity on top (the one shown), or null.</summary>
        public static Activity CurrentActivity
        {
            get { lock (Gate) return Stack.LastOrDefault(); }
        }

        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (Gate) return DialogList.ToArray(); }
        }

        public static IReadOnlyList<OutsideIntent> OutsideIntents
        {
            get { lock (Gate) return IntentList.ToArray(); }
        }

        /// <summary>The pop-up menus shown, in order; Menu.PerformIdentifierAction picks an item.</summary>
        public static IReadOnlyList<PopupMenu> PopupMenus
        {
            get { lock (Gate) return PopupList.ToArray(); }
        }

        /// <summary>Makes the application current and runs its OnCreate, as Android does when the process starts.</summary>
        public static void StartApplication(Application application)
        {
            Application.Context = application;
            application.OnCreate();
        }

        /// <summary>Starts the activity marked MainLauncher in the given assembly.</summary>
        public static Activity LaunchMain(Assembly assembly)
        {
            var type = assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Launch(type, null);
        }

        /// <summary>Creates the activity of the given class and runs its lifecycle up to resumed; the one below is paused and stopped.</summary>
        public static Activity Launch(Type activityType, Intent intent)
        {
            intent ??= new Intent(Application.Context, activityType);
            intent.ComponentType ??= activityType;
            Activity activity = null;
            Run(() => activity = Start(intent));
            return activity;
        }

        internal static void StartActivity(Context from, Intent intent, Action<Result, Intent> resultReceiver)
        {
            if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                Console.WriteLine("[intent] " + intent);
                lock (Gate) IntentList.Add(new OutsideIntent(intent, resultReceiver));
                return;
            }

            Run(() => Start(intent));
        }

        /// <summary>
        /// Runs one lifecycle change; a start or finish asked for while another change is running waits until it is over,
        /// as Android runs them one after the other.
        /// </summary>
        internal static void Run(Action change)
        {
            if (_busy > 0)
            {
                (_pending ??= new Queue<Action>()).Enqueue(change);
                return;
            }

            _busy++;
            try
            {
                change();
                while (_pending?.Count > 0)
                {
                    _pending.Dequeue()();
                }
            }
            finally
            {
                _busy--;
            }
        }

        [ThreadStatic]
        private static int _busy;

        [ThreadStatic]
        private static Queue<Action> _pending;

        private static Activity Start(Intent intent)
        {
            // ClearTask works alone here, while Android honours it only together with NewTask;
            // each old activity then gets Pause, Stop and Destroy, even those below the top that
            // were already stopped.
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
            {
                foreach (var old in Activities.Reverse())
                {
                    old.IsFinishing = true;
                    lock (Gate) Stack.Remove(old);
                    old.PerformPause();
                    old.PerformStop();
                    old.PerformDestroy();
                }
            }

            var previous = CurrentActivity;
            previous?.PerformPause();

            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            lock (Gate) Stack.Add(activity);

            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                if (!activity.IsFinishing)
                {
                    activity.PerformResume();
                    Console.WriteLine("[activity] " + activity.GetType().FullName);
                    Shown?.Invoke(activity);
                }

                if (activity.IsFinishing)
                {
                    activity.PerformPause();
                    activity.PerformStop();
                }
            }

            if (activity.IsFinishing)
            {
                // Finished while starting: it goes away and the one below comes back.
                activity.PerformDestroy();
                if (previous != null)
                {
                    previous.PerformResume();
                    Shown?.Invoke(previous);
                }

                return activity;
            }

            if (previous != null)
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    previous.IsFinishing = true;
                    lock (Gate) Stack.Remove(previous);
                    previous.PerformDestroy();
                }
            }

            return activity;
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }

            activity.IsFinishing = true;
            lock (Gate)
            {
                if (!Stack.Contains(activity))
                {
                    return;
                }

                // Still being created or started: Start ends it.
                if (activity.OptionsMenu == null && Stack.LastOrDefault() == activity && _busy > 0)
                {
                    Stack.Remove(activity);
                    return;
                }
            }

            Run(() =>
            {
                bool wasTop;
                Activity below;
                lock (Gate)
                {
                    wasTop = Stack.LastOrDefault() == activity;
                    Stack.Remove(activity);
                    below = Stack.LastOrDefault();
                }

                if (wasTop)
                {
                    activity.PerformPause();
                }

                if (wasTop && below != null)
                {
                    below.PerformRestart();
                    below.PerformStart();
                    below.PerformResume();
                    Shown?.Invoke(below);
                }

                // Stop runs even for an activity that was not on top and so was already stopped;
                // Android gives such an activity only onDestroy.
                activity.PerformStop();
                activity.PerformDestroy();
            });
        }

        /// <summary>Presses the back button on the shown activity.</summary>
        public static void PressBack() => CurrentActivity?.OnBackPressed();

        internal static void RaiseShown(object view) => Shown?.Invoke(view);

        internal static void RecordToast(string text) => Console.WriteLine("[toast] " + text);

        internal static void RecordPopup(PopupMenu menu)
        {
            Console.WriteLine("[popup] " + string.Join(" | ", menu.Menu.Items.Select(i => i.TitleFormatted)));
            lock (Gate) PopupList.Add(menu);
        }

        internal static void RecordDialog(Dialog dialog)
        {
            Console.WriteLine("[dialog] " + dialog);
            lock (Gate) DialogList.Add(dialog);
        }
    }

    /// <summary>A dialog window: shown dialogs are recorded in AndroidHost.Dialogs and printed.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly FrameLayout _content;

        public Dialog(Context context)
        {
            Context = context;
            _content = new FrameLayout(context);
        }

        protected Dialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public string Title { get; private set; }

        /// <summary>The view the dialog shows (its content).</summary>
        public View ContentView => _content?.ChildCount > 0 ? _content.GetChildAt(0) : null;

        public event EventHandler DismissEvent;

        public virtual void SetTitle(string title) => Title = title;

        /// <summary>
        /// Ignored: the back button never closes a dialog here, while on Android a cancelable
        /// dialog (the default) closes on back.
        /// </summary>
        public void SetCancelable(bool flag)
        {
        }

        public void SetContentView(View view)
        {
            _content.RemoveAllViews();
            _content.AddView(view);
        }

        /// <summary>
        /// Each call records the dialog again, even one already showing; Android's Show does
        /// nothing more for a dialog that is showing.
        /// </summary>
        public virtual void Show()
        {
            IsShowing = true;
            AndroidHost.RecordDialog(this);
        }

        /// <summary>
        /// DismissEvent runs at once, inside Dismiss; Android posts the dismiss listener to run
        /// afterwards.
        /// </summary>
        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString() => Title ?? "";
    }

    /// <summary>A dialog with a title, a message and up to three buttons; GetButton(which).PerformClick() chooses one.</summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        protected AlertDialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Message { get; private set; }

        public void SetMessage(string message) => Message = message;

        public void SetView(View view) => SetContentView(view);

        /// <summary>
        /// The button exists as soon as it is set, before Show; Android gives null until the dialog
        /// has been shown.
        /// </summary>
        public Button GetButton(int whichButton) => _buttons.TryGetValue(whichButton, out var button) ? button : null;

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            };
            _buttons[whichButton] = button;
        }

        public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener) =>
            SetButton(whichButton, text, (s, e) => listener?.OnClick(this, e.Which));

        public override string ToString() => string.Join(" | ", new[] { Title, Message }.Concat(_buttons.Values.Select(b => "[" + b.Text + "]")).Where(s => !string.IsNullOrEmpty(s)));

        public class Builder : Java.Lang.Object
        {
            private readonly List<Action<AlertDialog>> _steps = new List<Action<AlertDialog>>();

            public Builder(Context context)
            {
                Context = context;
            }

            public Context Context { get; }

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));

            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));

            public Builder SetView(View view) => Step(d => d.SetView(view));

            public Builder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Positive, text, handler));

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Step(d => d.SetButton((int)DialogButtonType.Positive, text, listener));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Negative, text, handler));

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Step(d => d.SetButton((int)DialogButtonType.Negative, text, listener));

            public AlertDialog Create() => Apply(new AlertDialog(Context));

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            /// <summary>Applies what was set on the builder to a new dialog (used by AndroidX's builder too).</summary>
            public T Apply<T>(T dialog) where T : AlertDialog
            {
                foreach (var step in _steps)
                {
                    step(dialog);
                }

                return dialog;
            }

            private Builder Step(Action<AlertDialog> step)
            {
                _steps.Add(step);
                return this;
            }
        }
    }

    /// <summary>A time picker dialog: OK reports the picker's hour and minute.</summary>
    public class TimePickerDialog : AlertDialog
    {
        private readonly TimePicker _picker;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : this(context, 0, callBack, hourOfDay, minute, is24HourView)
        {
        }

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : this(context, 0, listener, hourOfDay, minute, is24HourView)
        {
        }

        public TimePickerDialog(Context context, int themeResId, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : this(context, themeResId, (s, e) => listener?.OnTimeSet(e.View, e.HourOfDay, e.Minute), hourOfDay, minute, is24HourView)
        {
        }

        /// <summary>
        /// themeResId and is24HourView are ignored, and only an OK button is set, while Android's
        /// dialog also has Cancel.
        /// </summary>
        public TimePickerDialog(Context context, int themeResId, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            _picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            _picker.TimeChanged += (s, e) => OnTimeChanged(_picker, e.HourOfDay, e.Minute);
            SetView(_picker);
            SetButton((int)DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(_picker, _picker.Hour, _picker.Minute)));
        }

        protected TimePickerDialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual void OnTimeChanged(TimePicker view, int hourOfDay, int minute)
        {
        }

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(TimePicker view, int hourOfDay, int minute)
            {
                View = view;
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public TimePicker View { get; }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    /// <summary>A date picker dialog holding its DatePicker.</summary>
    public class DatePickerDialog : AlertDialog
    {
        /// <summary>
        /// No buttons are set, so nothing confirms or cancels the date; Android's dialog has OK and
        /// Cancel.
        /// </summary>
        public DatePickerDialog(Context context) : base(context)
        {
            DatePicker = new DatePicker(context);
            SetView(DatePicker);
        }

        public DatePicker DatePicker { get; }
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
    }

    /// <summary>Download requests are recorded and printed; nothing is fetched.</summary>
    public class DownloadManager : Java.Lang.Object
    {
        private static long _count;

        /// <summary>
        /// The returned id counts requests across all instances (1 for the first, then 2, 3...),
        /// with no download behind it.
        /// </summary>
        public long Enqueue(Request request)
        {
            Console.WriteLine("[download] " + request.Uri);
            return System.Threading.Interlocked.Increment(ref _count);
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }

            /// <summary>
            /// This setter and the ones below ignore their argument and return the same request;
            /// only the URI given to the constructor is kept.
            /// </summary>
            public Request AddRequestHeader(string header, string value) => this;

            public Request SetTitle(string title) => this;

            public Request SetDescription(string description) => this;

            public Request SetMimeType(string mimeType) => this;

            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;

            public Request SetRequiresCharging(bool requiresCharging) => this;

            public Request SetAllowedOverMetered(bool allow) => this;

            public Request SetAllowedOverRoaming(bool allow) => this;

            public Request SetDestinationUri(Android.Net.Uri uri) => this;
        }
    }
}
