/*
 * Runs the claim-flow eligibility step that collects travel start and end dates, a long-term
 * storage answer, and whether the origin and destination homes are furnished, and writes them into
 * the shared travel draft. OnLoad fetches the move profile and presets the storage answer from its
 * third-location flag. OnRefresh reuses that profile to show origin, destination and move type,
 * then restores any answers already in the draft. ValidateEligibility does nothing until OnRefresh
 * sets _canValidate. Next and Back both write eligibility into the draft, send the move profile
 * back to the service and save the draft before navigating.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using MvvmCross.IoC;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class RtltsEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        /// <summary>
        /// Filled by OnLoad and reused by OnRefresh. No code in this class changes its fields
        /// before UpdateMoveProfile sends it back.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private string _moveType;
        private string _originLocation;
        private string _destinationLocation;
        /// <summary>
        /// Both flags start false in the constructor, and nothing else in this class changes them.
        /// </summary>
        private bool _originEnabled;
        private bool _destinationEnabled;
        public string TravelStartHeader => TextSource.GetText("CLAIMS_TRAVELSTARTLABEL");
        public string TravelEndHeader => TextSource.GetText("CLAIMS_TRAVELENDLABEL");
        public string LongTermStorageHeader => TextSource.GetText("DO_YOU_HAVE_HGE_LONG_TERM");
        public string OriginHomeFurnishedHeader => TextSource.GetText("IS_YOUR_ORIGIN_HOME_FURNISHED");
        public string DestinationHomeFurnishedHeader => TextSource.GetText("IS_YOUR_DESTINATION_HOME_FURNISHED");
        /// <summary>
        /// Resolved from the MvvmCross container on every access, so each use goes to the IoC
        /// provider again.
        /// </summary>
        private IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public string MoveType
        {
            get => _moveType;
            set => SetProperty(ref _moveType, value);
        }

        public string OriginLocation
        {
            get => _originLocation;
            set => SetProperty(ref _originLocation, value);
        }

        public string DestinationLocation
        {
            get => _destinationLocation;
            set => SetProperty(ref _destinationLocation, value);
        }

        public bool OriginEnabled
        {
            get => _originEnabled;
            set => SetProperty(ref _originEnabled, value);
        }

        public bool DestinationEnabled
        {
            get => _destinationEnabled;
            set => SetProperty(ref _destinationEnabled, value);
        }

        /// <summary>
        /// The three answers reach the draft as their IsYesSelected values. OnLoad and
        /// RefreshEligibilityFromDraft set them by executing their Yes and No commands, not by
        /// writing state directly.
        /// </summary>
        public YesNoModel LongTermStorage { get; set; } = new YesNoModel();
        public YesNoModel OriginHomeFurnished { get; set; } = new YesNoModel();
        public YesNoModel DestinationHomeFurnished { get; set; } = new YesNoModel();

        public RtltsEligibilityViewModel(IDialogService dialogService)
            : base(dialogService)
        {
            OriginEnabled = false;
            DestinationEnabled = false;
        }

        /// <summary>
        /// Keeps the parameter for later navigation calls, puts the draft's long name into a
        /// localized title template, and clears FormHeader to null.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            Title = string.Format(TextSource.GetText("DYNAMIC_YOU_SELECTED"), _parameter?.DraftState?.LongName);
            FormHeader = null;
            FormInstructions = TextSource.GetText("CLAIMS_RTLTS_FORM_INSTRUCTION");
        }

        /// <summary>
        /// Builds a new EligibilityModel from the current answers, hands it to TravelDraftState,
        /// and only then saves the move profile. Dates keep only their calendar date, so the time
        /// of day is dropped. Receipts stay null when Form.AttachedReceipts is null.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // A missing start or end date stays null, so the draft keeps no date and its name none.
            EligibilityModel eligibility = new EligibilityModel
            {
                StartDate = TravelDates.StartDate?.Date,
                EndDate = TravelDates.EndDate?.Date,
                HgeStorage = LongTermStorage.IsYesSelected,
                IsOriginHomeFurnished = OriginHomeFurnished.IsYesSelected,
                IsDestinationHomeFurnished = DestinationHomeFurnished.IsYesSelected,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt
                {
                    fileName = x.Filename,
                    receiptId = x.ReceiptId
                }).ToList(),
                NextStep = nextStep
            };

            TravelDraftState.UpdateEligibility(eligibility);
            await UpdateMoveProfile();
        }

        protected override async Task OnRefresh()
        {
            // While _blockRefresh is set, the profile display and draft restore are skipped and
            // only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;

                if (AppSettings.CurrentMove != null)
                {
                    // Fetches only when OnLoad left no profile, so a normal load and refresh make
                    // a single service call.
                    _moveProfile = _moveProfile ?? await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                    // A null piece concatenates as empty text. For example, city "Toronto" with a
                    // null province gives "Toronto, ", and a missing MoveDetails gives ", ".
                    OriginLocation = _moveProfile?.MoveDetails?.OriginCity + ", " + _moveProfile?.MoveDetails?.OriginProvince;
                    DestinationLocation = _moveProfile?.MoveDetails?.DestinationCity + ", " + _moveProfile?.MoveDetails?.DestinationProvince;
                    MoveType = _moveProfile?.BasicInfo?.MoveType;
                }
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after the profile step, so answers stored in the draft override the storage
            // preset from OnLoad. Validation is enabled only after this restore, so the restore
            // itself raises no messages.
            RefreshEligibilityFromDraft();
            _canValidate = true;
            await base.OnRefresh();
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Filed under the IsFormAttached key, so its message becomes MissingFormError. A gap
            // of exactly two days passes, for example 1st to 3rd at the same time. A gap of three
            // days, 1st to 4th, needs an attached form. If either date is missing, the rule
            // passes.
            Validator.AddRule(nameof(IsFormAttached), () =>
            {
                if ((TravelDates.StartDate.HasValue) && (TravelDates.EndDate.HasValue))
                {
                    var difference = TravelDates.EndDate.Value - TravelDates.StartDate.Value;
                    if (difference > TimeSpan.FromDays(2))
                    {
                        string message = TextSource.GetText("DIALOG_RECEIPT_ATTACH_TITLE");
                        return MvvmValidation.RuleResult.Assert(IsFormAttached, message);
                    }
                    else
                    {
                        return MvvmValidation.RuleResult.Valid();
                    }
                }
                else
                {
                    return MvvmValidation.RuleResult.Valid();
                }
            });
        }

        /// <summary>
        /// A null answer in the draft leaves that toggle as it is, so OnLoad's storage preset
        /// survives when the draft holds no storage answer.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var eligibility = base.RefreshEligibilityFromDraft();
            if (eligibility.HgeStorage != null)
            {
                if (eligibility.HgeStorage.Value == true)
                {
                    LongTermStorage.YesSelectedCommand.Execute();
                }
                else
                {
                    LongTermStorage.NoSelectedCommand.Execute();
                }
            }

            if (eligibility.IsOriginHomeFurnished != null)
            {
                if (eligibility.IsOriginHomeFurnished.Value == true)
                {
                    OriginHomeFurnished.YesSelectedCommand.Execute();
                }
                else
                {
                    OriginHomeFurnished.NoSelectedCommand.Execute();
                }
            }

            if (eligibility.IsDestinationHomeFurnished != null)
            {
                if (eligibility.IsDestinationHomeFurnished.Value == true)
                {
                    DestinationHomeFurnished.YesSelectedCommand.Execute();
                }
                else
                {
                    DestinationHomeFurnished.NoSelectedCommand.Execute();
                }
            }

            return eligibility;
        }

        /// <summary>
        /// Presets the storage answer to Yes only when LocatedInThirdLocation is true; false or
        /// null gives No. If anything throws, base.OnLoad is skipped and the method just returns.
        /// IsBusy is cleared either way.
        /// </summary>
        protected override async Task OnLoad()
        {
            try
            {
                _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                if (_moveProfile.BasicInfo.LocatedInThirdLocation == true)
                {
                    LongTermStorage.YesSelectedCommand.Execute();
                }
                else
                {
                    LongTermStorage.NoSelectedCommand.Execute();
                }
                await base.OnLoad();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The success flag returned is ServiceSucceeded as it stands after LaunchServAction
        /// completes.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }

        /// <summary>
        /// Passing an empty name to ValidateEligibility refreshes every error message. The flow's
        /// travel dates and international flag are updated before the draft is written, so the
        /// draft and the flow carry the same values.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                ValidateEligibility(string.Empty);
                if (!IsValid)
                {
                    return;
                }

                UpdateClaimFlowTravelDates();
                SetIsInternational();

                // It also saves the move profile, and the explicit UpdateMoveProfile call below
                // sends it again once that save is done.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);
                await UpdateMoveProfile();

                // The draft is saved only after both profile saves, and navigation comes last.
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Back skips validation and passes no next step, so whatever was entered, complete or not,
        /// is stored in the draft before leaving.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                await UpdateDraftEligibility();
                await UpdateMoveProfile();
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// propertyName chooses which messages to refresh: an empty name refreshes all of them, and
        /// a date name or IsFormAttached refreshes only its own. When every rule passes, all
        /// messages are cleared. Next's can-execute state is re-raised in both cases.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                    {
                        var startDateError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TravelDates.StartDate)));
                        // Only errors filed under the start-date key feed the range message and
                        // TravelDates.IsValid.
                        TravelDates.DateRangeErrorMessage = startDateError.Value;
                        TravelDates.IsValid = string.IsNullOrEmpty(startDateError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        var isAttachedError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = isAttachedError.Value;
                    }
                }
                else
                {
                    // The chained assignment clears both the single-date message and the range
                    // message.
                    TravelDates.DateErrorMessage = TravelDates.DateRangeErrorMessage = string.Empty;
                    TravelDates.IsValid = true;
                    MissingFormError = string.Empty;
                }

                NextCommand?.RaiseCanExecuteChanged();
            }
        }
    }
}
