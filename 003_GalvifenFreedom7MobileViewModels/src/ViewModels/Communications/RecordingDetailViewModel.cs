/*
 * Shows one Recording through two child view models, one for audio and one for video, both built
 * in the constructor from the same communications service. Prepare stores the recording, copies
 * its RecordingType into RType and passes it to both children, whatever the type. Initialize then
 * sets up audio before video.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class RecordingDetailViewModel: BaseViewModel<Recording>
    {
        private readonly ICommunicationsService _service;
        private readonly RecordingsAudioViewModel _audioModel;
        public RecordingsAudioViewModel AudioModel => _audioModel;

        private readonly RecordingsVideoViewModel _videoModel;
        public RecordingsVideoViewModel VideoModel => _videoModel;

        public Recording RecordingItem { get; set; }
        public RecordingType RType;

        public RecordingDetailViewModel(ICommunicationsService communicationsService)
        {
            _service = communicationsService;
            _audioModel = new RecordingsAudioViewModel(communicationsService);
            _videoModel = new RecordingsVideoViewModel(communicationsService);
        }
		
        /// <summary>
        /// The parameter must be non-null, because its RecordingType is read at once. MvvmCross
        /// calls Prepare before Initialize, so the children are prepared before they initialize.
        /// </summary>
        public override void Prepare(Recording parameter)
        {
            RecordingItem = parameter;
            RType = RecordingItem.RecordingType;
            _audioModel.Prepare(RecordingItem);
            _videoModel.Prepare(RecordingItem);
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            // Runs in order: if audio initialization throws, video is never initialized.
            await _audioModel.Initialize();
            await _videoModel.Initialize();
        }

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
    }
}
