/*
 * Plays a recorded audio item with a seek bar, position text and total-duration text. Events from
 * the view model's MediaPlayer, and its Position and DataLoaded changes, call UpdateDuration,
 * which sets the bar's maximum and duration text, and UpdateProgress, which sets position,
 * position text and downloaded amount. Player callbacks post their work through the activity
 * captured in OnAttach onto the UI thread. When the user drags the bar, the player seeks to the
 * new position. The two player handlers are stored in fields so OnDestroyView can detach them.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using MediaManager;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Media;
using MvvmCross;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.frameLayoutContainer, true)]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.communication.RecordingsAudioFragment")]
    public class RecordingsAudioFragment : BaseFragment<RecordingsAudioViewModel>
    {
        private SeekBar _seekBar;
        /// <summary>
        /// Assigned in OnAttach, which Android calls before OnCreateView, so it is set when
        /// OnCreateView uses it.
        /// </summary>
        private Activity _activity;
        private TextView textview_position;
        private TextView totalDuration;
        /// <summary>
        /// Makes only the first media-item change seen by this instance reset and redraw the
        /// duration.
        /// </summary>
        private bool metaDataDownloaded;
        private EventHandler<StateChangedEventArgs> _stateChangedHandler;
        private EventHandler<MediaItemEventArgs> _mediaItemChangedHandler;
       

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Set before the base call creates the view.
            ViewModel.ShowNotifications = false;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<RecordingsAudioFragment, RecordingsAudioViewModel>();
            set.Apply();

            _seekBar = view.FindViewById<SeekBar>(Resource.Id.seekbar);
            textview_position = view.FindViewById<TextView>(Resource.Id.textview_position);
            totalDuration = view.FindViewById<TextView>(Resource.Id.totalDurationTextView);

            _activity.Title = ViewModel.Title;

            _stateChangedHandler = (s, e) =>
            {

                // Only the Stopped state is handled. The player is rewound, _position is cleared
                // and the three properties are raised so bound views read them again.
                if (e.State == MediaPlayerState.Stopped)
                {
                    // Posted to the UI thread because the views are updated inside it.
                    _activity.RunOnUiThread(
                        async () =>
                        {
                            await CrossMediaManager.Current.SeekToStart();
                            ViewModel._position = null;
							ViewModel.RaisePropertyChanged(() => ViewModel.IsPlaying);
							ViewModel.RaisePropertyChanged(() => ViewModel.Position);
							ViewModel.RaisePropertyChanged(() => ViewModel.PositionOffset);

                            UpdateProgress();
                        });
                }
            };
            ViewModel.MediaPlayer.StateChanged += _stateChangedHandler;

            _mediaItemChangedHandler = (sender, e) =>
            {
                // Nothing is done until an activity has been captured.
                if (_activity == null)
                {
                    return;
                }

                _activity.RunOnUiThread(
                    () =>
                    {
                        try
                        {
                            if (!metaDataDownloaded)
                            {
                                ViewModel._duration = null;
                                metaDataDownloaded = true;
                                UpdateDuration();
                            }

                            // Position and downloaded values are cleared for each new item before
                            // the bar is redrawn.
                            ViewModel._position = null;
                            ViewModel._downloaded = null;
                            
                            UpdateProgress();
                        }
                        catch (Exception ex)
                        {
                            // The error is logged and swallowed so the callback does not crash the
                            // app.
                            Console.WriteLine("Exception: " + ex);
                        }
                    });

            };
            ViewModel.MediaPlayer.MediaItemChanged += _mediaItemChangedHandler;


            _seekBar.ProgressChanged += async (s, args) =>
            {
                // UpdateProgress sets Progress from code, which raises this event with FromUser
                // false. Without this check, every redraw would seek the player again.
                if (args.FromUser)
                {
                    // TimeSpan(long) reads the progress as 100-nanosecond ticks, so a progress of
                    // 10,000,000 seeks to one second.
                    await ViewModel.MediaPlayer.SeekTo(new TimeSpan(args.Progress));
                    // The notification is refreshed only when one exists.
                    if (ViewModel.MediaPlayer.Notification != null)
                    {
                        ViewModel.MediaPlayer.Notification.UpdateNotification();
                    }
                }
            };

            try
            {
                // Duration goes first so the bar's Max is in place before Progress is set, because
                // a SeekBar clamps progress to its maximum. Errors are logged so view creation
                // still completes.
                UpdateDuration();
                UpdateProgress();

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex);
            }


            ViewModel.PropertyChanged += (s, e) =>
            {
                // Property names are compared as strings, so they must match the view model's
                // names exactly.
                if (e.PropertyName == "Position")
                {
                    UpdateDuration();
                    UpdateProgress();
                }

                if (e.PropertyName == "DataLoaded")
                {
                    try
                    {
                        UpdateDuration();
                        UpdateProgress();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception: " + ex);
                    }
                }

            };


            return view;
        }

        /// <summary>
        /// SecondaryProgress shows how much is downloaded, behind the played position.
        /// </summary>
        void UpdateProgress()
        {
            _seekBar.Progress = ViewModel.Position;
            textview_position.Text = ViewModel.PositionOffset;
            _seekBar.SecondaryProgress = ViewModel.Downloaded;
        }

        void UpdateDuration()
        {
            // Uses the same units as Position, so the two stay comparable on the bar.
            _seekBar.Max = ViewModel.Duration;
            totalDuration.Text = ViewModel.DurationOffset;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            _activity = activity;
        }

        /// <summary>
        /// The player handlers are removed before the view goes away, so player events no longer
        /// reach this fragment's destroyed views. A recreated view subscribes again in
        /// OnCreateView.
        /// </summary>
        public override void OnDestroyView()
        {
            ViewModel.MediaPlayer.StateChanged -= _stateChangedHandler;
            ViewModel.MediaPlayer.MediaItemChanged -= _mediaItemChangedHandler;
            base.OnDestroyView();
        }

        /// <summary>
        /// The base class inflates this layout.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_recordingsaudio;
    }
}
