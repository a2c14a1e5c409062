using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PraSubmitVideo;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.PraSubmitVideo
{
    /// <summary>
    /// Shown once the questionnaire is submitted: its message and video, then the button that goes on to the dashboard.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PraSubmitVideoActivity : BaseActivity<PraSubmitVideoViewModel>
    {
        protected override int FragmentId => Resource.Layout.activity_pra_submit_video;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var video = FindViewById<VideoView>(Resource.Id.pra_video);
            video.SetVideoURI(Android.Net.Uri.Parse(ViewModel.PraVideoUrl));
            video.Start();
        }
    }
}
