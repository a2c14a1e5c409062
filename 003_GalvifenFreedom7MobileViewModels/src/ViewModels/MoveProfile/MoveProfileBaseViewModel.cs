/*
 * Abstract base for the move profile page: it builds the basic-info, family, move-details and
 * miscellaneous tab view models, handing each itself as parent. All four validity flags start
 * true, and each tab title property adds a "! " prefix when its flag is false. Initialize is
 * sealed to always run MonitorAppSettings(true), while subclasses supply Prepare and
 * OnCurrentMoveSettingInit. The selected tab lives in AppSettings, and ViewDestroy passes the
 * teardown to every tab before the base page runs its own.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// Move related base view.
    /// </summary>    
    public abstract class MoveProfileBaseViewModel : BaseViewModel<MoveProfileChildrenViewModel>
    {
        /// <summary>
        /// Protected so subclasses can load and save the profile through it.
        /// </summary>
        protected IMoveProfileService _moveProfileService;
        private IMvxCommand _closeBtn;
        private MoveProfileBasicInfoViewModel _basicInfo;
        private MoveProfileFamilyDetailsViewModel _familyDetails;
        private MoveProfileMoveDetailsViewModel _moveDetails;
        private MoveProfileMiscellaneousViewModel _miscellaneous;

        /// <summary>
        /// Move related base view constructor.
        /// </summary>
        public MoveProfileBaseViewModel(IMoveProfileService moveProfileService)
        {
            _moveProfileService = moveProfileService;
            // Each tab receives this instance, so tabs can reach shared state and the other tabs
            // through the parent.
            _basicInfo = new MoveProfileBasicInfoViewModel(this);
            _familyDetails = new MoveProfileFamilyDetailsViewModel(this);
            _moveDetails = new MoveProfileMoveDetailsViewModel(this);
            _miscellaneous = new MoveProfileMiscellaneousViewModel(this);

            // Starting true keeps the "! " marker off every title until a tab reports errors;
            // setting a flag raises no change, so a title is only recomputed when read.
            IsBasicInfoValid = true;
            IsMoveDetailsValid = true;
            IsMiscellaneousValid = true;
            IsFamilyDetailsValid = true;
        }

        /// <summary>
        /// Sealed so every subclass starts through MonitorAppSettings(true); subclass setup goes in
        /// the abstract members below.
        /// </summary>
        public sealed override Task Initialize()
        {
            return MonitorAppSettings(true);
        }

        /// <summary>
        /// A new array is built on each read from the current fields, so a tab replaced through its
        /// setter is the one that gets destroyed.
        /// </summary>
        protected MoveProfileChildViewModel[] Children => new MoveProfileChildViewModel[] { _basicInfo, _familyDetails, _moveDetails, _miscellaneous };
        public int SelectedTab
        {
            // Kept in AppSettings rather than a field, so the chosen tab outlives this view model
            // instance.
            get => AppSettings.MoveProfileSelectedTab;
            set => AppSettings.MoveProfileSelectedTab = value;
        }
        public MoveProfileBasicInfoViewModel BasicInfo
        {
            get => _basicInfo;
            set => SetProperty(ref _basicInfo, value);
        }
        public MoveProfileFamilyDetailsViewModel FamilyDetails
        {
            get => _familyDetails;
            set => SetProperty(ref _familyDetails, value);
        }
        public MoveProfileMoveDetailsViewModel MoveDetails
        {
            get => _moveDetails;
            set => SetProperty(ref _moveDetails, value);
        }
        public MoveProfileMiscellaneousViewModel Miscellaneous
        {
            get => _miscellaneous;
            set => SetProperty(ref _miscellaneous, value);
        }
        /// <summary>
        /// This flag indicates if this model has no errors.
        /// </summary>
        public bool IsBasicInfoValid { get; set; }
        /// <summary>
        /// This flag indicates if this model has no errors.
        /// </summary>
        public bool IsFamilyDetailsValid { get; set; }
        /// <summary>
        /// This flag indicates if this model has no errors.
        /// </summary>
        public bool IsMoveDetailsValid { get; set; }
        /// <summary>
        /// This flag indicates if this model has no errors.
        /// </summary>
        public bool IsMiscellaneousValid { get; set; }

        public string Title => TextSource.GetText("MOVEPROFILE_TITLE");
        public bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }
        public IDialogService _dialogService;
        /// <summary>
        /// Resolved on first use and cached in _dialogService, so later reads return the same
        /// instance.
        /// </summary>
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
        public string BasicInfoTitle
        {
            get
            {
                // For example, an invalid basic-info tab shows "! " followed by the localized
                // title; the other three titles follow the same pattern.
                if (!IsBasicInfoValid)
                    return "! " + TextSource.GetText("MOVEPROFILE_BASICINFOTITLE");

                return TextSource.GetText("MOVEPROFILE_BASICINFOTITLE");
            }
        }
        public string FamilyDetailsTitle
        {
            get
            {
                if (!IsFamilyDetailsValid)
                    return "! " + TextSource.GetText("MOVEPROFILE_FAMILYDETAILTITLE");

                return TextSource.GetText("MOVEPROFILE_FAMILYDETAILTITLE");
            }
        }
        public string MoveDetailsTitle
        {
            get
            {
                if (!IsMoveDetailsValid)
                    return "! " + TextSource.GetText("MOVEPROFILE_MOVEDETAILTITLE");

                return TextSource.GetText("MOVEPROFILE_MOVEDETAILTITLE");
            }
        }
        public string MiscTitle
        {
            get
            {
                if (!IsMiscellaneousValid)
                    return "! " + TextSource.GetText("MOVEPROFILE_MISCELLTITLE");

                return TextSource.GetText("MOVEPROFILE_MISCELLTITLE");
            }
        }
        public string MoveProfileVerbiage => TextSource.GetText("MOBILE_MOVEPROFILE_VERBIAGE");

        /// <summary>
        /// Command that closes Move profile page.
        /// </summary>
        public IMvxCommand CloseBtnCommand
        {
            // Created once; closing goes through the navigator with this view model as the target.
            get => _closeBtn ?? (_closeBtn = new MvxAsyncCommand(() => Navigator.Close(this)));
        }

        /// <summary>
        /// The tabs go with the page, so what they subscribed to is released with it.
        /// </summary>
        public override void ViewDestroy()
        {
            // Every tab is torn down first, then the page's own ViewDestroy runs.
            foreach (var child in Children)
                child.ViewDestroy();
            base.ViewDestroy();
        }

        /// <summary>
        /// Subclasses receive the children parameter here before initialization.
        /// </summary>
        public abstract override void Prepare(MoveProfileChildrenViewModel parameter);

        protected abstract override Task OnCurrentMoveSettingInit();

    }
}
