// Does Android's part and no more: creates the app's Application, launches its MainLauncher activity as Android
// does, and lets the app run; each screen is printed as it opens (view class, view model, ids and texts of its views).
// With FREEDOM7_SERVER set (e.g. http://127.0.0.1:5080) the app talks to the server stand-in there.
using System;
using System.Linq;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using MvvmCross.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

var idNames = typeof(Resource.Id).GetFields()
    .GroupBy(f => (int)f.GetRawConstantValue())
    .ToDictionary(g => g.Key, g => g.First().Name);

AndroidHost.Shown += shown =>
{
    var root = shown is Activity activity ? activity.Window.DecorView : ((Fragment)shown).View;
    Console.WriteLine($"== {shown.GetType().Name} ({(shown as IMvxView)?.ViewModel?.GetType().Name ?? "no view model"})");
    foreach (var view in root?.FindAll() ?? Enumerable.Empty<View>())
    {
        if (idNames.TryGetValue(view.Id, out var name) || view is TextView)
        {
            Console.WriteLine($"   {name ?? "-"}: {view.GetType().Name} {(view as TextView)?.Text}");
        }
    }
};

AndroidHost.StartApplication(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
AndroidHost.LaunchMain(typeof(MainApplication).Assembly);

Console.WriteLine("(the app runs; press Enter to stop)");
Console.ReadLine();
