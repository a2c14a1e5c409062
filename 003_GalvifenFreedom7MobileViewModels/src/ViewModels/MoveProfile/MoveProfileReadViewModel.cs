/*
 * Loads the move profile for the current move and shows it read-only. RefreshData fetches the
 * profile from the move profile service and hands its four parts to the BasicInfo, FamilyDetails,
 * MoveDetails and Miscellaneous view models from the base class. It then refreshes every entry in
 * Children at the same time. A load starts from the constructor on Android, when the base reports
 * the current-move setting, and when the view appears again after having disappeared. A messenger
 * subscription copies each tab message into SelectedTab, and the edit command passes the same
 * section view models on to the edit screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using Microsoft.AppCenter.Crashes;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileReadViewModel : MoveProfileBaseViewModel
    {
        private MoveChooserItem _currentMove;

        public MoveChooserItem CurrentMove
        {
            get { return _currentMove; }
            set { SetProperty(ref _currentMove, value); }
        }

        private IMvxCommand _showMoveInfoMenu;
        private IMvxCommand _editBtnCommand;
        private bool _viewDisappeared;
        /// <summary>
        /// Kept in a field because an MvvmCross messenger subscription lasts only as long as its
        /// token is referenced.
        /// </summary>
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _token;

        public MoveProfileReadViewModel(IMoveProfileService moveProfileService) : base(moveProfileService)
        {
            // On Android the first load starts here without being awaited, so the constructor
            // returns before any data arrives.
            if (DeviceHelper.IsAndroid)
                LaunchServAction(RefreshData, showLoaderIndicator: false);

            _token = Messenger.Subscribe<MoveProfileCurrentTabMessage>(async message => await OnMessage(message));
        }

        public override void Prepare(MoveProfileChildrenViewModel parameter)
        {

        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // Writes the backing field directly, so no property-changed notification is raised,
            // unlike OnCurrentMoveSettingChanged. RefreshData reads AppSettings.CurrentMove itself
            // rather than this field.
            _currentMove = Services.Helpers.AppSettings.CurrentMove;
            await LaunchServAction(RefreshData, showLoaderIndicator: false);
        }

        protected override Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = Services.Helpers.AppSettings.CurrentMove;
            return CompletedTask;
        }

        public override async void ViewAppearing()
        {
            // Refreshes only after a matching ViewDisappeared, so the first appearance does not
            // repeat the initial load. The flag is cleared before the await so that a second
            // appearance during the load starts no new refresh.
            if (_viewDisappeared)
            {
                _viewDisappeared = false;
                await LaunchServAction(RefreshData, showLoaderIndicator: false);
            }
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
        }

        public override void ViewDisappeared()
        {
            _viewDisappeared = true;
        }

        private async Task OnMessage(MoveProfileCurrentTabMessage message)
        {
            SelectedTab = message.CurrentTab;

            await CompletedTask;
        }

        /// <summary>
        /// IsLoading stays true for the whole load and is reset in finally on every path. A null
        /// profile returns early and keeps the previously loaded section data. Any exception is
        /// reported to App Center, written to the console and not rethrown.
        /// </summary>
        private async Task RefreshData()
        {
            try
            {
                IsLoading = true;

                var data = await _moveProfileService.GetMoveProfile(Services.Helpers.AppSettings.CurrentMove.MoveId);

                if (data == null)
                {
                    return;
                }

                BasicInfo.BasicInfoDto = data.BasicInfo;
                FamilyDetails.FamilyDetailsDto = data.FamilyDetails;
                MoveDetails.MoveDetailsDto = data.MoveDetails;
                Miscellaneous.MiscellaneousDto = data.Miscellaneous;
                
                // The children refresh at the same time. WhenAll waits for all of them, and it
                // passes a failure from any child to the catch below.
                await Task.WhenAll(Children.Select(c => c.RefreshData(false)));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Console.WriteLine("EXCEPTION:" + ex.Message);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public IMvxCommand ShowMoveInfoMenu => _showMoveInfoMenu ??
            (_showMoveInfoMenu = new MvxAsyncCommand(() => { return Navigator.Navigate<MoveInfoViewModel>(); }));

        public IMvxCommand EditBtnCommand
        {
            get => _editBtnCommand ?? (_editBtnCommand = new MvxAsyncCommand(() =>
            {
                // Navigates only once basic info has loaded. Otherwise it returns a completed task
                // and nothing happens.
                if (BasicInfo.BasicInfoDto != null)
                {
                    // The wrapper holds the same section instances, not copies, so the edit screen
                    // works on the objects this screen displays.
                    var child = new MoveProfileChildrenViewModel
                    {
                        BasicInfo = BasicInfo,
                        FamilyDetails = FamilyDetails,
                        MoveDetails = MoveDetails,
                        Miscellaneous = Miscellaneous
                    };

                    return Navigator.Navigate<MoveProfileEditViewModel, MoveProfileChildrenViewModel>(child);
                }

                return Task.Delay(0);
            }));
        }
    }
}
