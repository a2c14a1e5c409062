/*
 * Collects four yes/no answers for the "other considerations" step of a claim, plus two start/end
 * date ranges, one for temporary duty and one for leave, that are kept and checked only when their
 * question is answered Yes. OnLoad builds the localized texts and resets every answer to No, and
 * OnRefresh restores answers and dates from the draft state. UpdateDraft, OnNext and OnBack each
 * copy the current answers into an OtherConsDataModel and pass it to the draft state, and OnNext
 * and OnBack also save the draft and navigate. The rules registered in AddValidationRules are run
 * through ValidateOtherCons, which shows the first error for each range on that range's model.
 * Date-change handlers subscribed in the constructor and removed in ViewDisappearing run it again
 * once both ends of a range are set.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations
{
    /// <summary>
    /// Snapshot of this step's answers handed to the draft state; the four dates stay null when the
    /// matching question was answered No.
    /// </summary>
    public class OtherConsDataModel
    {
        public bool IsExtentedHht { get; set; }
        public bool IsTempDuty { get; set; }
        public bool TookLeave { get; set; }
        public bool HhtAfterCos { get; set; }

        public DateTimeOffset? TempDutyDateStartDate { get; set; }
        public DateTimeOffset? TempDutyDateEndDate { get; set; }
        public DateTimeOffset? LeaveDateStartDate { get; set; }
        public DateTimeOffset? LeaveDateEndDate { get; set; }
    }

    public class OtherConsViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Keys such as "TempDutyDate.StartDate" are built with nameof. AddValidationRules
        /// registers rules under them, and ValidateOtherCons matches its propertyName argument
        /// against them.
        /// </summary>
        public static string TempDutyStartDatePropName = $"{nameof(TempDutyDate)}.{nameof(TempDutyDate.StartDate)}";
        public static string TempDutyEndDatePropName = $"{nameof(TempDutyDate)}.{nameof(TempDutyDate.EndDate)}";
        public Models.StartEndDateModel TempDutyDate { get; set; }

        /// <summary>
        /// These keys are literal strings rather than nameof expressions, so renaming LeaveDate
        /// does not change them; rules and error lookups only have to agree with each other.
        /// </summary>
        public static string LeaveHhtStartDatePropName = "LeaveHhtDate.StartDate";
        public static string LeaveHhtEndDatePropName = "LeaveHhtDate.EndDate";
        public Models.StartEndDateModel LeaveDate { get; set; }

        /// <summary>
        /// Each YesNoModel holds one answer, and its IsYesSelected value drives both the saved data
        /// and the validation rules.
        /// </summary>
        public YesNoModel ExtentedHht { get; set; } = new YesNoModel();
        public YesNoModel TempDuty { get; set; } = new YesNoModel();
        public YesNoModel TookLeave { get; set; } = new YesNoModel();
        public YesNoModel HhtAfterCos { get; set; } = new YesNoModel();
        private string _cosDateDisclaimer;
        private string _leaveQuestion;
        private string _selectDatesForLeaveMessage;
        private string _selectDatesForTempDutyMessage;

        /// <summary>
        /// The dialog service goes to each date-range model. Validation triggers are wired last,
        /// after both range models exist, because they subscribe to those models' events.
        /// </summary>
        public OtherConsViewModel(IDialogService dialogService)
        {
            // Starts every question at No, so IsYesSelected is false until the user or the stored
            // draft sets it.
            ExtentedHht.NoSelectedCommand.Execute();
            TempDuty.NoSelectedCommand.Execute();
            TookLeave.NoSelectedCommand.Execute();
            HhtAfterCos.NoSelectedCommand.Execute();
            TempDutyDate = new Models.StartEndDateModel(dialogService)
            {
                IgnoreTravelDates = false,
            };
            TempDutyDate.StartTitle = TextSource.GetText("TEXT_START_DATE");
            TempDutyDate.EndTitle = TextSource.GetText("END_DATE_LABEL");
            LeaveDate = new Models.StartEndDateModel(dialogService)
            {
                IgnoreTravelDates = false
            };
            LeaveDate.StartTitle = TextSource.GetText("TEXT_START_DATE");
            LeaveDate.EndTitle = TextSource.GetText("END_DATE_LABEL");
            // Pairs with TeardownValidationTriggers in ViewDisappearing; without the teardown the
            // range models keep references to this view model's handlers.
            SetupValidationTriggers();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            TeardownValidationTriggers();
        }

        public string CosDateDisclaimer
        {
            get => _cosDateDisclaimer;
            set => SetProperty(ref _cosDateDisclaimer, value);
        }

        public string LeaveQuestion
        {
            get => _leaveQuestion;
            set => SetProperty(ref _leaveQuestion, value);
        }

        public string SelectDatesForLeaveMessage
        {
            get => _selectDatesForLeaveMessage;
            set => SetProperty(ref _selectDatesForLeaveMessage, value);
        }

        public string SelectDatesForTempDutyMessage
        {
            get => _selectDatesForTempDutyMessage;
            set => SetProperty(ref _selectDatesForTempDutyMessage, value);
        }

        /// <summary>
        /// When _parameter or DraftState is null, the ?. chain yields a null short name, and
        /// string.Format inserts it as an empty string.
        /// </summary>
        protected override Task OnLoad()
        {
            Title = string.Format(TextSource.GetText("DYNAMIC_LETS_CONFIRM"), _parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource));
            CosDateDisclaimer = TextSource.GetText("THIS_CLAIM_OVER_EXPENSE");
            LeaveQuestion = string.Format(TextSource.GetText("DID_YOU_TAKE_LEAVE"), _parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource));
            SelectDatesForLeaveMessage = string.Format(TextSource.GetText("PLEASE_SELECT_DATE_LEAVE"), _parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource));
            SelectDatesForTempDutyMessage = TextSource.GetText("SELECT_DATE_TEMPORARY_DUTY");
            // Answers are reset to No here again; OnRefresh is the method that applies the stored
            // values.
            ExtentedHht.NoSelectedCommand.Execute();
            TempDuty.NoSelectedCommand.Execute();
            TookLeave.NoSelectedCommand.Execute();
            HhtAfterCos.NoSelectedCommand.Execute();
            return base.OnLoad();
        }

        /// <summary>
        /// Reads the stored data and pushes each flag through the Yes or No command. A date is
        /// assigned only when it isn't DateTimeOffset.MinValue. A stored null differs from
        /// MinValue, so it is assigned and clears that picker.
        /// </summary>
        protected override Task OnRefresh()
        {
            var otherConsData = TravelDraftState.GetOtherConsData();
            if (otherConsData.IsExtentedHht)
            {
                ExtentedHht.YesSelectedCommand.Execute();
            }
            else
            {
                ExtentedHht.NoSelectedCommand.Execute();
            }
            if (otherConsData.IsTempDuty)
            {
                TempDuty.YesSelectedCommand.Execute();
            }
            else
            {
                TempDuty.NoSelectedCommand.Execute();
            }
            if (otherConsData.TookLeave)
            {
                TookLeave.YesSelectedCommand.Execute();
            }
            else
            {
                TookLeave.NoSelectedCommand.Execute();
            }
            if (otherConsData.HhtAfterCos)
            {
                HhtAfterCos.YesSelectedCommand.Execute();
            }
            else
            {
                HhtAfterCos.NoSelectedCommand.Execute();
            }
            if (otherConsData.TempDutyDateStartDate != DateTimeOffset.MinValue)
            {
                TempDutyDate.StartDate = otherConsData.TempDutyDateStartDate;
            }
            if (otherConsData.TempDutyDateEndDate != DateTimeOffset.MinValue)
            {
                TempDutyDate.EndDate = otherConsData.TempDutyDateEndDate;
            }
            if (otherConsData.LeaveDateStartDate != DateTimeOffset.MinValue)
            {
                LeaveDate.StartDate = otherConsData.LeaveDateStartDate;
            }
            if (otherConsData.LeaveDateEndDate != DateTimeOffset.MinValue)
            {
                LeaveDate.EndDate = otherConsData.LeaveDateEndDate;
            }

            return base.OnRefresh();
        }

        /// <summary>
        /// Records the current answers in the draft with a null step; it neither saves nor
        /// navigates.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            // Dates are dropped for a No answer. For example, with TempDuty on No, both temp-duty
            // dates are null even if the picker still shows dates.
            var otherConsData = new OtherConsDataModel
            {
                IsExtentedHht = ExtentedHht.IsYesSelected,
                IsTempDuty = TempDuty.IsYesSelected,
                TookLeave = TookLeave.IsYesSelected,
                HhtAfterCos = HhtAfterCos.IsYesSelected,
                TempDutyDateStartDate = TempDuty.IsYesSelected ? TempDutyDate.StartDate : null,
                TempDutyDateEndDate = TempDuty.IsYesSelected ? TempDutyDate.EndDate : null,
                LeaveDateStartDate = TookLeave.IsYesSelected ? LeaveDate.StartDate : null,
                LeaveDateEndDate = TookLeave.IsYesSelected ? LeaveDate.EndDate : null
            };

            TravelDraftState?.UpdateOtherConsiderations(otherConsData, null);
        }

        /// <summary>
        /// Validates with an empty property name, so both ranges get their messages refreshed, and
        /// stops if the result is invalid. Otherwise it stores the answers with NextStep, saves and
        /// moves forward; the finally block resets IsBusy even if saving or navigation throws.
        /// </summary>
        protected override async Task OnNext()
        {
            ValidateOtherCons(string.Empty);
            if (!IsValid)
            {
                return;
            }

            var otherConsData = new OtherConsDataModel
            {
                IsExtentedHht = ExtentedHht.IsYesSelected,
                IsTempDuty = TempDuty.IsYesSelected,
                TookLeave = TookLeave.IsYesSelected,
                HhtAfterCos = HhtAfterCos.IsYesSelected,
                TempDutyDateStartDate = TempDuty.IsYesSelected ? TempDutyDate.StartDate : null,
                TempDutyDateEndDate = TempDuty.IsYesSelected ? TempDutyDate.EndDate : null,
                LeaveDateStartDate = TookLeave.IsYesSelected ? LeaveDate.StartDate : null,
                LeaveDateEndDate = TookLeave.IsYesSelected ? LeaveDate.EndDate : null
            };
            try
            {
                IsBusy = true;
                // The draft is updated before SaveDraft, so the saved draft includes this step's
                // answers and its next step.
                TravelDraftState?.UpdateOtherConsiderations(otherConsData, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }



        }

        /// <summary>
        /// Builds the same snapshot as OnNext but skips validation, so the user can go back with
        /// incomplete dates. It records PreviousStep before saving and navigating back.
        /// </summary>
        protected override async Task OnBack()
        {
            var otherConsData = new OtherConsDataModel
            {
                IsExtentedHht = ExtentedHht.IsYesSelected,
                IsTempDuty = TempDuty.IsYesSelected,
                TookLeave = TookLeave.IsYesSelected,
                HhtAfterCos = HhtAfterCos.IsYesSelected,
                TempDutyDateStartDate = TempDuty.IsYesSelected ? TempDutyDate.StartDate : null,
                TempDutyDateEndDate = TempDuty.IsYesSelected ? TempDutyDate.EndDate : null,
                LeaveDateStartDate = TookLeave.IsYesSelected ? LeaveDate.StartDate : null,
                LeaveDateEndDate = TookLeave.IsYesSelected ? LeaveDate.EndDate : null
            };

            try
            {
                TravelDraftState?.UpdateOtherConsiderations(otherConsData, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns valid at once, without running any rule, when neither temporary duty nor leave
        /// is Yes. Otherwise it runs Validate(). On failure it updates only the range named by
        /// propertyName, or both ranges when the name is empty, and clears both ranges' errors when
        /// validation passes.
        /// </summary>
        public void ValidateOtherCons(string propertyName)
        {
            if (!TempDuty.IsYesSelected && !TookLeave.IsYesSelected)
            {
                IsValid = true;
                return;
            }

            if (!Validate())
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(TempDutyStartDatePropName) || propertyName.Equals(TempDutyEndDatePropName))
                {
                    // Rules are registered under both the start and the end key, but only the
                    // first error recorded under the start key is shown for the range.
                    var errorMessageTempDutyDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(TempDutyStartDatePropName)).Value;
                    TempDutyDate.DateRangeErrorMessage = errorMessageTempDutyDate;
                    TempDutyDate.IsValid = string.IsNullOrEmpty(errorMessageTempDutyDate);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(LeaveHhtStartDatePropName) || propertyName.Equals(LeaveHhtEndDatePropName))
                {
                    var errorMessageLeaveHhtDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(LeaveHhtStartDatePropName)).Value;
                    LeaveDate.DateRangeErrorMessage = errorMessageLeaveHhtDate;
                    LeaveDate.IsValid = string.IsNullOrEmpty(errorMessageLeaveHhtDate);
                }
            }
            else
            {
                TempDutyDate.DateRangeErrorMessage = string.Empty;
                TempDutyDate.IsValid = true;
                LeaveDate.DateRangeErrorMessage = string.Empty;
                LeaveDate.IsValid = true;
            }

            return;
        }

        /// <summary>
        /// Each range gets two rules. Both dates are required when its answer is Yes, and the end
        /// date must not be before the start date, comparing calendar dates only. For example, a
        /// start on the 10th at 18:00 and an end on the 10th at 09:00 pass. The order rule also
        /// passes when a date is missing, which leaves that case to the required-dates rule.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();

            Validator.AddRule(TempDutyStartDatePropName,
                TempDutyEndDatePropName,
                () => RuleResult.Assert(TempDuty.IsYesSelected ? TempDutyDate.StartDate.HasValue && TempDutyDate.EndDate.HasValue : true, TextSource.GetText("PLEASE_ENTER_DATES")));

            Validator.AddRule(TempDutyStartDatePropName,
                TempDutyEndDatePropName,
                () => RuleResult.Assert((TempDuty.IsYesSelected && TempDutyDate.StartDate.HasValue && TempDutyDate.EndDate.HasValue) ? TempDutyDate.EndDate.Value.Date.Date >= TempDutyDate.StartDate.Value.Date.Date : true, TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")));

            Validator.AddRule(LeaveHhtStartDatePropName,
                LeaveHhtEndDatePropName,
                () => RuleResult.Assert((TookLeave.IsYesSelected ? TookLeave.IsYesSelected && LeaveDate.StartDate.HasValue && LeaveDate.EndDate.HasValue : true), TextSource.GetText("PLEASE_ENTER_DATES")));

            Validator.AddRule(LeaveHhtStartDatePropName,
                LeaveHhtEndDatePropName,
                () => RuleResult.Assert((TookLeave.IsYesSelected && LeaveDate.StartDate.HasValue && LeaveDate.EndDate.HasValue) ? LeaveDate.EndDate.Value.Date.Date >= LeaveDate.StartDate.Value.Date.Date : true, TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")));
        }

        /// <summary>
        /// Called once from the constructor; a second call would add the handlers twice.
        /// </summary>
        private void SetupValidationTriggers()
        {
            TempDutyDate.DateChanged += TempDuty_DateChanged;
            LeaveDate.DateChanged += LeaveDate_DateChanged;
        }

        private void TeardownValidationTriggers()
        {
            TempDutyDate.DateChanged -= TempDuty_DateChanged;
            LeaveDate.DateChanged -= LeaveDate_DateChanged;
        }

        /// <summary>
        /// Runs validation only when both leave dates are set, so a half-filled range is not
        /// re-checked. Passing the leave start key limits the update to the leave range's message.
        /// </summary>
        private void LeaveDate_DateChanged(object sender, System.EventArgs e)
        {
            if (LeaveDate.StartDate.HasValue && LeaveDate.EndDate.HasValue)
            {
                ValidateOtherCons(LeaveHhtStartDatePropName);
            }
        }

        /// <summary>
        /// The temporary-duty counterpart: it waits for both dates, then refreshes only the
        /// temporary-duty range's error.
        /// </summary>
        private void TempDuty_DateChanged(object sender, System.EventArgs e)
        {
            if (TempDutyDate.StartDate.HasValue && TempDutyDate.EndDate.HasValue)
            {
                ValidateOtherCons(TempDutyStartDatePropName);
            }
        }
    }
}
