/*
 * Backs the screen that plays one audio Recording through the process-wide MediaManager player and
 * lets the user move to the neighbouring recordings. Prepare takes the Recording, fills the
 * display strings, escapes its stream URL and subscribes to player events. ViewAppearing, which
 * Initialize calls directly when not on Android, keeps the player's current item if its URL
 * matches this recording apart from the token; otherwise it stops the player and queues this
 * recording. Position, Duration, Progress and their text forms are read live from the player and
 * re-announced on each PositionChanged event. Two static fields carry the last played URL and
 * position across instances, and ViewDestroy removes the handlers that Prepare added.
 */
using MediaManager;
using MediaManager.Library;
using MediaManager.Playback;
using MediaManager.Player;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class RecordingsAudioViewModel : BaseViewModel<Recording>
    {
        /// <summary>
        /// Shared by every instance. PlayPause writes the escaped stream URL and the position in
        /// milliseconds here while the player is Playing, just before toggling it.
        /// _mediaPlayer_StateChanged reads both to seek back when the same stream, compared without
        /// its token, starts playing again.
        /// </summary>
        public static string LastPlayedAudioURL = string.Empty;
        public static int LastPlayedAudioPosition = 0;

        IMediaManager _mediaPlayer;
        ICommunicationsService _communicationsService;
        IMvxCommand _closeBtn;
        Recording _record;
        /// <summary>
        /// Must be true, together with a matching LastPlayedAudioURL, for _mediaPlayer_StateChanged
        /// to seek to the saved position.
        /// </summary>
        bool SystemStart = false;
        public bool ShowNotifications = true;
        bool _dataLoaded = false;

        Recording _nextRecording;
        Recording _previousRecording;

        IMvxAsyncCommand _nextRecordingClick;
        IMvxCommand _nextRecordingiOSClick;
        IMvxAsyncCommand _previousRecordingClick;
        IMvxCommand _previousRecordingiOSClick;

        string _streamUrl;
        DateTimeOffset _startTime;
        string _desc;
        string _nameAndDuration;
        string _nameAndAudioDuration;

        public int? _duration = 0;
        public int? _position = 0;
        /// <summary>
        /// When non-null, Downloaded returns this fixed value instead of the player's buffered
        /// seconds. ViewAppearing sets it to null to follow a stream that is already loaded, and to
        /// 0 when it queues a new stream.
        /// </summary>
        public int? _downloaded;
        string _positionOffset = "0";
        /// <summary>
        /// Set to true when play is requested with nothing buffered, and cleared when the player
        /// reports Playing or Failed.
        /// </summary>
        bool _isBusy;
        private ICommand _playPause;
        private ICommand _openNextRecording;
        string _title;

        public RecordingsAudioViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;

            RaisePropertyChanged(() => IsPlaying);
        }

        public override void Prepare(Recording record)
        {
            _record = record;

            // The neighbours are looked up once per Prepare. A null result turns IsNextRecording
            // or IsPrevRecording false and makes the matching commands return without doing
            // anything.
            NextRecording = RecordingStore.GetNextRecording(_record);
            PreviousRecording = RecordingStore.GetPreviousRecording(_record);

            _mediaPlayer = CrossMediaManager.Current;

            StartTime = _record.StartTime.LocalDateTime;
            Desctiption = _record.Desctiption;
            // Hours are shown only when present. For example, 1:05:30 gives "01:05:30", while 4
            // minutes 7 seconds gives "04:07". The label then becomes "Topic (04:07)".
            var labelDuration = _record.Duration.Hours > 0 ? _record.Duration.ToString() : _record.Duration.ToString("mm") + ":" + _record.Duration.ToString("ss");
            NameAndDuration = _record.TopicDiscussed + " (" + labelDuration + ")";
            NameAndAudioDuration = _record.TopicDiscussed;

            DrawableId = _record.RecordingType == RecordingType.Video ? RecordingListItem.VideoDrawableId : RecordingListItem.AudioDrawableId;

            // The title is the start date as day, full month name and year, followed by the
            // recording's Index and GroupItemsCount in the form "(3 of 10)".
            Title = string.Format("{0} ({1} of {2})", _record.StartTime.ToString("dd MMMM, yyyy"), _record.Index, _record.GroupItemsCount);

            // The escaped stream URL is kept on this screen only; the shared Recording keeps the
            // URL as it came, so opening it again does not escape it twice. Later comparisons in
            // this class run on the escaped form.
            StreamURL = Uri.EscapeUriString(_record.StreamUrl);

            // These handlers attach to the process-wide CrossMediaManager.Current; ViewDestroy
            // detaches them.
            _mediaPlayer.MediaItemFailed += _mediaPlayer_MediaItemFailed;
            _mediaPlayer.StateChanged += _mediaPlayer_StateChanged;
            _mediaPlayer.PositionChanged += _mediaPlayer_PositionChanged;

            // DataLoaded is set here and again at the end of ViewAppearing, so bindings see true
            // after either step.
            DataLoaded = true;
        }

        /// <summary>
        /// The derived properties read the shared player directly and store nothing of their own,
        /// so raising change notifications is all the view needs to refresh.
        /// </summary>
        private void _mediaPlayer_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            // This makes the playback line in progress
            RaisePropertyChanged(() => IsPlaying);
            RaisePropertyChanged(() => Duration);
            RaisePropertyChanged(() => DurationOffset);
            RaisePropertyChanged(() => Position);
            RaisePropertyChanged(() => PositionOffset);
            RaisePropertyChanged(() => Progress);
        }

        /// <summary>
        /// Both Playing and Failed clear the busy flag. Failed returns early, so only a Playing
        /// state can go on to trigger the resume seek below.
        /// </summary>
        private async void _mediaPlayer_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.State == MediaPlayerState.Playing)
            {
                _isBusy = false;
                Console.WriteLine("IsBusy:" + _isBusy);
            }
            else if (e.State == MediaPlayerState.Failed)
            {
                _isBusy = false;
                Console.WriteLine("IsBusy:" + _isBusy);

                return;
            }

            // The seek runs only when all three conditions hold. LastPlayedAudioPosition is in
            // milliseconds because PlayPause saves MediaPlayer.Position.TotalMilliseconds.
            if (e.State == MediaPlayerState.Playing && SystemStart && URLEqualWithoutToken(LastPlayedAudioURL, StreamURL))
            {
                await _mediaPlayer.SeekTo(TimeSpan.FromMilliseconds(LastPlayedAudioPosition));
            }
        }

        private void _mediaPlayer_MediaItemFailed(object sender, MediaManager.Media.MediaItemFailedEventArgs e)
        {
            // The failure is published as a pair holding the localized "Error" title and the
            // exception's message, for the view to show.
            ServiceError = new KeyValuePair<string, string>(TextSource.GetText("Error"), e.Exeption.Message);
        }

        /// <summary>
        /// Prepare must run first, since ViewAppearing reads _mediaPlayer and _record and only
        /// Prepare sets them. ViewAppearing is async void, so Initialize does not wait for it to
        /// finish. On Android it is left to the view lifecycle to call ViewAppearing.
        /// </summary>
        public async override Task Initialize()
        {
            if (!DeviceHelper.IsAndroid)
            {
                ViewAppearing();
            }

            await CompletedTask;
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // In these states the player already has an item, which may belong to this recording
            // or to another one.
            if (_mediaPlayer.State == MediaPlayerState.Playing ||
                _mediaPlayer.State == MediaPlayerState.Paused ||
                _mediaPlayer.State == MediaPlayerState.Loading ||
                _mediaPlayer.State == MediaPlayerState.Buffering)
            {
                // Nulling the caches makes Downloaded follow the player's live buffered value for
                // a stream that is kept.
                _position = null;
                _downloaded = null;
                _duration = null;

                var url = _mediaPlayer.Queue.Current.MediaUri;

                // The player's URI is compared with the escaped StreamURL with the token removed,
                // so a refreshed token alone does not restart the same stream.
                if (!URLEqualWithoutToken(url, StreamURL))
                {
                    await _mediaPlayer.Stop();

                    _position = 0;
                    _downloaded = 0;
                    // Convert.ToInt32 rounds the fractional seconds to the nearest whole second
                    // instead of truncating them.
                    _duration = Convert.ToInt32(_record.Duration.TotalSeconds);

                    _mediaPlayer.Queue.Clear();
                    _mediaPlayer.Queue.Add(new MediaItem(StreamURL));
                }
            }
            else
            {
                // For Stopped, Failed or any state not listed above, this recording is queued
                // without starting. Playback begins only through PlayPause.
                _position = 0;
                _downloaded = 0;
                _duration = Convert.ToInt32(_record.Duration.TotalSeconds);

                _mediaPlayer.Queue.Clear();
                _mediaPlayer.Queue.Add(new MediaItem(StreamURL));
            }

            DataLoaded = true;
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            // These removals must match the three subscriptions made in Prepare. Otherwise the
            // process-wide player keeps this instance reachable and its handlers keep running for
            // a closed screen.
            _mediaPlayer.MediaItemFailed -= _mediaPlayer_MediaItemFailed;
            _mediaPlayer.StateChanged -= _mediaPlayer_StateChanged;
            _mediaPlayer.PositionChanged -= _mediaPlayer_PositionChanged;
        }
        
        /// <summary>
        /// Both arguments must be non-null, since Contains is called on each. The token part is cut
        /// off only when both URLs contain it. For example, "a/x.mp3?token=BearerAAA" and
        /// "a/x.mp3?token=BearerBBB" both reduce to "a/x.mp3" and compare equal, but if only one
        /// URL carries a token, the full strings are compared.
        /// </summary>
        bool URLEqualWithoutToken(string url1, string url2)
        {
            if (url1.Contains("?token=Bearer") && url2.Contains("?token=Bearer"))
            {
                url1 = url1.Substring(0, url1.IndexOf("?token=Bearer"));
                url2 = url2.Substring(0, url2.IndexOf("?token=Bearer"));
            }

            return url1 == url2;
        }

        public bool DataLoaded
        {
            get { return _dataLoaded; }
            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        /// <summary>
        /// Computed on each read from NextRecording.
        /// </summary>
        public bool IsNextRecording => NextRecording != null;

        public bool IsPrevRecording => PreviousRecording != null;

        public Recording NextRecording
        {
            get { return _nextRecording; }
            set
            {
                _nextRecording = value;
                RaisePropertyChanged(() => NextRecording);
            }
        }

        public Recording PreviousRecording
        {
            get { return _previousRecording; }
            set
            {
                _previousRecording = value;
                RaisePropertyChanged(() => PreviousRecording);
            }
        }

        /// <summary>
        /// Stops the shared player, closes this screen, then opens the video or audio screen that
        /// matches the next recording's type.
        /// </summary>
        public IMvxAsyncCommand NextRecordingClick =>
            _nextRecordingClick = _nextRecordingClick ?? new MvxAsyncCommand(async () =>
            {
                if (NextRecording == null)
                {
                    return;
                }    

                // Stopping first means the next audio screen's ViewAppearing finds the player
                // Stopped. It then takes the branch that queues its own stream instead of
                // comparing against this one.
                await CrossMediaManager.Current.Stop();
                await Task.Delay(100);

                await Navigator.Close(this);

                if (NextRecording.RecordingType == RecordingType.Video)
                {
                    await Navigator.Navigate<RecordingsVideoViewModel, Recording>(NextRecording);
                }
                else
                {
                    await Navigator.Navigate<RecordingsAudioViewModel, Recording>(NextRecording);
                }
            });

        /// <summary>
        /// Unlike NextRecordingClick, this closes and navigates without stopping the shared player,
        /// and it opens RecordingDetailViewModel for either recording type.
        /// </summary>
        public IMvxCommand NextRecordingiOSClick =>
            _nextRecordingiOSClick = _nextRecordingiOSClick ?? new MvxAsyncCommand(async () =>
            {
                if (NextRecording == null)
                {
                    return;
                }

                await Navigator.Close(this);

                if (NextRecording.RecordingType == RecordingType.Video)
                {
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(NextRecording);
                }
                else
                {
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(NextRecording);
                }
            });

        public IMvxCommand CloseBtnCommand => _closeBtn = _closeBtn ?? new MvxCommand(() =>
        {
            Navigator.Close(this);
        });

        /// <summary>
        /// Works like NextRecordingClick, using PreviousRecording: stop, wait 100 ms, close, then
        /// navigate by recording type.
        /// </summary>
        public IMvxAsyncCommand PrevioustRecordingClick =>
            _previousRecordingClick = _previousRecordingClick ?? new MvxAsyncCommand(async () =>
            {
                if (PreviousRecording == null)
                {
                    return;
                }

                await CrossMediaManager.Current.Stop();
                await Task.Delay(100);

                await Navigator.Close(this);

                if (PreviousRecording.RecordingType == RecordingType.Video)
                {
                    await Navigator.Navigate<RecordingsVideoViewModel, Recording>(PreviousRecording);
                }
                else
                {
                    await Navigator.Navigate<RecordingsAudioViewModel, Recording>(PreviousRecording);
                }
            });

        /// <summary>
        /// Works like NextRecordingiOSClick, using PreviousRecording, with no stop before closing.
        /// </summary>
        public IMvxCommand PrevioustRecordingiOSClick =>
            _previousRecordingiOSClick = _previousRecordingiOSClick ?? new MvxAsyncCommand(async () =>
            {
                if (PreviousRecording == null)
                {
                    return;
                }

                await Navigator.Close(this);

                if (PreviousRecording.RecordingType == RecordingType.Video)
                {
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(PreviousRecording);
                }
                else
                {
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(PreviousRecording);
                }
            });


        public string StreamURL
        {
            get { return _streamUrl; }
            set
            {
                _streamUrl = value;
                RaisePropertyChanged(() => StreamURL);
            }
        }

        public DateTimeOffset StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                RaisePropertyChanged(() => StartTime);
            }
        }

        public DateTime Time { get; set; }

        public string Desctiption
        {
            get { return _desc; }
            set
            {
                _desc = value;
                RaisePropertyChanged(() => Desctiption);
            }
        }

        public string NameAndDuration
        {
            get { return _nameAndDuration; }
            set
            {
                _nameAndDuration = value;
                RaisePropertyChanged(() => NameAndDuration);
            }
        }

        public string NameAndAudioDuration
        {
            get { return _nameAndAudioDuration; }
            set
            {
                _nameAndAudioDuration = value;
                RaisePropertyChanged(() => NameAndAudioDuration);
            }
        }

        public int DrawableId { get; set; }

        /// <summary>
        /// Buffering counts as playing, so the control keeps its playing state while the stream
        /// stalls.
        /// </summary>
        public bool IsPlaying => _mediaPlayer.State == MediaPlayerState.Playing || _mediaPlayer.State == MediaPlayerState.Buffering;

        public IMediaManager MediaPlayer => CrossMediaManager.Current;

        /// <summary>
        /// Returns the cached value when one is set. Otherwise it returns the player's buffered
        /// seconds rounded to a whole number, or 0 when nothing is buffered.
        /// </summary>
        public int Downloaded {
            get {
                if (_downloaded.HasValue)
                {
                    return _downloaded.Value;
                }

                double buffered = CrossMediaManager.Current.Buffered.TotalSeconds;

                if (buffered > 0)
                {
                    return Convert.ToInt32(buffered);
                }

                return 0;
            }
        }
        

        /// <summary>
        /// Prefers the player's own duration and falls back to the recording's stored Duration
        /// while the player reports 0. For example, 125.6 seconds from the player yields 126.
        /// </summary>
        public int Duration
        {
            get
            {
                double duration = CrossMediaManager.Current.Duration.TotalSeconds;

                if (duration == 0)
                {
                    duration = _record.Duration.TotalSeconds;
                }

                if (duration > 0)
                {
                    return Convert.ToInt32(duration);
                }

                return 0;
            }
        }

        public string DurationOffset
        {
            get
            {
                var time = TimeSpan.FromSeconds(Duration);

                return GetTimeString(time);
            }
        }

        /// <summary>
        /// Reading this property also stores the rounded value in _position, so any value
        /// ViewAppearing left there is replaced on the first read. Negative or zero positions give
        /// 0.
        /// </summary>
        public int Position
        {
            get
            {
                double position = CrossMediaManager.Current.Position.TotalSeconds;

                _position = position > 0 ? Convert.ToInt32(position) :  0;

                return Convert.ToInt32(_position);
            }
        }

        /// <summary>
        /// Both values are converted to ticks before dividing, which gives a fraction of the whole.
        /// For example, Position 30 and Duration 120 give 0.25, and a zero position returns 0
        /// before any division happens.
        /// </summary>
        public float Progress
        {
            get
            {
                long position = TimeSpan.FromSeconds(Position == -1 ? 0 : Position).Ticks;
                float duration = Convert.ToSingle(TimeSpan.FromSeconds(Duration).Ticks);

                if (position <= 0)
                {
                    return 0;
                }

                return position / duration;
            }
        }

        public string PositionOffset
        {
            get
            {
                var time = TimeSpan.FromSeconds(Position == -1 ? 0 : Position);

                _positionOffset = GetTimeString(time);

               return _positionOffset;
            }
        }
        /// <summary>
        /// Uses the hours:minutes:seconds form only when the span has hours. For example, 3725
        /// seconds gives "01:02:05" and 65 seconds gives "01:05".
        /// </summary>
        private string GetTimeString(TimeSpan time)
        {
            if (time.Hours > 0)
            {
                return $"{ time.ToString("hh")}:{ time.ToString("mm")}:{ time.ToString("ss")}";
            }
            else
            {
                return $"{ time.ToString("mm")}:{ time.ToString("ss")}";
            }
        }

        private void OnStatusChanged(object sender, EventArgs e)
        {
            // This makes the playback line in progress
           RaisePropertyChanged(() => IsPlaying);
            RaisePropertyChanged(() => Duration);
            RaisePropertyChanged(() => DurationOffset);
            RaisePropertyChanged(() => Position);
            RaisePropertyChanged(() => PositionOffset);
        }

        /// <summary>
        /// Toggles the shared player. When starting from Paused or Stopped with nothing buffered,
        /// it marks the screen busy first.
        /// </summary>
        public ICommand PlayPause => _playPause = _playPause ?? (new MvxCommand(async () =>
        {
            if (MediaPlayer.State == MediaPlayerState.Paused || MediaPlayer.State == MediaPlayerState.Stopped)
            {
                if (MediaPlayer.Buffered.TotalMilliseconds <= 0)
                {
                    Console.WriteLine("IsBusy:" + _isBusy);
                    _isBusy = true;
                }
            }

            // The URL and position are saved only while Playing, which is when this toggle pauses.
            // _mediaPlayer_StateChanged can later resume the same stream from there.
            if (MediaPlayer.State == MediaPlayerState.Playing)
            {
                LastPlayedAudioURL = StreamURL;
                LastPlayedAudioPosition = Convert.ToInt32(MediaPlayer.Position.TotalMilliseconds);
            }

            await _mediaPlayer.PlayPause();
        }));

        public ICommand OpenNextRecording => _openNextRecording = _openNextRecording ?? (new MvxCommand(() =>
        {
        }));

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }
    }
}
