/*
 * Sets up the spousal-employment version of a travel claim draft: its fixed identifiers, the list
 * of claim pages paired with their steps, and a constructor that seeds the draft and flow state.
 * Eligibility and overview data move both ways between page models and UserFlowState.details. The
 * Update methods write page input into that state, and the Get methods rebuild models from it. The
 * spouse's name, location and date of birth sit in the details fields, and eligibility receipts
 * sit in seeForms. The formatted properties and the attachment count read the same state, so they
 * show whatever the last Update call stored.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using ClaimTypeEnum = Galvifen.Freedom7.Web.Finance1Models.ClaimType;
using ClaimCategoryEnum = Galvifen.Freedom7.Web.Finance1Models.ClaimCategory;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SEE
{
    public class SEEDraftState : TravelDraftState
    {
        public override string ShortName => "SEE";
        public override string LongName => TextSource.GetText("TITLE_SPOUSAL_EMPLOYMNT");
        /// <summary>
        /// The constructor writes this same value to ClaimDraft.UserFlowId and
        /// ClaimDraft.ClaimCategory.
        /// </summary>
        public override int ExpenseCategoryId => 24;
        public override ClaimStep StartingPageForProgressBar => ClaimStep.SEEEligibility;
        /// <summary>
        /// Backing field for OrderedStepsLookup, filled on first read.
        /// </summary>
        private List<KeyValuePair<System.Type, ClaimStep>> _steps;
        public override List<KeyValuePair<System.Type, ClaimStep>> OrderedStepsLookup
        {
            // The list is built once and the same instance is returned on every later read, so any
            // change made to it stays for the life of this state. Entries pair each page view
            // model type with its ClaimStep, from ClaimType through SEESubmitClaimDeclaration.
            get => _steps ??
                   (_steps = new List<KeyValuePair<System.Type, ClaimStep>>
                {
                    new KeyValuePair<System.Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.ClaimType),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.ClaimCategory),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(SEEEligibilityViewModel), ClaimStep.SEEEligibility),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(SEEOverviewViewModel), ClaimStep.SEEOverview),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(CopyTransmittalViewModel), ClaimStep.SEECopyTransmittal),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(CVPrepViewModel), ClaimStep.SEECVPrep),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(RegistrationNPAViewModel), ClaimStep.SEERegisterationNPA),
                    new KeyValuePair<System.Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.SEEOther),
                    new KeyValuePair<System.Type, ClaimStep>(
                        typeof(SEESubmitClaimViewModel),
                        ClaimStep.SEESubmitClaimDeclaration)
                });
        }

        /// <summary>
        /// The leave and modified-travel-date members return fixed values, so this claim kind never
        /// reports leave or changed travel dates.
        /// </summary>
        public override string TookLeave => string.Empty;

        public override bool DidTakeLeave => false;

        public override bool ShowModifiedTravelDates => false;

        public string FullNameFormatted
        {
            get
            {
                // The name is joined when either part is non-null. string.Join treats a null
                // element as empty, so firstName "Alex" with a null lastName gives "Alex " with a
                // trailing space.
                if (UserFlowState?.details?.firstName != null ||
                    UserFlowState?.details?.lastName != null)
                {
                    return string.Join(" ", UserFlowState?.details?.firstName, UserFlowState?.details?.lastName);
                }

                return string.Empty;
            }
        }

        public string LocationFormatted
        {
            get
            {
                if (UserFlowState?.details?.location != null)
                {
                    return UserFlowState?.details?.location;
                }

                return string.Empty;
            }
        }

        public string DateOfBirthFormatted
        {
            get
            {
                // A missing dob gives an empty string; otherwise the ToLocalizedDateFormat
                // extension formats it, and the ?? "" turns a null result into an empty string.
                if (UserFlowState?.details?.dob == null)
                {
                    return string.Empty;
                }

                return UserFlowState?.details?.dob?.ToLocalizedDateFormat() ?? "";
            }
        }

        public SEEDraftState(int moveId)
            : base(moveId)
        {
            // The base constructor must leave ClaimDraft and UserFlowState non-null, because these
            // writes dereference them. A new draft starts at SEEEligibility, which matches
            // StartingPageForProgressBar.
            ClaimDraft.UserFlowId = 24;
            ClaimDraft.ClaimCategory = 24;
            UserFlowState.step = ClaimStep.SEEEligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.SEE;
            UserFlowState.name = "Spousal Employment Expense";
        }

        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);
            // A date of birth replaces the stored one only when it has a value whose date is not
            // default(DateTime). An empty or default date keeps the earlier dob.
            // UserFlowState.details must be non-null after the base call.
            if (model.SpouseDateOfBirth.HasValue && model.SpouseDateOfBirth.Value.Date != default(System.DateTime).Date)
            {
                UserFlowState.details.dob = model.SpouseDateOfBirth;
            }

            // Names and location are copied without checks, so null values from the model clear
            // what was stored.
            UserFlowState.details.firstName = model.SpouseFirstName;
            UserFlowState.details.lastName = model.SpouseLastName;
            UserFlowState.details.location = model.SpouseLocation;

            // seeForms is replaced as a whole: it is created if missing, cleared, then refilled
            // from model.Receipts. Null Receipts therefore leaves it empty.
            if (UserFlowState.details.seeForms == null)
            {
                UserFlowState.details.seeForms = new List<ClaimReceipt>();
            }

            UserFlowState.details.seeForms.Clear();
            if (model.Receipts != null)
            {
                foreach (var claimReceipt in model.Receipts)
                {
                    UserFlowState.details.seeForms.Add(claimReceipt);
                }
            }
        }

        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();
            model.SpouseDateOfBirth = UserFlowState.details.dob;
            model.SpouseFirstName = UserFlowState.details.firstName;
            model.SpouseLastName = UserFlowState.details.lastName;
            model.SpouseLocation = UserFlowState.details.location;
            // A fresh list is used, so adding to or removing from model.Receipts does not change
            // seeForms.
            model.Receipts = new List<ClaimReceipt>();
            if (UserFlowState.details.seeForms != null)
            {
                foreach (var seeFormAsAttachmentType in UserFlowState.details.seeForms)
                {
                    model.Receipts.Add(seeFormAsAttachmentType);
                }
            }

            return model;
        }

        public override int GetAttachmentsCount()
        {
            // Attachments are the seeForms count plus the receipts of every expense, and a null at
            // any level counts as zero. For example, 2 seeForms plus expenses holding 3 receipts
            // and null receipts gives 2 + 3 + 0 = 5.
            var initialCount = UserFlowState?.details?.seeForms?.Count() ?? 0;
            // Sum gives an int? here because of ?. on expenses; a null expenses list yields null,
            // which becomes 0 on the return line.
            var newReceiptCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0);

            return initialCount + (newReceiptCount ?? 0);
        }

        public override void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null)
        {
            // The stored step moves on only when a next step is passed in.
            if (nextStep != null)
            {
                UserFlowState.step = nextStep.Value;
            }

            // The overview selections are written into the existing expense-kind object, created
            // here, with the details holding it, only when missing.
            if (UserFlowState.details == null)
            {
                UserFlowState.details = new ClaimDetails();
            }

            if (UserFlowState.details.spouseEmployment == null)
            {
                UserFlowState.details.spouseEmployment = new SpouseEmploymentExpenseType();
            }

            // All three selections are overwritten on each call.
            UserFlowState.details.spouseEmployment.copy = overviewDataModel.IsCopyTransmittalSelected;
            UserFlowState.details.spouseEmployment.cv = overviewDataModel.IsCVPreparationSelected;
            UserFlowState.details.spouseEmployment.reg = overviewDataModel.IsRegistrationNPASelected;
        }

        public override OverviewDataModel GetOverviewData()
        {
            var overviewDataModel = new OverviewDataModel();

            // Unlike UpdateOverview, this creates no state. A missing details or spouseEmployment
            // object returns the new model without setting its selections.
            if (UserFlowState.details == null)
            {
                return overviewDataModel;
            }

            if (UserFlowState.details.spouseEmployment != null)
            {
                overviewDataModel.IsCopyTransmittalSelected = UserFlowState.details.spouseEmployment.copy;
                overviewDataModel.IsCVPreparationSelected = UserFlowState.details.spouseEmployment.cv;
                overviewDataModel.IsRegistrationNPASelected = UserFlowState.details.spouseEmployment.reg;
            }

            return overviewDataModel;
        }
    }
}
