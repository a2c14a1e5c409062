/*
 * Runs one eligibility step of a claim flow. It extends the location-of-dependant step with two
 * yes/no questions: whether long-term storage exists and whether the Crown pays its fees.
 * Answering both yes marks the user not eligible. Prepare sets the texts. OnLoad then preselects
 * the storage answer from the move profile before the base load runs, and
 * RefreshEligibilityFromDraft replays saved answers. OnNext validates, writes the answers into the
 * draft, saves and navigates forward. OnBack does the same without validation.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using System;
using System.Threading.Tasks;
using MvvmValidation;
using System.Linq;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class RtaEligibilityViewModel
        : LocationOfDependantEligibilityViewModel
    {
        /// <summary>
        /// Filled by OnLoad. It stays null when the fetch throws, and that makes the storage answer
        /// default to No.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private string _notEligibleMessage;
        private bool _showNotEligibleMessage;
        private bool _isEligibleForRta;

        /// <summary>
        /// Resolved from the IoC container anew on each access.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public override bool AlwaysShowLocationOfDependant => true;

        /// <summary>
        /// These setters raise change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string NotEligibleMessage
        {
            get => _notEligibleMessage;
            set
            {
                _notEligibleMessage = value;
                RaisePropertyChanged(() => NotEligibleMessage);
            }
        }

        public bool ShowNotEligibleMessage
        {
            get => _showNotEligibleMessage;
            set
            {
                _showNotEligibleMessage = value;
                RaisePropertyChanged(() => ShowNotEligibleMessage);
            }
        }

        public bool IsEligibleForRta
        {
            get => _isEligibleForRta;
            set
            {
                _isEligibleForRta = value;
                RaisePropertyChanged(() => IsEligibleForRta);
            }
        }

        public YesNoModel LongTermStorage { get; set; } = new YesNoModel();

        public YesNoModel CrownIsPayingLongTermStorageFees { get; set; } = new YesNoModel();

        public string TravelStartHeader => TextSource.GetText("START_DATE_DESTINATION");

        public string TravelEndHeader => TextSource.GetText("END_DATE_PRINCIPAL_RESIDENCE");

        public string LongTermStorageHeader => TextSource.GetText("DO_YOU_HAVE_HGE_LONG_TERM");

        public string PayingFeesHeader => TextSource.GetText("IS_THE_CROWN_CURRENTLY_PAYING");

        public string HgeReport => TextSource.GetText("TEXT_HGE_REPORT");

        public IMvxCommand HgeReportClickCommand { get; private set; }

        #region Constructors
        /// <summary>
        /// All four answer events route to SelectionChanged, so any answer recomputes eligibility.
        /// </summary>
        public RtaEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            HgeReportClickCommand = new MvxCommand(OnHgeReportClick);
            LongTermStorage.YesSelected += SelectionChanged;
            LongTermStorage.NoSelected += SelectionChanged;
            CrownIsPayingLongTermStorageFees.YesSelected += SelectionChanged;
            CrownIsPayingLongTermStorageFees.NoSelected += SelectionChanged;
            // The newline is passed as the format argument, so each localized title decides where
            // its line break falls.
            string breakline = "\n";
            TravelDates.StartTitle = string.Format(TextSource.GetText("DYNAMIC_START_DATE_DEST"), breakline);
            TravelDates.EndTitle = string.Format(TextSource.GetText("DYNAMIC_END_DATE_DEST"), breakline);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Eligibility holds unless both answers are Yes. Storage Yes with Crown No gives eligible
        /// and no message. Yes with Yes gives not eligible and shows the message. While either
        /// question is unanswered, both flags stay false.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            if (IsBothSelectionsMade())
            {
                IsEligibleForRta = !(LongTermStorage.IsYesSelected && CrownIsPayingLongTermStorageFees.IsYesSelected);
                ShowNotEligibleMessage = !IsEligibleForRta;
            }
            else
            {
                IsEligibleForRta = false;
                ShowNotEligibleMessage = false;
            }
        }
        #endregion

        #region Public Method
        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // The rule key nameof(IsFormAttached) is the key ValidateEligibility later looks up to
            // fill MissingFormError.
            Validator.AddRule(nameof(IsFormAttached), () => RuleResult.Assert(IsFormAttached, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED")));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Stored answers are replayed through the yes/no commands rather than by setting fields
        /// directly. A null stored value leaves that question as it was.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var eligibility = base.RefreshEligibilityFromDraft();
            if (eligibility.IsCrownPayingStorageFees.HasValue)
            {
                if (eligibility.IsCrownPayingStorageFees.Value)
                    CrownIsPayingLongTermStorageFees.YesSelectedCommand.Execute();
                else
                    CrownIsPayingLongTermStorageFees.NoSelectedCommand.Execute();
            }
            if (eligibility.HgeStorage.HasValue)
            {
                if (eligibility.HgeStorage.Value)
                    LongTermStorage.YesSelectedCommand.Execute();
                else
                    LongTermStorage.NoSelectedCommand.Execute();
            }

            return eligibility;
        }

        protected override async Task OnLoad()
        {
            // Instruction must already hold the text Prepare formatted around HgeReport. This step
            // runs outside the try, and it bolds the report name where it appears.
            PartialBoldInstruction = new PartialBoldModel()
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>()
                {
                    new BoldSpan{Start = Instruction.IndexOf(HgeReport), End = Instruction.IndexOf(HgeReport) + HgeReport.Length }
                }
            };

            try
            {
                // Any failure while fetching the profile is treated as having no profile.
                try
                {
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                }
                catch (Exception)
                {
                    _moveProfile = null;
                }

                // Only an explicit true for LocatedInThirdLocation preselects Yes. False, null or
                // a missing profile all preselect No.
                if (_moveProfile?.BasicInfo?.LocatedInThirdLocation == true)
                {
                    LongTermStorage.YesSelectedCommand.Execute();
                }
                else
                {
                    LongTermStorage.NoSelectedCommand.Execute();
                }

                NotEligibleMessage = TextSource.GetText("YOU_ARE_NOT_ELLIGIBLE_CROWN_CLAIM");

                // These flags are reset after the preselection, whatever the selection handlers
                // computed. Later answers recompute them.
                IsEligibleForRta = false;
                ShowNotEligibleMessage = false;

                await base.OnLoad();
            }
            catch (Exception)
            {

            }
            finally
            {
                // Busy is cleared even when loading fails, because the empty catch swallows the
                // error.
                IsBusy = false;
            }
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // An empty property name validates every field, not one.
                ValidateEligibility(string.Empty);
                // Returning here still clears IsBusy through the finally block.
                if (!IsValid)
                    return;

                UpdateClaimFlowTravelDates();

                SetIsInternational();

                // The next step is recorded in the draft, so the flow can resume there.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);

                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                // move to next
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // No validation runs going back, so partly filled answers are still saved to the
                // draft.
                await UpdateDraftEligibility();

                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                // remove itself on the stack
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;

            // Null DraftState or LongName formats as an empty name.
            Title = string.Format(TextSource.GetText("DYNAMIC_YOU_SELECTED"), _parameter?.DraftState?.LongName);

            // HgeReport is embedded here so OnLoad can find and bold it.
            Instruction = string.Format(TextSource.GetText("PLEASE_HAVE_YOUR_HGE_READY"), HgeReport);
            SecondaryInstruction = TextSource.GetText("INSTR_THIS_RTA_CLAIM");
            FormHeader = null;
            FormInstructions = TextSource.GetText("PLEASE_ATTACH_HGE_ADDITONAL_REQ");
        }

        /// <summary>
        /// Builds the draft's eligibility from the current answers, the attached receipts and the
        /// dependant's address. It stores that into TravelDraftState, which SaveDraft later
        /// persists.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // Missing dates stay null, so the draft keeps no date and its name none.
            var eligibility = new EligibilityModel()
            {
                StartDate = TravelDates.StartDate?.Date,
                EndDate = TravelDates.EndDate?.Date,
                HgeStorage = LongTermStorage.IsYesSelected,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt()
                {
                    fileName = x.Filename,
                    receiptId = x.ReceiptId
                }).ToList(),
                NextStep = nextStep
            };

            // The Crown answer stays null when neither option is selected, so an unanswered
            // question is kept distinct from No.
            if (CrownIsPayingLongTermStorageFees.IsYesSelected)
                eligibility.IsCrownPayingStorageFees = true;
            else if (CrownIsPayingLongTermStorageFees.IsNoSelected)
                eligibility.IsCrownPayingStorageFees = false;

            eligibility.AddressDetails = new AddressDetails
            {
                Address = LocationOfDependant.PrincipalAddress,
                City = LocationOfDependant.City,
                PostalCode = LocationOfDependant.PostalCode,
                ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
                CountryId = LocationOfDependant.SelectedCountry?.Id,
                ProvinceId = LocationOfDependant.SelectedProvince?.Id
            };

            TravelDraftState.UpdateEligibility(eligibility);

            await UpdateMoveProfileIfNeeded();
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // The base check runs first. This override then maps errors onto the date range and
            // the form only when _canValidate is set.
            base.ValidateEligibility(propertyName);
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                    {
                        // The error stored under StartDate is shown as the error for the whole
                        // date range. The range counts as valid when that message is empty.
                        var dateValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TravelDates.StartDate)));
                        TravelDates.DateRangeErrorMessage = dateValidation.Value;
                        TravelDates.IsValid = string.IsNullOrEmpty(dateValidation.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        var formValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = formValidation.Value;
                    }
                }
                else
                {
                    // A fully valid pass clears every displayed error.
                    TravelDates.DateRangeErrorMessage = string.Empty;
                    TravelDates.IsValid = true;
                    MissingFormError = string.Empty;
                }

                // The Next button's enabled state is refreshed after every validation pass.
                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        private bool IsBothSelectionsMade()
        {
            // True only when each of the two questions has either answer.
            return (LongTermStorage.IsNoSelected || LongTermStorage.IsYesSelected) && (CrownIsPayingLongTermStorageFees.IsNoSelected || CrownIsPayingLongTermStorageFees.IsYesSelected);
        }

        private void OnHgeReportClick()
        {
            // Shows the localized HGE report explanation as a message.
            OnShowMessage(TextSource.GetText("CLAIMS_HGEREPORTINFO"));
        }
        #endregion
    }
}
