/*
 * Backs an eligibility page of the claim flow that collects a dated move timeline, a start/end
 * date range held in LtsDates, three yes/no answers and attached forms, and writes them into the
 * travel draft. The constructor builds the timeline items, gives each its own DateModel and routes
 * every date change through OnPropertyChanged. That handler maps the sender to a validation key
 * and calls ValidateEligibility, so only that field's error is refreshed.
 * RefreshEligibilityFromDraft fills the fields from the draft, and UpdateDraftEligibility copies
 * them back, deriving the overall travel range from the earliest and latest timeline dates. OnNext
 * validates every field before saving and moving on, while OnBack saves without validating.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class MtdEligibilityViewModel : LocationOfDependantEligibilityViewModel
    {
        /// <summary>
        /// These strings are the rule keys the LTS range rules are registered under in
        /// AddValidationRules and the names ValidateEligibility compares against. A change here
        /// must keep both uses in step.
        /// </summary>
        public static string LtsStartDatePropName = "LtsDates.StartDate";
        public static string LtsEndDatePropName = "LtsDates.EndDate";

        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on every read rather than held in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        private string _requestAdditionalPackLoadCleanMessage;
        private string _requestAdditionalPackLoadCleanSubMessage;
        private string _shipPmvToDestMessage;
        private string _shipPmvToDestSubMessage;
        private string _haveYourHgeInLtsMessage;
        private string _haveYourHgeInLtsSubMessage;
        /// <summary>
        /// The three answer texts are set by the matching selection handler, and each one is also
        /// copied into a new PartialBoldModel for the view.
        /// </summary>
        private string _requestedAdditionalPackLoadCleanDateAnswerText;
        private string _shipPmvToDestAnswerText;
        private string _hgeInLtsAnswerText;
        private PartialBoldModel _requestedAdditionalPackLoadCleanDateAnswer;
        private PartialBoldModel _shipPmvToDestAnswer;
        private PartialBoldModel _hgeInLtsAnswer;

        public IMvxCommand HgeReportClickCommand { get; private set; }

        public string HgeReport => TextSource.GetText("MtdEligibilityViewModel_HgeReport_HG_E_Report");

        public string RequestAdditionalPackLoadCleanMessage
        {
            get => _requestAdditionalPackLoadCleanMessage;
            set => SetProperty(ref _requestAdditionalPackLoadCleanMessage, value);
        }

        public string RequestAdditionalPackLoadCleanSubMessage
        {
            get => _requestAdditionalPackLoadCleanSubMessage;
            set => SetProperty(ref _requestAdditionalPackLoadCleanSubMessage, value);
        }

        public string ShipPmvToDestMessage
        {
            get => _shipPmvToDestMessage;
            set => SetProperty(ref _shipPmvToDestMessage, value);
        }

        public string ShipPmvToDestSubMessage
        {
            get => _shipPmvToDestSubMessage;
            set => SetProperty(ref _shipPmvToDestSubMessage, value);
        }

        public string HaveYourHgeInLtsMessage
        {
            get => _haveYourHgeInLtsMessage;
            set => SetProperty(ref _haveYourHgeInLtsMessage, value);
        }

        public string HaveYourHgeInLtsSubMessage
        {
            get => _haveYourHgeInLtsSubMessage;
            set => SetProperty(ref _haveYourHgeInLtsSubMessage, value);
        }

        public string RequestedAdditionalPackLoadCleanDateAnswerText
        {
            get => _requestedAdditionalPackLoadCleanDateAnswerText;
            set => SetProperty(ref _requestedAdditionalPackLoadCleanDateAnswerText, value);
        }

        public string ShipPmvToDestAnswerText
        {
            get => _shipPmvToDestAnswerText;
            set => SetProperty(ref _shipPmvToDestAnswerText, value);
        }

        public string HgeInLtsAnswerText
        {
            get => _hgeInLtsAnswerText;
            set => SetProperty(ref _hgeInLtsAnswerText, value);
        }

        /// <summary>
        /// Filled by the constructor in a fixed order. GetMtdStartDate and GetMtdEndDate scan it to
        /// find the overall travel range.
        /// </summary>
        public MoveTimeline MoveTimeline { get; set; } = new MoveTimeline();

        public YesNoModel RequestedAdditionalPackLoadCleanDate { get; set; } = new YesNoModel();

        public YesNoModel ShipPmvToDest { get; set; } = new YesNoModel();

        public YesNoModel HgeInLts { get; set; } = new YesNoModel();

        public MoveTimelineItem Pack { get; set; } = new MoveTimelineItem();

        public MoveTimelineItem Load { get; set; } = new MoveTimelineItem();

        public MoveTimelineItem Clean { get; set; } = new MoveTimelineItem();

        /// <summary>
        /// Title-only rows still receive a DateModel in the constructor. Any date they hold counts
        /// in GetMtdStartDate and GetMtdEndDate, but they have no validation rule and no error
        /// display.
        /// </summary>
        public MoveTimelineItem BasicIlmm1 { get; set; } = new MoveTimelineItem() { IsTitleOnly = true };

        public MoveTimelineItem LeaveForDestination { get; set; } = new MoveTimelineItem();

        public MoveTimelineItem Tnl { get; set; } = new MoveTimelineItem() { IsTitleOnly = true };

        public MoveTimelineItem ArriveAtDestination { get; set; } = new MoveTimelineItem();

        public MoveTimelineItem BasicIlmm2 { get; set; } = new MoveTimelineItem() { IsTitleOnly = true };

        public MoveTimelineItem Unload { get; set; } = new MoveTimelineItem();

        public MoveTimelineItem Unpack { get; set; } = new MoveTimelineItem();

        /// <summary>
        /// Has no initializer, so it stays null until the constructor creates it after the timeline
        /// loop.
        /// </summary>
        public StartEndDateModel LtsDates { get; set; }

        public PartialBoldModel RequestedAdditionalPackLoadCleanDateAnswer
        {
            get => _requestedAdditionalPackLoadCleanDateAnswer;
            set => SetProperty(ref _requestedAdditionalPackLoadCleanDateAnswer, value);
        }

        public PartialBoldModel ShipPmvToDestAnswer
        {
            get => _shipPmvToDestAnswer;
            set => SetProperty(ref _shipPmvToDestAnswer, value);
        }

        public PartialBoldModel HgeInLtsAnswer
        {
            get => _hgeInLtsAnswer;
            set => SetProperty(ref _hgeInLtsAnswer, value);
        }

        /// <summary>
        /// Order matters here: commands and handlers are wired first, titles are set, the timeline
        /// is assembled, and only then does each date model get its PropertyChanged subscription.
        /// </summary>
        public MtdEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            HgeReportClickCommand = new MvxCommand(OnHgeReportClick);

            // One handler serves both Yes and No, because it reads IsYesSelected instead of
            // relying on which event fired.
            RequestedAdditionalPackLoadCleanDate.YesSelected += RequestedAdditionalPackLoadCleanDate_Selected;
            RequestedAdditionalPackLoadCleanDate.NoSelected += RequestedAdditionalPackLoadCleanDate_Selected;

            // Runs only after both handlers are attached, so any selection event this default No
            // raises reaches the handler and fills the answer text for the starting state.
            RequestedAdditionalPackLoadCleanDate.NoSelectedCommand.Execute();

            ShipPmvToDest.YesSelected += ShipPmvToDest_Selected;
            ShipPmvToDest.NoSelected += ShipPmvToDest_Selected;

            ShipPmvToDest.NoSelectedCommand.Execute();

            HgeInLts.YesSelected += HgeInLts_Selected;
            HgeInLts.NoSelected += HgeInLts_Selected;

            HgeInLts.NoSelectedCommand.Execute();

            // The localized text is a format string whose placeholder receives a line break, which
            // splits the title over two lines.
            TravelDates.StartTitle = $"{string.Format(TextSource.GetText("DYNAMIC_LEAVE_FOR_DESTINATION"), Environment.NewLine)}";
            TravelDates.EndTitle = $"{string.Format(TextSource.GetText("DYNAMIC_ARRIVE_AT_DESTINATION"), Environment.NewLine)}";

            // Pack
            Pack.Title = TextSource.GetText("TEXT_PACK");
            // Load
            Load.Title = TextSource.GetText("TEXT_LOAD");
            // Clean
            Clean.Title = TextSource.GetText("TEXT_CLEAN");
            // BasicIlmm1
            BasicIlmm1.Title = TextSource.GetText("TEXT_BASIC_ILM");
            LeaveForDestination.Title = $"{string.Format(TextSource.GetText("DYNAMIC_LEAVEFOR_DESTINATION"), Environment.NewLine)}";
            // A literal title that does not come from TextSource.
            Tnl.Title = "TNL";
            ArriveAtDestination.Title = $"{string.Format(TextSource.GetText("DYNAMIC_ARRIVE_AT_DESTINATION_NL"), Environment.NewLine)}";
            //BasicIlmm2
            BasicIlmm2.Title = TextSource.GetText("TEXT_BASIC_ILM");
            //Unload
            Unload.Title = TextSource.GetText("TEXT_UNLOAD");
            // Unpack
            Unpack.Title = TextSource.GetText("TEXT_UNPACK");

            // The order of these Add calls is the order of MoveTimelineItems. The range helpers do
            // not depend on that order, since they take the minimum and maximum.
            MoveTimeline.MoveTimelineItems.Add(Pack);
            MoveTimeline.MoveTimelineItems.Add(Load);
            MoveTimeline.MoveTimelineItems.Add(Clean);
            MoveTimeline.MoveTimelineItems.Add(BasicIlmm1);
            MoveTimeline.MoveTimelineItems.Add(LeaveForDestination);
            MoveTimeline.MoveTimelineItems.Add(Tnl);
            MoveTimeline.MoveTimelineItems.Add(ArriveAtDestination);
            MoveTimeline.MoveTimelineItems.Add(BasicIlmm2);
            MoveTimeline.MoveTimelineItems.Add(Unload);
            MoveTimeline.MoveTimelineItems.Add(Unpack);

            // Every item, including the title-only rows, gets a distinct DateModel.
            // OnPropertyChanged tells the items apart by reference, so two items must never share
            // one instance.
            foreach (var item in MoveTimeline.MoveTimelineItems)
            {
                item.Date = new DateModel(dialogService);
                item.Date.PropertyChanged += OnPropertyChanged;
            }

            LtsDates = new StartEndDateModel(dialogService);
            LtsDates.StartTitle = TextSource.GetText("TEXT_START_DATE");
            LtsDates.EndTitle = TextSource.GetText("END_DATE_LABEL");
            // Start and end changes on this model both arrive as one sender and are reported under
            // the start key.
            LtsDates.PropertyChanged += OnPropertyChanged;

            // Each span runs from the first index of the bolded text to that index plus its
            // length. For example, in "Enter the dates below" with "dates" bolded, Start is 10 and
            // End is 15. If the text is not found, IndexOf gives -1 and the span is computed from
            // that value.
            MoveTimeline.PartialBoldInstruction = new PartialBoldModel()
            {
                Text = MoveTimeline.Instruction,
                BoldSpans = new List<BoldSpan>()
                {
                    new BoldSpan()
                    {
                        Start = MoveTimeline.Instruction.IndexOf(MoveTimeline.BoldedText1),
                        End = MoveTimeline.Instruction.IndexOf(MoveTimeline.BoldedText1) + MoveTimeline.BoldedText1.ToString().Length
                    },
                    new BoldSpan()
                    {
                        Start = MoveTimeline.Instruction.IndexOf(MoveTimeline.BoldedText2),
                        End = MoveTimeline.Instruction.IndexOf(MoveTimeline.BoldedText2) + MoveTimeline.BoldedText2.Length
                    }
                }
            };
        }

        /// <summary>
        /// Reacts to any property change on a date model, whatever property changed, because
        /// e.PropertyName is never read.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Stays empty when the sender matches no case, as with the title-only rows' dates.
            // ValidateEligibility treats an empty name as a request to refresh every field's
            // error.
            var propName = string.Empty;

            // Senders are compared by reference against each item's current DateModel.
            if (sender == LeaveForDestination.Date)
            {
                propName = nameof(LeaveForDestination);
            }
            else if (sender == ArriveAtDestination.Date)
            {
                propName = nameof(ArriveAtDestination);
            }
            else if (sender == Pack.Date)
            {
                propName = nameof(Pack);
            }
            else if (sender == Load.Date)
            {
                propName = nameof(Load);
            }
            else if (sender == Clean.Date)
            {
                propName = nameof(Clean);
            }
            else if (sender == Unload.Date)
            {
                propName = nameof(Unload);
            }
            else if (sender == Unpack.Date)
            {
                propName = nameof(Unpack);
            }
            else if (sender == LtsDates)
            {
                propName = LtsStartDatePropName;
            }

            ValidateEligibility(propName);
        }

        private void HgeInLts_Selected(object sender, EventArgs e)
        {
            // A new PartialBoldModel, without bold spans, is assigned each time, so the setter
            // sees a different reference and raises a change even when the text is the same.
            if (HgeInLts.IsYesSelected)
            {
                HgeInLtsAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_YES_PROVIDE_LTS");
                HgeInLtsAnswer = new PartialBoldModel()
                {
                    Text = HgeInLtsAnswerText
                };
            }
            else
            {
                HgeInLtsAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_NO");
                HgeInLtsAnswer = new PartialBoldModel()
                {
                    Text = HgeInLtsAnswerText
                };
            }
        }

        private void ShipPmvToDest_Selected(object sender, EventArgs e)
        {
            if (ShipPmvToDest.IsYesSelected)
            {
                ShipPmvToDestAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_TRANSPORTATION");
                ShipPmvToDestAnswer = new PartialBoldModel()
                {
                    Text = ShipPmvToDestAnswerText
                };
            }
            else
            {
                ShipPmvToDestAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_NO");
                ShipPmvToDestAnswer = new PartialBoldModel()
                {
                    Text = ShipPmvToDestAnswerText
                };
            }
        }

        /// <summary>
        /// Same pattern as the other two selection handlers: one method for both events, with the
        /// answer text chosen from IsYesSelected.
        /// </summary>
        private void RequestedAdditionalPackLoadCleanDate_Selected(object sender, EventArgs e)
        {
            if (RequestedAdditionalPackLoadCleanDate.IsYesSelected)
            {
                RequestedAdditionalPackLoadCleanDateAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_YES_ADDITIONAL_DAY");
                RequestedAdditionalPackLoadCleanDateAnswer = new PartialBoldModel()
                {
                    Text = RequestedAdditionalPackLoadCleanDateAnswerText
                };
            }
            else
            {
                RequestedAdditionalPackLoadCleanDateAnswerText = TextSource.GetText("TEXT_YOU_SELECTED_NO");
                RequestedAdditionalPackLoadCleanDateAnswer = new PartialBoldModel()
                {
                    Text = RequestedAdditionalPackLoadCleanDateAnswerText
                };
            }
        }

        protected override EligibilityModel RefreshEligibilityFromDraft() 
        {
            // The base class returns the draft's eligibility model, and this override copies its
            // fields onto the page.
            var eligibility = base.RefreshEligibilityFromDraft();

            // Each assignment can make the date model raise PropertyChanged and so run
            // ValidateEligibility. Whether errors appear then depends on the _canValidate gate.
            // The title-only rows are not restored from the draft.
            LeaveForDestination.Date.Date = eligibility.LeaveDate;
            ArriveAtDestination.Date.Date = eligibility.ArriveDate;
            LtsDates.StartDate = eligibility.LtsStartDate;
            LtsDates.EndDate = eligibility.LtsEndDate;
            Pack.Date.Date = eligibility.PackDate;
            Load.Date.Date = eligibility.LoadDate;
            Clean.Date.Date = eligibility.CleanDate;
            Unload.Date.Date = eligibility.UnloadDate;
            Unpack.Date.Date = eligibility.UnpackDate;

            // Restoring the selection through the commands, rather than setting a flag, lets the
            // selection handlers rebuild the matching answer text.
            if (eligibility.LtsStorage)
            {
                HgeInLts.YesSelectedCommand.Execute();
            }
            else
            {
                HgeInLts.NoSelectedCommand.Execute();
            }

            if (eligibility.ShipPmvToDest)
            {
                ShipPmvToDest.YesSelectedCommand.Execute();
            }
            else
            {
                ShipPmvToDest.NoSelectedCommand.Execute();
            }

            if (eligibility.RequestedAdditionalPackLoadCleanDate)
            {
                RequestedAdditionalPackLoadCleanDate.YesSelectedCommand.Execute();
            }
            else
            {
                RequestedAdditionalPackLoadCleanDate.NoSelectedCommand.Execute();
            }

            return eligibility;
        }

        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null) 
        {
            // The overall range is recomputed from the timeline before it is copied into the
            // model. For example, with leave on day 10, pack on day 7 and unpack on day 20, the
            // start becomes day 7 and the end day 20.
            TravelDates.StartDate = GetMtdStartDate();
            TravelDates.EndDate = GetMtdEndDate();

            var eligibility = new EligibilityModel()
            {
                StartDate = TravelDates.StartDate,
                EndDate = TravelDates.EndDate,
                LeaveDate = LeaveForDestination.Date.Date,
                ArriveDate = ArriveAtDestination.Date.Date,
                LtsStartDate = LtsDates.StartDate,
                LtsEndDate = LtsDates.EndDate,
                PackDate = Pack.Date.Date,
                LoadDate = Load.Date.Date,
                CleanDate = Clean.Date.Date,
                UnloadDate = Unload.Date.Date,
                UnpackDate = Unpack.Date.Date,
                LtsStorage = HgeInLts.IsYesSelected,
                ShipPmvToDest = ShipPmvToDest.IsYesSelected,
                RequestedAdditionalPackLoadCleanDate = RequestedAdditionalPackLoadCleanDate.IsYesSelected,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt
                {
                    fileName = x.Filename,
                    receiptId = x.ReceiptId
                }).ToList(),
                NextStep = nextStep
            };

            // Compared with true, so a null value skips the address just as false does. The
            // province title goes to ProvinceOther, and the ids become null when nothing is
            // selected.
            if (ShowLocationOfDependant == true)
            {
                eligibility.AddressDetails= new AddressDetails()
                {
                    Address = LocationOfDependant.PrincipalAddress,
                    City = LocationOfDependant.City,
                    PostalCode = LocationOfDependant.PostalCode,
                    ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
                    CountryId = LocationOfDependant.SelectedCountry?.Id,
                    ProvinceId = LocationOfDependant.SelectedProvince?.Id
                };
            }

            // A packing range is kept only when packing is dated before leaving. If either date
            // is empty the comparison is false and the range is cleared.
            if (Pack.Date.Date < LeaveForDestination.Date.Date)
            {
                TravelDraftState.PackingStart = Pack.Date.Date;
                TravelDraftState.PackingEnd = LeaveForDestination.Date.Date;
            }
            else
            {
                TravelDraftState.PackingStart = null;
                TravelDraftState.PackingEnd = null;
            }

            // The draft is updated only after the packing range is set, so this call sees both the
            // model and the range.
            TravelDraftState.UpdateEligibility(eligibility);
            
            // OnNext and OnBack call this again after UpdateDraftEligibility returns, so during
            // those flows it runs twice.
            await UpdateMoveProfileIfNeeded();
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // The base pass runs first. _canValidate is checked only afterwards, so the base
            // always runs even when this override stops early.
            base.ValidateEligibility(propertyName);

            if (!_canValidate)
            {
                return;
            }

            // Validate runs every rule. The name passed in only limits which fields get their
            // error text updated.
            if (!Validate())
            {
                // The leave/arrive rule is registered under both keys, so a change to arrival also
                // refreshes the leave error once a leave date exists. For example, leave on day 10
                // and arrive on day 8 marks both fields.
                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "LeaveForDestination"
                    || (propertyName == "ArriveAtDestination" && LeaveForDestination.Date.Date.HasValue))
                {
                    // When no entry has this key, FirstOrDefault returns a default pair whose
                    // Value is null, so IsValid becomes true and the message is cleared.
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "LeaveForDestination").Value;
                    LeaveForDestination.Date.DateErrorMessage = error;
                    LeaveForDestination.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "ArriveAtDestination"
                    || (propertyName == "LeaveForDestination" && ArriveAtDestination.Date.Date.HasValue))
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "ArriveAtDestination").Value;
                    ArriveAtDestination.Date.DateErrorMessage = error;
                    ArriveAtDestination.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "Pack")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "Pack").Value;
                    Pack.Date.DateErrorMessage = error;
                    Pack.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "Load")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "Load").Value;
                    Load.Date.DateErrorMessage = error;
                    Load.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "Clean")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "Clean").Value;
                    Clean.Date.DateErrorMessage = error;
                    Clean.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "Unload")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "Unload").Value;
                    Unload.Date.DateErrorMessage = error;
                    Unload.Date.IsValid = string.IsNullOrEmpty(error);
                }

                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "Unpack")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "Unpack").Value;
                    Unpack.Date.DateErrorMessage = error;
                    Unpack.Date.IsValid = string.IsNullOrEmpty(error);
                }

                // On a single-field pass the range error is shown only once both dates are set, so
                // a half-filled range is not flagged while the user is still choosing the second
                // date.
                if (string.IsNullOrEmpty(propertyName)
                    || ((propertyName == LtsStartDatePropName || propertyName == LtsEndDatePropName) && LtsDates.StartDate.HasValue && LtsDates.EndDate.HasValue))
                {
                    // Both range rules report under the start key, which is the only key read
                    // here.
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == LtsStartDatePropName).Value;
                    LtsDates.DateRangeErrorMessage = error;
                    LtsDates.IsValid = string.IsNullOrEmpty(error);

                }

                // Updates MissingFormError, not a date model, and is refreshed only on a full pass
                // or when this key is passed.
                if (string.IsNullOrEmpty(propertyName)
                    || propertyName == "IsFormAttached")
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == "IsFormAttached").Value;
                    MissingFormError = error;
                }
            }
            else
            {
                // When every rule passes, each field is cleared no matter which name triggered the
                // pass.
                LeaveForDestination.Date.DateErrorMessage = string.Empty;
                LeaveForDestination.Date.IsValid = true;

                ArriveAtDestination.Date.DateErrorMessage = string.Empty;
                ArriveAtDestination.Date.IsValid = true;

                Pack.Date.DateErrorMessage = string.Empty;
                Pack.Date.IsValid = true;

                Load.Date.DateErrorMessage = string.Empty;
                Load.Date.IsValid = true;

                Clean.Date.DateErrorMessage = string.Empty;
                Clean.Date.IsValid = true;

                LeaveForDestination.Date.DateErrorMessage = string.Empty;
                LeaveForDestination.Date.IsValid = true;

                ArriveAtDestination.Date.DateErrorMessage = string.Empty;
                ArriveAtDestination.Date.IsValid = true;

                Unload.Date.DateErrorMessage = string.Empty;
                Unload.Date.IsValid = true;

                Unpack.Date.DateErrorMessage = string.Empty;
                Unpack.Date.IsValid = true;

                LtsDates.DateRangeErrorMessage = string.Empty;
                LtsDates.IsValid = true;

                MissingFormError = string.Empty;
            }

            // Runs after every pass that gets past the _canValidate gate, so the Next button's
            // enabled state follows the latest result.
            NextCommand?.RaiseCanExecuteChanged();
        }

        public override void AddValidationRules()
        {
            // Registered under both keys, so a failure is reported for both fields. It passes when
            // either date is missing, leaving that case to the required-date rules, and it allows
            // equal dates. For example, leave on day 5 and arrive on day 5 passes, while arrive on
            // day 4 fails.
            Validator.AddRule(nameof(LeaveForDestination), nameof(ArriveAtDestination),
                () =>
                {
                    return RuleResult.Assert((ArriveAtDestination.Date.Date != null && LeaveForDestination.Date.Date != null && ArriveAtDestination.Date.Date >= LeaveForDestination.Date.Date)
                        || (ArriveAtDestination.Date.Date == null || LeaveForDestination.Date.Date == null), TextSource.GetText("LEAVE_DATE_MUST_NOT_ARRIVE_DATE"));
                });

            // The date rules below only require a value. The title-only rows have no rule.
            Validator.AddRule(nameof(LeaveForDestination), () =>
            {
                return RuleResult.Assert(LeaveForDestination.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(ArriveAtDestination), () =>
            {
                return RuleResult.Assert(ArriveAtDestination.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(Pack), () =>
            {
                return RuleResult.Assert(Pack.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(Load), () =>
            {
                return RuleResult.Assert(Load.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(Clean), () =>
            {
                return RuleResult.Assert(Clean.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(Unload), () =>
            {
                return RuleResult.Assert(Unload.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(nameof(Unpack), () =>
            {
                return RuleResult.Assert(Unpack.Date.Date.HasValue, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            });

            Validator.AddRule(LtsStartDatePropName, LtsEndDatePropName, () =>
            {
                // && binds tighter than ||, so this reads as (Yes selected, both dates set and end
                // on or after start) or (Yes not selected). The .Date parts compare calendar days
                // only, so times of day are ignored.
                return RuleResult.Assert(HgeInLts.IsYesSelected && HgeInLts.IsYesSelected && LtsDates.StartDate.HasValue && LtsDates.EndDate.HasValue && LtsDates.EndDate.Value.Date >= LtsDates.StartDate.Value.Date
                        || (!HgeInLts.IsYesSelected), TextSource.GetText("PLEASE_SELECT_DATE"));
            });

            Validator.AddRule(LtsStartDatePropName, LtsEndDatePropName, () =>
            {
                // Checks only the order. It passes when No is selected or either date is missing,
                // and its message is a literal that does not come from TextSource.
                return RuleResult.Assert(!HgeInLts.IsYesSelected || !LtsDates.StartDate.HasValue || !LtsDates.EndDate.HasValue || LtsDates.EndDate.Value.Date >= LtsDates.StartDate.Value.Date, "Start Date must not take place after End Date");
            });

            Validator.AddRule("IsFormAttached", () =>
            {
                // IsFormAttached is read each time the rules run, so attaching or removing a form
                // changes the result on the next pass.
                return RuleResult.Assert(IsFormAttached, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED"));
            });            
        }

        protected override async Task OnRefresh()
        {
            // The base refresh runs first, so the form instructions set below replace whatever it
            // set.
            await base.OnRefresh();

            // Only the international branch sets FormSubInstructions. The other branch leaves that
            // value as it was.
            if (TravelDraftState.IsInternationalMoveType)
            {
                FormInstructions = TextSource.GetText("PLEASEATTACH_HGE_REPORT_BASE_RESPONSE");
                FormSubInstructions = string.Format(TextSource.GetText("DUNAMIC_COC_AUTHORIZATION"), Environment.NewLine);
            }
            else
            {
                FormInstructions = TextSource.GetText("TEXT_PLEASE_ATTACHE_HGE_REPORT");
            }
        }

        protected override Task OnLoad()
        {
            // If _parameter or its draft state is null, the format argument is null, and
            // string.Format inserts an empty string in its place.
            Title = string.Format(TextSource.GetText("DYNAMIC_YOU_SELECTED"), _parameter?.DraftState?.LongName);
            Instruction = string.Format(TextSource.GetText("PLEASE_HAVE_YOUR_HGE_READY"), HgeReport);
            // The bold span covers the first place where the localized label occurs in the
            // formatted instruction.
            PartialBoldInstruction = new PartialBoldModel()
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>()
                {
                    new BoldSpan()
                    {
                        Start = Instruction.IndexOf(HgeReport),
                        End = Instruction.IndexOf(HgeReport) + HgeReport.Length
                    }
                }
            };

            // These values are set before base.OnLoad runs.
            FormHeader = null;
            FormInstructions = TextSource.GetText("TEXT_PLEASE_ATTACHE_HGE_REPORT");
            SetIsInternational();

            return base.OnLoad();
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            // Only stores the parameter. OnLoad and the navigation calls read it later.
            _parameter = parameter;
        }

        protected override async Task OnNext()
        {
            try
            {
                // The finally block clears IsBusy on every exit, including the early return after
                // failed validation and any exception.
                IsBusy = true;

                // The empty name forces a full pass, so every field shows its error at once.
                ValidateEligibility(string.Empty);

                if (!IsValid)
                {
                    return;
                }

                SetIsInternational();

                // Order matters: the draft is updated with the next step, the travel dates are
                // synced and the move profile is updated before saving. Navigation happens only
                // after the save completes.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);
                UpdateClaimFlowTravelDates();
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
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

                // Unlike OnNext, nothing is validated, so incomplete or conflicting entries are
                // still written to the draft and saved before going back, and no next step is
                // recorded.
                await UpdateDraftEligibility();
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Runs every rule but only touches the range display. While rules fail, the error is shown
        /// only once both range dates are set, and it is cleared when all rules pass.
        /// </summary>
        private void Lts_DateChanged(object sender, EventArgs e)
        {
            if (!Validate())
            {
                if (LtsDates.StartDate.HasValue && LtsDates.EndDate.HasValue)
                {
                    var error = ValidationErrors.FirstOrDefault(x => x.Key == LtsStartDatePropName).Value;
                    LtsDates.DateRangeErrorMessage = error;
                    LtsDates.IsValid = string.IsNullOrEmpty(error);
                }
            }
            else
            {
                LtsDates.DateRangeErrorMessage = string.Empty;
                LtsDates.IsValid = true;
            }
        }

        private DateTimeOffset? GetMtdStartDate()
        {
            // The leave date seeds the search. Because the leave item is itself in the timeline,
            // seeding does not change the result whenever it has a date.
            DateTimeOffset? startDate = LeaveForDestination.Date.Date ?? default;

            // Undated items are skipped, and any earlier date lowers the start. Title-only rows
            // count too if they hold a date.
            foreach (var item in MoveTimeline.MoveTimelineItems)
            {
                if (item.Date.Date != null)
                {
                    if(item.Date.Date < startDate)
                    {
                        startDate = item.Date.Date;
                    }
                }
            }

            if (!startDate.HasValue)
            {
                return default;
            }

            return startDate;
        }

        private DateTimeOffset? GetMtdEndDate()
        {
            // Mirrors GetMtdStartDate, but raises the value for any later date to find the latest
            // timeline date.
            DateTimeOffset? endDate = LeaveForDestination.Date.Date ?? default;

            foreach (var item in MoveTimeline.MoveTimelineItems)
            {
                if (item.Date.Date != null)
                {
                    if(item.Date.Date > endDate)
                    {
                        endDate = item.Date.Date;
                    }
                }
            }

            if (!endDate.HasValue)
            {
                return default;
            }

            return endDate;
        }

        private void OnHgeReportClick()
        {
            // Shows a fixed localized message through the base class's OnShowMessage.
            // HgeReportClickCommand, created in the constructor, invokes it.
            OnShowMessage(TextSource.GetText("CLAIMS_HGEREPORTINFO"));
        }
    }
}
