/*
 * Plays a recording's audio or video stream in a video view with a media controller, and keeps the
 * view model busy until the player is ready or fails. OnCreateView binds the view model, sizes the
 * player from the screen width, and wires the controller and this fragment as prepared and error
 * listener. It then sets the stream URI, if one exists, and marks the view model busy. OnPrepared
 * or OnError clears that busy flag, and OnConfigurationChanged switches the player to full screen
 * when the device turns to landscape.
 */
using System;

using Android.Content.Res;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Communications;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Google.Android.Material.AppBar;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.RecordingsVideoFragment")]
    public class RecordingsVideoFragment : BaseFragment<RecordingsVideoViewModel>, MediaPlayer.IOnPreparedListener, MediaPlayer.IOnErrorListener
    {
        protected override int FragmentId => Resource.Layout.fragment_recordings_video;

        private SmartVideoView _videoView;
        private MediaController _controller;
        private AppBarLayout _appBar;
        /// <summary>
        /// False while the player has its normal size. ToggleFullScreen reads this flag to pick a
        /// layout and then flips it.
        /// </summary>
        bool fullScreen;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<RecordingsVideoFragment, RecordingsVideoViewModel>();
            set.Apply();

            _appBar = view.FindViewById<AppBarLayout>(Resource.Id.appBarLayout);

            _videoView = view.FindViewById<SmartVideoView>(Resource.Id.videoPlayer);
            var displaymetrics = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
            int width = displaymetrics.WidthPixels;
            // The height is the width divided by 1.78, about a 16:9 frame. For example, a
            // 1080-pixel-wide screen gives 1080 / 1.78 = 606.7, which the int cast cuts to 606.
            _videoView.LayoutParameters.Height = (int)(width / 1.78);

            // Passing false leaves out the fast-forward and rewind buttons.
            _controller = new MediaController(Activity, false);
            _controller.SetMediaPlayer(_videoView);

            _controller.SetAnchorView(_videoView);
            _videoView.SetMediaController(_controller);
            _videoView.SetOnPreparedListener(this);
            _videoView.SetOnErrorListener(this);

            // With a null or empty StreamUrl, no URI is set and the player is left without a
            // source.
            if(!string.IsNullOrEmpty(ViewModel.StreamUrl))
            {
                _videoView.SetVideoURI(Android.Net.Uri.Parse(ViewModel.StreamUrl));
            }

            Activity.Title = ViewModel.Title;
            // The icon follows IsVideo and is chosen after the title is set.
            ViewModel.DrawableId = ViewModel.IsVideo ? Resource.Drawable.video_icon : Resource.Drawable.audio_icon;

            // Cleared again in OnPrepared or OnError.
            ViewModel.IsBusy = true;

            return view;
        }

        /// <summary>
        /// Full screen uses match-parent size on both axes, aligns all four parent edges and hides
        /// the app bar. The other branch uses full width and wrapped height and shows the app bar
        /// again, which replaces the 16:9 height set in OnCreateView.
        /// </summary>
        void ToggleFullScreen()
        {
            if(!fullScreen)
            {
                RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                rp.AddRule(LayoutRules.AlignParentBottom);
                rp.AddRule(LayoutRules.AlignParentTop);
                rp.AddRule(LayoutRules.AlignParentLeft);
                rp.AddRule(LayoutRules.AlignParentRight);
                _appBar.Visibility = ViewStates.Invisible;
                _videoView.LayoutParameters = rp;
            }
            else
            {
                RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                rp.RemoveRule(LayoutRules.AlignParentBottom);
                rp.RemoveRule(LayoutRules.AlignParentTop);
                rp.RemoveRule(LayoutRules.AlignParentLeft);
                rp.RemoveRule(LayoutRules.AlignParentRight);
                _appBar.Visibility = ViewStates.Visible;
                _videoView.LayoutParameters = rp;
            }
            fullScreen = !fullScreen;
        }

        public void OnPrepared(MediaPlayer mp)
        {
            // The anchor is set again once the player is ready. Show(0) keeps the controller
            // visible until it is hidden.
            _controller.SetAnchorView(_videoView);
            _videoView.SetVideoSize(mp.VideoWidth, mp.VideoHeight);
            _controller.Show(0);
            ViewModel.IsBusy = false;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Setting fullScreen to false first makes the toggle take the full screen branch
            // whatever the flag held before. Only a change to landscape is handled here.
            if(newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                fullScreen = false;
                ToggleFullScreen();
            }
        }

        public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
        {
            // Shows the error kind in a long toast and clears the busy state. Returning true tells
            // MediaPlayer that the error has been handled.
            Android.Widget.Toast.MakeText(Activity, "Video error: " + what.ToString(), ToastLength.Long).Show();
            ViewModel.IsBusy = false;
            return true;
        }
    }
}
