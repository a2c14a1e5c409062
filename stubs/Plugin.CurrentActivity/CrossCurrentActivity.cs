// Stand-in for Plugin.CurrentActivity: reports the activity the stand-in host shows and the application context.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }

        Context AppContext { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            private Activity _initActivity;

            /// <summary>The activity on top of the host's stack (the one Init was given when the stack is empty).</summary>
            public Activity Activity => AndroidHost.CurrentActivity ?? _initActivity;

            public Context AppContext => Application.Context ?? Activity;

            public void Init(Activity activity, Bundle bundle) => _initActivity = activity;
        }
    }
}
