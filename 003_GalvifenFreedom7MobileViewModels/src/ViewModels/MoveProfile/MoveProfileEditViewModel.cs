using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// Edit move profile screen. The sections edit copies of the read screen's profile, so
    /// closing without saving leaves the profile as it was; Save sends the whole profile.
    /// </summary>
    public class MoveProfileEditViewModel : MoveProfileBaseViewModel
    {
        private readonly MvxInteraction<bool> _clearValidationIconInteraction = new MvxInteraction<bool>();
        private readonly MvxSubscriptionToken _validationToken;
        private IMvxCommand _saveBtnCommand;

        public MoveProfileEditViewModel(IMoveProfileService moveProfileService) : base(moveProfileService)
        {
            _validationToken = Messenger.Subscribe<MoveProfileValidationMessage>(OnValidationMessage);
        }

        /// <summary>
        /// Asks the view to redraw the tabs' error markers.
        /// </summary>
        public IMvxInteraction<bool> ClearValidationIconInteraction => _clearValidationIconInteraction;

        public override void Prepare(MoveProfileChildrenViewModel parameter)
        {
            BasicInfo.BasicInfoDto = parameter.BasicInfo.BasicInfoDto.Clone();
            FamilyDetails.FamilyDetailsDto = parameter.FamilyDetails.FamilyDetailsDto.Clone();
            // Copied whole, addresses too: Clone shares them with the read screen, whose addresses follow the same country messages.
            MoveDetails.MoveDetailsDto = JsonConvert.DeserializeObject<MoveProfileMoveDetails>(JsonConvert.SerializeObject(parameter.MoveDetails.MoveDetailsDto));
            Miscellaneous.MiscellaneousDto = parameter.Miscellaneous.MiscellaneousDto.Clone();
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            await LaunchServAction(() => Task.WhenAll(Children.Select(c => c.RefreshData(true))));
        }

        /// <summary>
        /// Every tab is validated, so each tab's marker shows this attempt's result.
        /// </summary>
        public override bool Validate()
        {
            IsBasicInfoValid = BasicInfo.Validate();
            IsFamilyDetailsValid = FamilyDetails.Validate();
            IsMoveDetailsValid = MoveDetails.Validate();
            IsMiscellaneousValid = Miscellaneous.Validate();
            RaisePropertyChanged(() => BasicInfoTitle);
            RaisePropertyChanged(() => FamilyDetailsTitle);
            RaisePropertyChanged(() => MoveDetailsTitle);
            RaisePropertyChanged(() => MiscTitle);
            return IsBasicInfoValid && IsFamilyDetailsValid && IsMoveDetailsValid && IsMiscellaneousValid;
        }

        /// <summary>
        /// Saves the profile of the current move; on success the read screen opens on the same tab.
        /// </summary>
        public IMvxCommand SaveBtnCommand => _saveBtnCommand ?? (_saveBtnCommand = new MvxAsyncCommand(async () =>
        {
            var profile = new Services.DTO.MoveProfile.MoveProfile
            {
                BasicInfo = BasicInfo.BasicInfoDto,
                FamilyDetails = FamilyDetails.FamilyDetailsDto,
                MoveDetails = MoveDetails.MoveDetailsDto,
                Miscellaneous = Miscellaneous.MiscellaneousDto
            };
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, profile));
            if (ServiceSucceeded)
            {
                Messenger.Publish(new MoveProfileCurrentTabMessage(this) { CurrentTab = SelectedTab });
                await Navigator.Close(this);
            }
        }));

        /// <summary>
        /// A section whose errors were removed clears its tab's marker.
        /// </summary>
        private void OnValidationMessage(MoveProfileValidationMessage message)
        {
            if (message.IsRemovedIcon && message.Sender == MoveDetails)
            {
                IsMoveDetailsValid = true;
            }
            _clearValidationIconInteraction.Raise(message.IsRemovedIcon);
        }

        public override void ViewDestroy()
        {
            Messenger.Unsubscribe<MoveProfileValidationMessage>(_validationToken);
            base.ViewDestroy();
        }
    }
}
