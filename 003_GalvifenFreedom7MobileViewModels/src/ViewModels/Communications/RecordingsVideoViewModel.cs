/*
 * Plays or shows one communication recording and lets the user step to the recordings next to it.
 * Prepare stores the recording, then Initialize asks RecordingStore for the next and previous
 * entries and copies the display fields into bindable properties. The next and previous commands
 * close this screen and open the neighbouring recording. The Android-style pair opens a video or
 * audio view by recording type, while the iOS pair opens the detail view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using Recording = Galvifen.Freedom7.Mobile.Services.DTO.Communications.Recording;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class RecordingsVideoViewModel : BaseViewModel<Recording>
    {
        private readonly ICommunicationsService _communicationsService;

        private IMvxCommand _closeBtn;
        private Recording _record;
        private Recording _nextRecording;
        private Recording _previousRecording;
        private IMvxCommand _nextRecordingClick;
        private IMvxCommand _nextRecordingiOSClick;
        private IMvxCommand _previousRecordingClick;
        private IMvxCommand _previousRecordingiOSClick;
        private string _streamUrl;
        private DateTimeOffset _startTime;
        private string _desc;
        private string _nameAndDuration;
        private string _title;
        private int _drawableId;
     
        /// <summary>
        /// These fields are static, so their values are shared by all instances and outlive any one
        /// screen.
        /// </summary>
        public static string LastPlayedVideoURL = string.Empty;
        public static int LastPlayedVideoPosition = 0;
        
        
        public RecordingsVideoViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }
        
        /// <summary>
        /// MvvmCross calls this before Initialize, which reads _record without a null check.
        /// </summary>
        public override void Prepare(Recording record)
        {
            _record = record;
        }
        
        public override async Task Initialize()
        {
            NextRecording = RecordingStore.GetNextRecording(_record);
            PreviousRecording = RecordingStore.GetPreviousRecording(_record);
            IsVideo = _record.RecordingType == RecordingType.Video;
            StreamUrl = _record.StreamUrl;
            StartTime = _record.StartTime;
            Desctiption = _record.Desctiption;
            // A duration under an hour shows as minutes and seconds, so 4 min 7 s becomes "04:07".
            // With a nonzero hour component the default TimeSpan form is used, giving "01:04:07".
            var duration = _record.Duration.Hours > 0 ? _record.Duration.ToString() : _record.Duration.ToString("mm") + ":" +_record.Duration.ToString("ss");
            NameAndDuration = _record.Desctiption + " (" +duration  + ")";
                // Joins participant full names with ", ", so three participants A, B and C give
                // "A, B, C"; an empty list gives an empty string.
                PartisipantsText = _record.Participants.Aggregate("",(a,b) => (String.IsNullOrEmpty(a) ? "" : $"{a}, ") + $"{b.FullName}");   
            // Combines the long start date with the recording's place in its group, so Index 2 and
            // GroupItemsCount 5 give "(2 of 5)".
            Title = $"{_record.StartTime.ToString("dd MMMM, yyyy")} ({_record.Index} of {_record.GroupItemsCount})";
        }

        /// <summary>
        /// True while a next recording exists. It is computed on each read and raises no change
        /// notification of its own.
        /// </summary>
        public bool IsNextRecording
        {
            get
            {
                if (this.NextRecording != null)
                    return true;

                return false;
            }
        }
        
        public bool IsPrevRecording
        {
            get
            {
                if (this.PreviousRecording != null)
                    return true;

                return false;
            }
        }
        
        public Recording NextRecording
        {
            get => _nextRecording;
            set
            {
                _nextRecording = value;
                RaisePropertyChanged(() => NextRecording);
            }
        }
        
        public Recording PreviousRecording
        {
            get => _previousRecording;
            set
            {
                _previousRecording = value;
                RaisePropertyChanged(() => PreviousRecording);
            }
        }
        
        /// <summary>
        /// Neither the close nor the navigation is awaited. NextRecording can still be read after
        /// Close because this instance keeps its fields, and the type check picks the video or
        /// audio view.
        /// </summary>
        public IMvxCommand NextRecordingClick =>
            _nextRecordingClick ??
            (_nextRecordingClick = new MvxCommand(() =>
            {
                if (this.NextRecording == null)
                    return;
            
                Navigator.Close(this).ToBackground();
                
                if (this.NextRecording.RecordingType == RecordingType.Video)
                    Navigator.Navigate<RecordingsVideoViewModel, Recording>(this.NextRecording).ToBackground();
                else
                    Navigator.Navigate<RecordingsAudioViewModel, Recording>(this.NextRecording).ToBackground();
            }));
        /// <summary>
        /// Awaits the close before navigating, and it opens RecordingDetailViewModel whatever the
        /// recording type.
        /// </summary>
        public IMvxCommand NextRecordingiOSClick =>
            _nextRecordingiOSClick ??
            (_nextRecordingiOSClick = new MvxCommand(async () =>
            {
                if (this.NextRecording == null)
                    return;
            
                await Navigator.Close(this);

                if (this.NextRecording.RecordingType == RecordingType.Video)
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(this.NextRecording);
                else 
                    await Navigator.Navigate<RecordingDetailViewModel, Recording>(this.NextRecording);
                
            }));

        /// <summary>
        /// Mirrors NextRecordingClick for the previous recording.
        /// </summary>
        public IMvxCommand PrevioustRecordingClick =>
            _previousRecordingClick ??
            (_previousRecordingClick = new MvxCommand(() =>
            {
                if (this.PreviousRecording == null)
                    return;
            
                Navigator.Close(this).ToBackground();

                if (this.PreviousRecording.RecordingType == RecordingType.Video)
                    Navigator.Navigate<RecordingsVideoViewModel, Recording>(this.PreviousRecording).ToBackground();
                else
                    Navigator.Navigate<RecordingsAudioViewModel, Recording>(this.PreviousRecording).ToBackground();
            }));

        /// <summary>
        /// Works like the iOS next command, except that neither the close nor the navigation is
        /// awaited; either recording type opens RecordingDetailViewModel.
        /// </summary>
        public IMvxCommand PrevioustRecordingiOSClick =>
            _previousRecordingiOSClick ??
            (_previousRecordingiOSClick = new MvxCommand(() =>
            {
                if (this.PreviousRecording == null)
                    return;

                Navigator.Close(this).ToBackground();

                if (this.PreviousRecording.RecordingType == RecordingType.Video)
                    Navigator.Navigate<RecordingDetailViewModel, Recording>(this.PreviousRecording).ToBackground();
                else
                    Navigator.Navigate<RecordingDetailViewModel, Recording>(this.PreviousRecording).ToBackground();

            }));

        /// <summary>
        /// The assignment inside the getter caches the command after the first read.
        /// </summary>
        public IMvxCommand CloseBtnCommand => _closeBtn = _closeBtn ?? new MvxAsyncCommand(() => Navigator.Close(this));

        public string ParticipationsTitle => $"{TextSource.GetText("MOBILE_COMMUNICATIONPARTISIPATIONS")}: ";

        public string StreamUrl
        {
            get => _streamUrl;
            set
            {
                _streamUrl = value ;
                RaisePropertyChanged(()=> StreamUrl);
            }
        } 
        
        public DateTimeOffset StartTime
        {
            get => _startTime;
            set
            {
                _startTime = value;
                RaisePropertyChanged(() => StartTime);
            }
        } 
        
        public string Desctiption
        {
            get => _desc;
            set
            {
                _desc = value;
                RaisePropertyChanged(() => Desctiption);
            }
        }
        
        public string NameAndDuration
        {
            get => _nameAndDuration;
            set
            {
                _nameAndDuration = value;
                RaisePropertyChanged(() => NameAndDuration);
            }
        } 
        
        /// <summary>
        /// An auto-property set once in Initialize that raises no change notification, so bindings
        /// see it only if they read it after Initialize.
        /// </summary>
        public string PartisipantsText { get; set; }
        
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// True only for RecordingType.Video; like PartisipantsText, it raises no change
        /// notification.
        /// </summary>
        public bool IsVideo { get; set; }

        public int DrawableId
        {
            get => _drawableId;
            set
            {
                _drawableId = value;
                RaisePropertyChanged(() => DrawableId);
            }
        }
    }
}
