using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Menu;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Views;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Drives the started app as a user does: through the screens' views (typed into, tapped, their rows chosen).
    /// </summary>
    public static class AppSession
    {
        public const string Email = "transferee@example.com";
        public const string Password = "Freedom7!Move";

        /// <summary>The fragments of the current activity, top one last.</summary>
        public static Fragment[] Fragments =>
            (AndroidHost.CurrentActivity as AppCompatActivity)?.SupportFragmentManager.Fragments.ToArray() ?? new Fragment[0];

        /// <summary>The view model of the newest shown fragment (its views or dialog made) or activity of that view-model type.</summary>
        public static T Screen<T>() where T : class =>
            Fragments.Where(f => f.View != null || f is DialogFragment).OfType<IMvxView>().Select(v => v.ViewModel).OfType<T>().LastOrDefault()
            ?? (AndroidHost.CurrentActivity as IMvxView)?.ViewModel as T;

        /// <summary>Waits (up to 20 s on a busy machine) for what a tap started to show, as a user waits for the screen.</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 800 && !condition(); i++)
            {
                await Task.Delay(25);
            }
            Assert.True(condition(), $"The app did not get there in time; shown: {AndroidHost.CurrentActivity?.GetType().Name} {string.Join(", ", Fragments.Select(f => f.GetType().Name))}");
        }

        /// <summary>Signs out through the menu if someone is signed in, then signs in on the sign-in screen.</summary>
        public static async Task<LoginViewModel> SignIn(string email = Email, string password = Password)
        {
            var login = await SignInScreen();
            Type(nameof(login.Email), email);
            Type(nameof(login.Password), password);
            await TapAndWait(nameof(login.LoginBtnClickCommand));
            return login;
        }

        /// <summary>The sign-in screen, after signing out through the menu if someone is signed in.</summary>
        public static async Task<LoginViewModel> SignInScreen()
        {
            TestHost.EnsureApp();
            await SignOut();
            if (Screen<LoginViewModel>() == null)
            {
                // Another screen replaced it (a login menu opened later), or the app was left: it is opened as sign-out opens it.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LoginViewModel>();
            }
            await Until(() => Screen<LoginViewModel>() != null);
            // Android keeps the signed-out session's activities under the sign-in screen; they are closed, as a user
            // clearing the app's recent screens would, so that their view models stop listening to the settings.
            var shown = AndroidHost.CurrentActivity;
            foreach (var old in AndroidHost.Activities.Where(a => a != shown))
            {
                old.Finish();
            }
            return Screen<LoginViewModel>();
        }

        /// <summary>
        /// Signs out through the menu's sign-out row, when the signed-in app is shown. A session that a service call ended
        /// or replaced behind the screens (its current move gone) is not gone back through: its pages would load again
        /// with no move.
        /// </summary>
        public static async Task SignOut()
        {
            var menu = Galvifen.Freedom7.Mobile.Services.Helpers.AppSettings.CurrentMove == null ? null : Menu();
            if (menu != null)
            {
                // The screens that appeared again on the way back to the menu load first, and what the signed-out screens
                // still send (and is refused) is over before anyone signs in again.
                await Settle();
                TapMenu(MenuType.SignOut);
                await Until(() => Screen<LoginViewModel>() != null && string.IsNullOrEmpty(Galvifen.Freedom7.Mobile.Services.Helpers.AppSettings.AccessToken));
                await Settle();
            }
        }

        /// <summary>Lets the loads that the last step started end, as a user waits for a screen to settle.</summary>
        public static async Task Settle()
        {
            await Task.Delay(50);
            await Until(() => TestHost.RequestsUnderWay == 0);
        }

        /// <summary>
        /// The menu of the signed-in app. The menu and the screens share content_frame: the menu at the root, each screen put
        /// over it on the back stack. The dashboard keeps back for itself (a second press leaves the app), so the back stack
        /// is popped to its root as the toolbar's menu button shows it; other activities are left with back.
        /// </summary>
        public static MenuViewModel Menu()
        {
            for (var i = 0; i < 20 && AndroidHost.CurrentActivity != null; i++)
            {
                if (!(AndroidHost.CurrentActivity is MainActivity main))
                {
                    if (AndroidHost.CurrentActivity.GetType().Namespace == typeof(MainLoginActivity).Namespace)
                    {
                        return null;
                    }
                    AndroidHost.PressBack();
                    continue;
                }
                var menu = Fragments.OfType<MenuFragment>().LastOrDefault();
                if (menu != null)
                {
                    return menu.ViewModel;
                }
                if (!main.SupportFragmentManager.PopBackStackImmediate())
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>Taps the menu's row of that section, back on the menu first.</summary>
        public static void TapMenu(MenuType section)
        {
            Assert.NotNull(Menu());
            TapRow(nameof(MenuViewModel.Items), g => ((MenuListGroup)g).Type == section, Fragments.OfType<MenuFragment>().Last().View);
        }

        /// <summary>The roots of the shown views, top first: the fragments' views, then the activity's.</summary>
        public static IEnumerable<View> Roots =>
            Fragments.Reverse().Select(f => f.View).Append((AndroidHost.CurrentActivity as AppCompatActivity)?.Window?.DecorView).Where(v => v != null);

        /// <summary>The first shown view with that id, top screen first.</summary>
        public static T ViewById<T>(int id) where T : View =>
            Roots.Select(r => r.FindViewById(id)).OfType<T>().FirstOrDefault() ?? throw new Xunit.Sdk.XunitException("No shown view has id " + id);

        /// <summary>
        /// The first shown view (top screen first, rows included, a visible one before a hidden one) that binds that member
        /// of its data context, for that target when one is named ("Text", "Click", "ItemsSource"...).
        /// </summary>
        public static View Bound(string member, string target = null, View under = null) =>
            Bindings(under).Where(b => b.Member == member && (target == null || b.Target == target)).OrderBy(b => Visible(b.View) ? 0 : 1).FirstOrDefault().View
            ?? throw new Xunit.Sdk.XunitException($"No shown view binds {target} {member}");

        /// <summary>Whether the view and the views holding it are visible.</summary>
        private static bool Visible(View view) => view == null || (view.Visibility == ViewStates.Visible && Visible(view.Parent as View));

        /// <summary>Types the text into the view bound to that member, as a user does.</summary>
        public static void Type(string member, string text, View under = null) => ((TextView)Bound(member, "Text", under)).Text = text;

        /// <summary>Ticks or clears the check box (switch) bound to that member, as a user taps it.</summary>
        public static void Check(string member, bool value)
        {
            var box = (CompoundButton)Bound(member, "Checked");
            if (box.Checked != value)
            {
                Assert.True(box.PerformClick());
            }
        }

        /// <summary>Taps the view whose Click is bound to that command.</summary>
        public static View Tap(string command, View under = null)
        {
            var view = Bound(command, "Click", under);
            Assert.True(view.PerformClick(), "Nothing handled the tap on " + command);
            return view;
        }

        /// <summary>Taps the view bound to that command and waits until the command it runs has run to its end.</summary>
        public static async Task TapAndWait(string command, View under = null)
        {
            var binding = AllBindings(under).First(b => b.Member == command && b.Target == "Click" && Visible(b.View));
            var running = Field(binding.TargetBinding, "_command");
            Assert.True(binding.View.PerformClick(), "Nothing handled the tap on " + command);
            await Until(() => !(running is MvxAsyncCommandBase) || (int)Field(running, "_running") == 0);
        }

        /// <summary>The text that the view bound to that member shows.</summary>
        public static string Shown(string member, View under = null) => ((TextView)Bound(member, "Text", under)).Text;

        /// <summary>Taps the view bound to that command (in that view, when one is named) and picks the date in the date picker it opens.</summary>
        public static async Task PickDate(string command, DateTime date, View under = null)
        {
            var before = AndroidHost.Dialogs.Count;
            Tap(command, under);
            await Until(() => AndroidHost.Dialogs.Skip(before).OfType<DatePickerDialog>().Any(d => d.IsShowing));
            var picker = AndroidHost.Dialogs.Skip(before).OfType<DatePickerDialog>().Last();
            picker.DatePicker.DateTime = date;
            picker.GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
        }

        /// <summary>The row views of a list (list, spinner, recycler or expandable list), in order.</summary>
        public static View[] Rows(View list) => Enumerable.Range(0, ((ViewGroup)list).ChildCount).Select(((ViewGroup)list).GetChildAt).ToArray();

        /// <summary>
        /// Taps the row of the list bound to that member (its ItemsSource) that shows the item: a spinner chooses it, an
        /// expandable list opens the group that holds it first (a group that matches itself is tapped as a group).
        /// </summary>
        public static void TapRow(string itemsSource, Func<object, bool> item, View under = null)
        {
            var list = Bound(itemsSource, "ItemsSource", under);
            var items = Items(list).Cast<object>().ToList();
            var position = items.FindIndex(i => item(i));
            if (list is ExpandableListView expandable)
            {
                var group = position >= 0 ? position : items.FindIndex(g => ((IEnumerable)g).Cast<object>().Any(item));
                Assert.True(group >= 0, "No row of " + itemsSource + " shows the item");
                if (position >= 0)
                {
                    expandable.PerformGroupClick(group);
                    return;
                }
                if (!expandable.IsGroupExpanded(group))
                {
                    expandable.PerformGroupClick(group);
                }
                expandable.PerformChildClick(group, ((IEnumerable)items[group]).Cast<object>().ToList().FindIndex(i => item(i)));
                return;
            }
            Assert.True(position >= 0, "No row of " + itemsSource + " shows the item");
            switch (list)
            {
                case Spinner spinner:
                    spinner.SetSelection(position);
                    break;
                case AdapterView adapterView:
                    adapterView.PerformItemClick(Rows(list).ElementAtOrDefault(position), position, position);
                    break;
                default:
                    Rows(list)[position].PerformClick();
                    break;
            }
        }

        /// <summary>
        /// The row view of the list bound to that member (its ItemsSource; in that view, when one is named) that shows the
        /// item, once the list has laid it out: the row whose views bind to the item (an expandable list's group that holds
        /// it is opened first, as a user opens it).
        /// </summary>
        public static async Task<View> Row(string itemsSource, Func<object, bool> item, View under = null)
        {
            View row = null;
            await Until(() =>
            {
                var list = Bound(itemsSource, "ItemsSource", under);
                var groups = Items(list).Cast<object>().ToList();
                var expandable = list as ExpandableListView;
                var shown = groups.Concat(expandable == null ? new object[0] : groups.SelectMany(g => ((IEnumerable)g).Cast<object>())).Where(item).ToList();
                if (expandable != null)
                {
                    OpenGroups(expandable, g => ((IEnumerable)g).Cast<object>().Any(shown.Contains));
                }
                var rows = Rows(list);
                row = Bindings().Where(b => shown.Contains(b.DataContext)).Select(b => rows.FirstOrDefault(r => r.FindAll().Contains(b.View))).FirstOrDefault(r => r != null);
                return row != null;
            });
            return row;
        }

        /// <summary>The items a list shows: its adapter's ItemsSource.</summary>
        public static IEnumerable Items(View list) =>
            (IEnumerable)list.GetType().GetProperty("ItemsSource")?.GetValue(list) ?? new object[0];

        /// <summary>The bindings of the shown views of the screens and of their rows: the view set, the target's name and the member bound.</summary>
        public static IEnumerable<(View View, string Target, string Member, object DataContext)> Bindings(View under = null) =>
            AllBindings(under).Select(b => (b.View, b.Target, b.Member, b.DataContext));

        private static IEnumerable<(View View, string Target, string Member, object DataContext, object TargetBinding)> AllBindings(View under)
        {
            var owners = Fragments.Reverse().SelectMany(WithChildren).Cast<object>().Append(AndroidHost.CurrentActivity).OfType<IMvxBindingContextOwner>();
            var contexts = owners.Select(o => o.BindingContext).ToList();
            // Each shown view once, top screen first (the activity's root holds the fragments' views too).
            var shown = new Dictionary<View, int>();
            foreach (var view in Roots.SelectMany(r => r.FindAll()))
            {
                shown.TryAdd(view, shown.Count);
            }
            foreach (var adapter in shown.Keys.Select(AdapterOf).Where(a => a != null).Distinct())
            {
                contexts.AddRange(ItemContexts(adapter));
            }
            var views = under != null ? new HashSet<View>(under.FindAll()) : null;
            var bindings = new List<(View View, string Target, string Member, object DataContext, object TargetBinding)>();
            foreach (var binding in contexts.Where(c => c != null).Distinct().SelectMany(c => ((IEnumerable)Field(c, "_bindings")).Cast<object>().ToList()))
            {
                var description = (MvvmCross.Binding.Bindings.MvxBindingDescription)Field(binding, "_description");
                var targetBinding = Field(binding, "_targetBinding");
                var view = targetBinding?.GetType().GetProperty("Target", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(targetBinding) as View;
                if (view != null && shown.ContainsKey(view) && (views == null || views.Contains(view)))
                {
                    bindings.Add((view, description.TargetName, description.SourcePath, Field(binding, "_dataContext"), targetBinding));
                }
            }
            return bindings.OrderBy(b => shown[b.View]);
        }

        /// <summary>A fragment and the fragments it shows inside it (the pages of its view pager), top first.</summary>
        private static IEnumerable<Fragment> WithChildren(Fragment fragment) =>
            new[] { fragment }.Concat(fragment.ChildFragmentManager.Fragments.Reverse().SelectMany(WithChildren));

        private static object AdapterOf(View view) => view switch
        {
            ExpandableListView expandable => expandable.ExpandableListAdapter,
            AdapterView list => list.GetType().GetProperty("RawAdapter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list),
            AndroidX.RecyclerView.Widget.RecyclerView recycler => recycler.GetAdapter(),
            _ => null,
        };

        /// <summary>The binding contexts of an MvvmCross adapter's item views.</summary>
        private static IEnumerable<IMvxBindingContext> ItemContexts(object adapter)
        {
            var items = Field(adapter, "_items");
            // A recycler adapter keeps its rows' contexts in its view holders, the other adapters in their items.
            if (Field(adapter, "_holders") is IEnumerable holders)
            {
                lock (holders)
                {
                    return holders.Cast<IMvxBindingContextOwner>().Select(h => h.BindingContext).ToList();
                }
            }
            if (!(items != null && Field(items, "_itemContexts") is IEnumerable contexts))
            {
                return Enumerable.Empty<IMvxBindingContext>();
            }
            lock (contexts)
            {
                return contexts.Cast<IMvxBindingContext>().ToList();
            }
        }

        /// <summary>A private field of the object or of its base classes; null when there is none.</summary>
        private static object Field(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field.GetValue(target);
                }
            }
            return null;
        }

        /// <summary>The Finances section opened from the menu, on the tab at that position.</summary>
        public static async Task<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinancesViewModel> Finances(int tab)
        {
            TapMenu(MenuType.Finances);
            await Until(() => Screen<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinancesViewModel>() != null);
            FinancesTab(tab);
            return Screen<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinancesViewModel>();
        }

        /// <summary>The view of the shown Finances section's tab at that position, shown (swiped to) if it is not.</summary>
        public static View FinancesTab(int tab)
        {
            var pager = Fragments.OfType<Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.FinancesFragment>().Last().View
                .FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Galvifen.Freedom7.Mobile.Droid.Resource.Id.viewpager);
            pager.CurrentItem = tab;
            return ((Fragment)pager.Adapter.InstantiateItem(pager, tab)).View;
        }

        /// <summary>
        /// Taps the item of the action bar's menu, which the screen handles: it answers true for it, unless it is one of the
        /// screens that answer false for an item they handle (answersTrue: false).
        /// </summary>
        public static void Tap(int menuItem, bool answersTrue = true)
        {
            var menu = AndroidHost.CurrentActivity.OptionsMenu;
            Assert.NotNull(menu.FindItem(menuItem));
            Assert.True(menu.PerformIdentifierAction(menuItem, 0) || !answersTrue, "Nothing handled the menu item " + menuItem);
        }

        /// <summary>The newest shown dialog (with that title or message, when one is named), once it is shown.</summary>
        public static async Task<Android.App.AlertDialog> Dialog(string text = null)
        {
            Android.App.AlertDialog Find() => AndroidHost.Dialogs.OfType<Android.App.AlertDialog>().LastOrDefault(d => d.IsShowing && (text == null || d.Title == text || d.Message == text));
            await Until(() => Find() != null);
            return Find();
        }

        /// <summary>Presses the positive button (the only one, where there is one) of the dialog (with that title or message) once it shows.</summary>
        public static async Task Confirm(string text = null)
        {
            var dialog = await Dialog(text);
            (dialog.GetButton((int)Android.Content.DialogButtonType.Positive) ?? dialog.GetButton((int)Android.Content.DialogButtonType.Negative)).PerformClick();
        }

        /// <summary>
        /// Signs in (with that password) and runs the test's own calls to the app's services; requests still running for
        /// the session just closed may sign this one out (their refused token refresh signs out), so it is done again then.
        /// </summary>
        public static async Task SignInAgainIfSignedOut(string password = Password, Func<Task> calls = null)
        {
            for (var attempt = 0; ; attempt++)
            {
                await SignIn(Email, password);
                try
                {
                    await Task.Delay(200);
                    Assert.False(string.IsNullOrEmpty(Galvifen.Freedom7.Mobile.Services.Helpers.AppSettings.AccessToken), "The session was signed out");
                    await (calls?.Invoke() ?? Task.CompletedTask);
                    return;
                }
                catch (Exception e) when (attempt < 2 && (e is Galvifen.Freedom7.Mobile.Services.Exceptions.ServerResponseErrorException || e is Xunit.Sdk.FalseException))
                {
                }
            }
        }

        /// <summary>Opens the groups of the expandable list that match (those not open yet), as a tap on their rows does.</summary>
        public static void OpenGroups(ExpandableListView expandable, Func<object, bool> group)
        {
            var groups = Items(expandable).Cast<object>().ToList();
            for (var g = 0; g < groups.Count; g++)
            {
                if (group(groups[g]) && !expandable.IsGroupExpanded(g))
                {
                    expandable.PerformGroupClick(g);
                }
            }
        }

        /// <summary>Taps the button of that choice among the buttons of the list bound to that member.</summary>
        public static async Task TapChoice<T>(string buttons, T choice) =>
            Tap("ClickCommand", await Row(buttons, b => Equals(((Galvifen.Freedom7.Mobile.ViewModels.Models.ButtonSelectModel<T>)b).Data, choice)));

        /// <summary>
        /// Taps the button of that choice until the page has taken it: a claim-flow page validates a tap only once it has
        /// read the move's profile and claims.
        /// </summary>
        public static async Task TapChoiceUntil<T>(string buttons, T choice, Func<bool> taken)
        {
            for (var i = 0; i < 800 && !taken(); i++)
            {
                await TapChoice(buttons, choice);
                await Task.Delay(25);
            }
            Assert.True(taken(), "The page did not take the choice in time.");
        }

        /// <summary>What the stand-in's store holds of that kind for the move, read under its lock as its routes read it.</summary>
        public static List<T> Store<T>(int moveId)
        {
            lock (TestHost.Store)
                return TestHost.Store.ForMove<T>(moveId).ToList();
        }

        /// <summary>The relocation office's decision on a submitted claim or advance of the move ("claims/7"), with what more it says.</summary>
        public static async Task Office(int moveId, string what, string status, string more = "")
        {
            using var http = new System.Net.Http.HttpClient();
            var response = await http.PostAsync($"{TestHost.ServerUrl}/_office/{moveId}/{what}/assess", new System.Net.Http.StringContent("{\"status\":\"" + status + "\"" + more + "}", System.Text.Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
        }

        /// <summary>Taps the row of the list bound to that member (in that view) that shows the item, once the list has laid it out.</summary>
        public static async Task TapRowOnceShown(string itemsSource, Func<object, bool> item, View under = null)
        {
            await Row(itemsSource, item, under);
            TapRow(itemsSource, item, under);
        }

        /// <summary>
        /// An advance of one home purchase category (commented "Deposit"), requested and submitted through the advance
        /// service once the advances still waiting for the office are rejected (one advance of a category waits at a time).
        /// </summary>
        public static async Task<int> SubmittedAdvance(int moveId, decimal amount)
        {
            foreach (var waiting in Store<AdvanceListModel>(moveId).Where(a => a.Status == AdvanceStatus.Submitted))
            {
                await Office(moveId, $"advances/{waiting.AdvanceId}", "Rejected");
            }
            var service = Mvx.IoCProvider.Resolve<IAdvanceService>();
            var advance = await service.CreateAdvance(moveId, new AdvanceModel
            {
                Categories = new List<AdvanceExpenseCategoryModel> { new AdvanceExpenseCategoryModel { ExpenseCategoryId = 3, RequestedAmount = amount, Comments = "Deposit" } }
            });
            await service.SubmitAdvance(moveId, advance.AdvanceId);
            return advance.AdvanceId;
        }

        /// <summary>The one view of that type in the newest shown fragment of that type.</summary>
        public static TView ViewIn<TFragment, TView>() where TFragment : Fragment where TView : View =>
            Fragments.OfType<TFragment>().Last().View.FindAll().OfType<TView>().Single();
    }

    /// <summary>
    /// The addresses of the HTTP requests that the process sends while this is open (HttpClient's diagnostic events).
    /// </summary>
    public sealed class SentRequests : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<Uri> Uris = new System.Collections.Concurrent.ConcurrentQueue<Uri>();
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        public SentRequests() => _subscriptions.Add(System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(this));

        public void OnNext(System.Diagnostics.DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                lock (_subscriptions)
                {
                    _subscriptions.Add(listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut")));
                }
            }
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
            {
                Uris.Enqueue(((System.Net.Http.HttpRequestMessage)e.Value.GetType().GetProperty("Request").GetValue(e.Value)).RequestUri);
            }
        }

        public void Dispose()
        {
            lock (_subscriptions)
            {
                _subscriptions.ForEach(s => s.Dispose());
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
