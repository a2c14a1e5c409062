/*
 * Drives one eligibility step of a claim flow that asks for a home sale: closing, listing
 * agreement and possession dates, appraised value, list price, and at least one attached form.
 * OnLoad and OnRefresh fetch the move profile from IMoveProfileService and fill the fields from
 * it. Values saved in the claim draft are then laid over them. Edits on the child date and money
 * models arrive through OnPropertyChanged and are checked by ValidateEligibility. OnNext (only
 * when valid) and OnBack write the fields into the draft eligibility and back into the move
 * profile, save the draft, then move through _pageNodeManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using MvvmCross;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class RtfsEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        /// <summary>
        /// Cached move profile: OnLoad always replaces it, OnRefresh fetches only while it is null,
        /// and UpdateMoveProfile edits it in place before sending it back.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private string _moveType;
        private string _originLocation;
        private string _destinationLocation;
        private DateModel _closingDate;
        private DateModel _listingAgreementDate;
        private MoneyModel _appraisedValue;
        private MoneyModel _listPrice;

        /// <summary>
        /// Resolved from the IoC container on every access rather than held in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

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

        public DateModel ClosingDate
        {
            get => _closingDate;
            set => SetProperty(ref _closingDate, value);
        }

        public DateModel ListingAgreementDate
        {
            get => _listingAgreementDate;
            set => SetProperty(ref _listingAgreementDate, value);
        }

        public MoneyModel AppraisedValue
        {
            get => _appraisedValue;
            set => SetProperty(ref _appraisedValue, value);
        }

        public MoneyModel ListPrice
        {
            get => _listPrice;
            set => SetProperty(ref _listPrice, value);
        }

        /// <summary>
        /// Plain auto-property with no SetProperty notification. The constructor assigns its
        /// DateModel once, and changes to that model's date reach validation through the model's
        /// own PropertyChanged.
        /// </summary>
        public DateModel PossessionDate { get; set; }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // An unparseable amount leaves the parsed value at zero, so it fails like an empty
            // one. For example, "abc" and "-5" are rejected, while "250000" passes.
            Validator.AddRule(nameof(AppraisedValue), () =>
            {
                decimal.TryParse(AppraisedValue.StringAmount, out decimal appraisedValue);

                return RuleResult.Assert((!string.IsNullOrEmpty(AppraisedValue.StringAmount) && appraisedValue > decimal.Zero), TextSource.GetText("APPRAISED_VALUE_REQUIRED"));
            });

            Validator.AddRule(nameof(ClosingDate), () =>
            {
                return RuleResult.Assert(ClosingDate.Date.HasValue, TextSource.GetText("CLOSING_DATE_REQUIRED"));
            });

            Validator.AddRule(nameof(ListingAgreementDate), () =>
            {
                return RuleResult.Assert(ListingAgreementDate.Date.HasValue, TextSource.GetText("LIST_AGREEMENT_DATE_REQUIRED"));
            });

            Validator.AddRule(nameof(ListPrice), () =>
            {
                decimal.TryParse(ListPrice.StringAmount, out decimal listPricer);

                return RuleResult.Assert((!string.IsNullOrEmpty(ListPrice.StringAmount) && listPricer > decimal.Zero), TextSource.GetText("LIST_PRICE_REQUIRED"));
            });
            Validator.AddRule(nameof(PossessionDate), () =>
            {
                return RuleResult.Assert(PossessionDate.Date.HasValue, TextSource.GetText("POSSESSION_DATE_REQUIRED"));
            });

            // The form rule is checked by Validate together with the field rules, so a missing
            // attachment alone makes IsValid false and blocks OnNext.
            Validator.AddRule(nameof(IsFormAttached), () =>
            {
                return RuleResult.Assert(IsFormAttached, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED"));
            });
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the fields keep what the user has typed; only the base
            // refresh runs.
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
                    // The cached profile is reused, so returning to this page does not fetch again
                    // after OnLoad has filled it.
                    if ((_moveProfile) == null)
                    {
                        _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    }

                    OriginLocation = $"{AppSettings.CurrentMove?.OriginCity}, {AppSettings.CurrentMove?.OriginProvince}";
                    DestinationLocation = $"{AppSettings.CurrentMove?.DestinationCity}, {AppSettings.CurrentMove?.DestinationProvince}";
                    MoveType = _moveProfile?.BasicInfo?.MoveType;
                    ClosingDate.Date = _moveProfile?.MoveDetails?.HomeOwnerInfo?.ClosingDate;
                    // A missing or zero amount becomes an empty string, so the field shows blank
                    // instead of "0" and the required rule flags it. For example, 0 gives "" and
                    // 350000 gives "350000".
                    AppraisedValue.StringAmount = _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue is null || _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue == 0 ? string.Empty : _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue.ToString();
                    ListPrice.StringAmount = _moveProfile?.MoveDetails?.HomeOwnerInfo?.ListPrice is null || _moveProfile?.MoveDetails?.HomeOwnerInfo?.ListPrice.Value == 0M ? string.Empty : _moveProfile?.MoveDetails?.HomeOwnerInfo?.ListPrice.ToString();
                    ListingAgreementDate.Date = _moveProfile?.MoveDetails?.HomeOwnerInfo?.ListingEffectiveDate;
                }
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after the profile values are written, so a value saved in the draft replaces
            // the profile's value for the same field.
            RefreshEligibilityFromDraft();

            // Enabled only after both sources are written. While it is off, ValidateEligibility
            // ignores the change events that those writes raise.
            _canValidate = true;

            await base.OnRefresh();
        }

        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            // Each draft value replaces a field only when it is present. Null dates and zero
            // amounts leave what the profile put there.
            EligibilityModel eligibilityModel = base.RefreshEligibilityFromDraft();

            if (eligibilityModel.ClosingDate.HasValue)
                ClosingDate.Date = eligibilityModel.ClosingDate;

            if (eligibilityModel.AppraisedValue != decimal.Zero)
                AppraisedValue.StringAmount = eligibilityModel.AppraisedValue.ToString();

            if (eligibilityModel.ListPrice != decimal.Zero)
                ListPrice.StringAmount = eligibilityModel.ListPrice.ToString();

            if (eligibilityModel.ListAgreementDate.HasValue)
                ListingAgreementDate.Date = eligibilityModel.ListAgreementDate;

            if (eligibilityModel.PosessionDate.HasValue)
                PossessionDate.Date = eligibilityModel.PosessionDate;

            return eligibilityModel;
        }

        protected override async Task OnLoad()
        {
            // Instruction is set in Prepare, so Prepare must run first. The span marks the
            // embedded HgeReport text; if that text starts at 15 and is 10 characters long, the
            // bold span is 15 to 25.
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>
                {
                    new BoldSpan
                    {
                        Start = Instruction.IndexOf(HgeReport),
                        End = Instruction.IndexOf(HgeReport) + HgeReport.Length,
                    }
                }
            };


            try
            {
                // Any exception from this fetch or from the base load is caught and dropped. The
                // method then ends with IsBusy cleared and _moveProfile unchanged.
                var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                _moveProfile = moveProfile;
                await base.OnLoad();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the entered sale values into the cached profile, then sends the whole profile
        /// back. The result is ServiceSucceeded as set by LaunchServAction.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {
            // Without move details nothing is copied, but the profile is still sent.
            if ((_moveProfile?.MoveDetails) != null)
            {
                // The home-owner section is created when absent, so the assignments below always
                // have a target.
                _moveProfile.MoveDetails.HomeOwnerInfo ??= new HomeOwnerPropertyInfo();

                // The minimum date, in any offset, is treated as unset, as RTFSDraftState does. This
                // matters because UpdateDraftEligibility passes missing dates as DateTimeOffset.MinValue,
                // and that value must not overwrite a real profile date.
                if (ClosingDate.Date != null && ClosingDate.Date.Value.Date != DateTimeOffset.MinValue.Date)
                {
                    _moveProfile.MoveDetails.HomeOwnerInfo.ClosingDate = ClosingDate.Date;
                }

                if (ListingAgreementDate.Date != null && ListingAgreementDate.Date.Value.Date != DateTimeOffset.MinValue.Date)
                {
                    _moveProfile.MoveDetails.HomeOwnerInfo.ListingEffectiveDate = ListingAgreementDate.Date;
                }

                // Only a parseable, non-zero price is copied, so clearing the field in the form
                // never blanks the price already in the profile. The same holds for the appraised
                // value below.
                if (decimal.TryParse(ListPrice.StringAmount, out decimal listPrice) && listPrice != decimal.Zero)
                {
                    _moveProfile.MoveDetails.HomeOwnerInfo.ListPrice = listPrice;
                }

                if (decimal.TryParse(AppraisedValue.StringAmount, out decimal amount) && amount != decimal.Zero)
                {
                    _moveProfile.MoveDetails.HomeOwnerInfo.AppraisedValue = amount;
                }
            }

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // An empty property name makes ValidateEligibility refresh the error text of every
                // field at once.
                ValidateEligibility(string.Empty);

                // On failure it returns before anything is saved. The finally block still clears
                // IsBusy.
                if (!IsValid) return;

                UpdateClaimFlowTravelDates();
                SetIsInternational();
                // The draft is updated with the next step, the profile is sent, and the draft is
                // saved, all before navigation. This ensures the following page sees the stored
                // state.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);
                await UpdateMoveProfile();
                await SaveDraft();

                await _pageNodeManager.Next(viewModel: this, _parameter, forwardTransition: true);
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

                // Going back skips validation, so partly filled or invalid values are still
                // written to the draft and the profile.
                await UpdateDraftEligibility();
                await UpdateMoveProfile();
                await SaveDraft();

                await _pageNodeManager.Back(viewModel: this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;

            // DraftState is read null-conditionally here. UpdateDraftEligibility dereferences it
            // directly, so it must be set by the time the user moves on.
            Title = string.Format(TextSource.GetText("DYNAMIC_YOU_SELECTED"), _parameter?.DraftState?.LongName);
            // The HGE report text is embedded in the instruction so that OnLoad can find it again
            // and bold it.
            Instruction = string.Format(TextSource.GetText("PLEASE_HAVE_YOUR_HGE_READY"), HgeReport);
            FormHeader = TextSource.GetText("PLEASE_ATTACH_HGE_ADDITONAL_REQ");
            FormInstructions = string.Format(TextSource.GetText("ClAIM_RTFS_ATTACH_INSTRUCTION"), Environment.NewLine);
        }

        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // Missing travel dates stay null, so the draft keeps no date and its name none. Missing
            // sale dates are passed as DateTimeOffset.MinValue, which RTFSDraftState does not store.
            EligibilityModel eligibilityModel = new EligibilityModel
            {
                StartDate = TravelDates.StartDate?.Date,
                EndDate = TravelDates.EndDate?.Date,
                ListAgreementDate = (ListingAgreementDate?.Date) ?? DateTimeOffset.MinValue,
                ClosingDate = (ClosingDate?.Date) ?? DateTimeOffset.MinValue,
                PosessionDate = (PossessionDate?.Date) ?? DateTimeOffset.MinValue,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt()
                {
                    fileName = x.Filename,
                    receiptId = x.ReceiptId
                })
                .ToList(),
                NextStep = nextStep,
            };

            // If the text does not parse, the model's ListPrice keeps its default. The appraised
            // value below works the same way.
            if (ListPrice != null && decimal.TryParse(ListPrice.StringAmount, out decimal listPrice))
            {
                eligibilityModel.ListPrice = listPrice;
            }
            if (AppraisedValue != null && decimal.TryParse(AppraisedValue.StringAmount, out decimal appraisedValue))
            {
                eligibilityModel.AppraisedValue = appraisedValue;
            }

            // The eligibility goes into the travel draft state before the move name and type are
            // written onto the flow details.
            TravelDraftState.UpdateEligibility(eligibilityModel);

            // When the profile has no move type, the fallbacks "Posting" and "POSTIN" are stored.
            _parameter.DraftState.UserFlowState.details.moveName = _moveProfile?.BasicInfo?.MoveType ?? "Posting";
            _parameter.DraftState.UserFlowState.details.moveType = _moveProfile?.BasicInfo?.GalvifenMoveTypeId ?? "POSTIN";

            // UpdateDraftEligibility itself ends by sending the profile, so each call also pushes
            // the current field values to the move profile service.
            await UpdateMoveProfile();
        }

        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                // Validate checks every rule each time. The property name only limits which fields
                // get their error text updated, so editing one field does not reveal errors on
                // fields not yet touched.
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                    {
                        // Travel date errors are keyed under StartDate and shown as the range
                        // message. The range is marked invalid exactly when that message is
                        // non-empty. When no error matches, FirstOrDefault yields a pair with a
                        // null Value, which clears the message.
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TravelDates.StartDate)));
                        TravelDates.DateRangeErrorMessage = validationMessage.Value;
                        TravelDates.IsValid = string.IsNullOrEmpty(validationMessage.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(AppraisedValue)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(AppraisedValue)));
                        AppraisedValue.ErrorMessage = validationMessage.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ListPrice)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ListPrice)));
                        ListPrice.ErrorMessage = validationMessage.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ListingAgreementDate)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ListingAgreementDate)));
                        ListingAgreementDate.DateErrorMessage = validationMessage.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ClosingDate)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ClosingDate)));
                        ClosingDate.DateErrorMessage = validationMessage.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PossessionDate)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PossessionDate)));
                        PossessionDate.DateErrorMessage = validationMessage.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        KeyValuePair<string, string> validationMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = validationMessage.Value;
                    }
                }
                else
                {
                    // Once everything passes, all messages are cleared and every field is marked
                    // valid in one step, whichever property triggered the check.
                    ListingAgreementDate.DateErrorMessage = ClosingDate.DateErrorMessage = PossessionDate.DateErrorMessage = TravelDates.DateErrorMessage = TravelDates.DateRangeErrorMessage = string.Empty;
                    ListingAgreementDate.IsValid = ClosingDate.IsValid = PossessionDate.IsValid = TravelDates.IsValid = true;
                    AppraisedValue.ErrorMessage = ListPrice.ErrorMessage = string.Empty;
                    AppraisedValue.IsValid = ListPrice.IsValid = true;
                    MissingFormError = string.Empty;
                }

                // Raised on both paths so the Next button's enabled state follows the latest
                // validation result.
                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        private void OnHgeReportClick()
        {
            OnShowMessage(TextSource.GetText("CLAIMS_HGEREPORTINFO"));
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = string.Empty;
            // The sender is matched by reference to the child models created in the constructor.
            // An unmatched sender leaves the name empty, which refreshes every field's errors.
            if (sender == ClosingDate)
            {
                propertyName = nameof(ClosingDate);
            }
            else if (sender == ListingAgreementDate)
            {
                propertyName = nameof(ListingAgreementDate);
            }
            else if (sender == AppraisedValue)
            {
                propertyName = nameof(AppraisedValue);
            }
            else if (sender == ListPrice)
            {
                propertyName = nameof(ListPrice);
            }
            else if (sender == PossessionDate)
            {
                propertyName = nameof(PossessionDate);
            }

            ValidateEligibility(propertyName);
        }

        /// <summary>
        /// Localized text read on each access. Prepare puts it into the instruction, and OnLoad
        /// uses it to locate the bold span.
        /// </summary>
        public string HgeReport { get => TextSource.GetText("TEXT_HGE_REPORT"); }
        public IMvxCommand HgeReportClickCommand { get; private set; }

        public RtfsEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            HgeReportClickCommand = new MvxCommand(OnHgeReportClick);

            // The child models are created and subscribed here, so they exist before OnRefresh
            // writes their dates and amounts. The money models start valid so that no error shows
            // before the first check.
            ClosingDate = new DateModel(dialogService);
            ListingAgreementDate = new DateModel(dialogService);
            AppraisedValue = new MoneyModel
            {
                IsValid = true
            };
            ListPrice = new MoneyModel
            {
                IsValid = true
            };
            PossessionDate = new DateModel(dialogService);

            ClosingDate.PropertyChanged += OnPropertyChanged;
            ListingAgreementDate.PropertyChanged += OnPropertyChanged;
            AppraisedValue.PropertyChanged += OnPropertyChanged;
            ListPrice.PropertyChanged += OnPropertyChanged;
            PossessionDate.PropertyChanged += OnPropertyChanged;
        }
    }
}
