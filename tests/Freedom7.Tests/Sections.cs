using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;

namespace Freedom7.Tests
{
    /// <summary>
    /// What the section tests do as a user does.
    /// </summary>
    internal static class Sections
    {
        /// <summary>
        /// Runs the test as Android runs the app: every continuation back on one thread, one at a time.
        /// </summary>
        public static void OnUiThread(Func<Task> test)
        {
            var previous = SynchronizationContext.Current;
            var loop = new Loop();
            SynchronizationContext.SetSynchronizationContext(loop);
            try
            {
                var run = test();
                run.ContinueWith(_ => loop.Complete(), TaskScheduler.Default);
                loop.Run();
                run.GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class Loop : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

            /// <summary>
            /// What is posted after the test has ended runs on the thread pool.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    _queue.Add((d, state));
                }
                catch (InvalidOperationException)
                {
                    base.Post(d, state);
                }
            }

            public void Complete() => _queue.CompleteAdding();

            public void Run()
            {
                foreach (var (d, state) in _queue.GetConsumingEnumerable())
                {
                    d(state);
                }
            }
        }

        public static async Task<T> Open<T>(MenuType section, Func<T, bool> loaded) where T : class
        {
            await AppSession.SignIn();
            await Until(() => AppSession.Menu() != null);
            AppSession.TapMenu(section);
            return await Shown(loaded);
        }

        public static async Task<T> Shown<T>(Func<T, bool> loaded) where T : class
        {
            await Until(() => AppSession.Screen<T>() is T screen && loaded(screen));
            return AppSession.Screen<T>();
        }

        /// <summary>
        /// Waits, up to 20 s on a busy machine, for what a tap started; the stand-in's store is read as its routes
        /// read it, under its lock.
        /// </summary>
        public static Task Until(Func<bool> condition) => AppSession.Until(() =>
        {
            lock (TestHost.Store)
            {
                return condition();
            }
        });

        /// <summary>Changes the stand-in's store as its routes do, under its lock.</summary>
        public static void InStore(Action change)
        {
            lock (TestHost.Store)
            {
                change();
            }
        }

        public static AndroidX.Fragment.App.Fragment Fragment() => AppSession.Fragments.Last();

        /// <summary>The first weekday at least that many days ahead.</summary>
        public static DateTime Weekday(int days)
        {
            var day = DateTime.Today.AddDays(days);
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                day = day.AddDays(1);
            }
            return day;
        }

        /// <summary>A file of that size chosen in the system picker the upload screen opens.</summary>
        public static void Pick(AndroidX.Fragment.App.Fragment upload, string name, int size)
        {
            var file = Path.Combine(Path.GetTempPath(), "freedom7-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, new byte[size]);
            upload.View.FindViewById<ImageButton>(Resource.Id.btn_chose_files).PerformClick();
            AndroidHost.OutsideIntents.Last().Reply(Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(file)) });
        }

        /// <summary>The trip's cities and dates typed and picked, the member travelling and the travel rules read ticked.</summary>
        public static async Task FillTrip(TripEditViewModel edit)
        {
            AppSession.Type(nameof(edit.DepartureCity), "Moncton");
            AppSession.Type(nameof(edit.DestinationCity), "Halifax");
            await AppSession.PickDate(nameof(edit.SetDepartureDateCommand), DateTime.Today.AddDays(20));
            await AppSession.PickDate(nameof(edit.SetReturnDateCommand), DateTime.Today.AddDays(25));
            await Tick(edit, "MemberTravelling", "true");
            await Tick(edit, "TravelRulesRead", "true");
        }

        public static TripsDynamicFieldDetailsWrapper Field(TripEditViewModel edit, string name) =>
            edit.DynamicFieldsWrapper.First(f => f.DynamicFieldInfo.FieldName == name);

        /// <summary>The row of the trip's field of that name.</summary>
        public static Task<Android.Views.View> FieldRow(string name) =>
            AppSession.Row(nameof(TripEditViewModel.DynamicFieldsWrapper), f => ((TripsDynamicFieldDetailsWrapper)f).DynamicFieldInfo.FieldName == name);

        /// <summary>Ticks ("true") or clears the check box of the trip's field of that name.</summary>
        public static async Task Tick(TripEditViewModel edit, string name, string value)
        {
            var box = (CompoundButton)AppSession.Bound("DynamicFieldValue.FieldValue", "Checked", await FieldRow(name));
            if (box.Checked != bool.Parse(value))
            {
                box.PerformClick();
            }
        }
    }
}
