/*
 * Holds the draft for a Real Estate Incentive claim and builds on the travel draft. The
 * constructor tags the claim as miscellaneous in the IS category and starts the progress bar at
 * the REI screen. Read-only "Formatted" properties turn property details such as addresses, yes/no
 * flags, money, percentages and dates into display text. Data moves through an EligibilityModel:
 * GetEligibilityModel copies the draft into the model, and UpdateEligibility writes the edited
 * model back and renames the claim. Travel-leave display is switched off.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Galvifen.Freedom7.Mobile.ViewModels.Constants;
    using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei;
    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
    using Galvifen.Freedom7.Web.Finance1Models;

    public class REIDraftState : TravelDraftState
    {
        List<KeyValuePair<Type, ClaimStep>> _steps;

        public REIDraftState(int moveId) : base(moveId)
        {
            this.ClaimDraft.UserFlowId = 26;
            this.ClaimDraft.ClaimCategory = 26;
            this.ClaimDraft.ClaimName = "Real Estate Incentive";

            this.UserFlowState.step = ClaimStep.RPP_REI_5;
            this.UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
            this.UserFlowState.category = Web.Finance1Models.ClaimCategory.IS;
            this.UserFlowState.name = "Real Estate Incentive";
            this.UserFlowState.details.depHgeAddress = new AddressDetails();
        }

        public override ClaimStep StartingPageForProgressBar => ClaimStep.RPP_REI_5;

        public override string ShortName => "REI";

        public override string LongName => this.TextSource.GetText("SUBTITLE_REAL_ESTATE_INCENTIVE");

        public override int ExpenseCategoryId => 0;

        /// <summary>
        /// Gives an empty string when details or originAddress is null. Otherwise it has three
        /// lines: "Address", then "City, ProvinceId", then "CountryId, PostalCode".
        /// </summary>
        public string OriginAddressFormatted => this.UserFlowState.details?.originAddress is null ? string.Empty : $"{this.UserFlowState.details.originAddress.Address}{Environment.NewLine}{this.UserFlowState.details.originAddress.City}, {this.UserFlowState.details.originAddress.ProvinceId}{Environment.NewLine}{this.UserFlowState.details.originAddress.CountryId}, {this.UserFlowState.details.originAddress.PostalCode}";

        /// <summary>
        /// Same layout and null handling as OriginAddressFormatted, but for the departure address
        /// that the constructor sets to a new AddressDetails.
        /// </summary>
        public string DependantAddressFormatted => this.UserFlowState.details?.depHgeAddress is null ? string.Empty : $"{this.UserFlowState.details.depHgeAddress.Address}{Environment.NewLine}{this.UserFlowState.details.depHgeAddress.City}, {this.UserFlowState.details.depHgeAddress.ProvinceId}{Environment.NewLine}{this.UserFlowState.details.depHgeAddress.CountryId}, {this.UserFlowState.details.depHgeAddress.PostalCode}";

        /// <summary>
        /// Unlike the address properties, this and the properties below read details directly, so
        /// details must not be null when they are read.
        /// </summary>
        public string ImmediateOccuppiedFormatted => this.ToYesNo(this.UserFlowState.details.immediateOccuppied);

        public string IsCoOwnedFormatted => this.ToYesNo(this.UserFlowState.details.isCoOwned);

        public bool IsDepHge => this.UserFlowState.details.isDepHge ?? false;

        public bool IsCoOwned => this.UserFlowState.details.isCoOwned;

        public string IncomeProducingFormatted => this.ToYesNo(this.UserFlowState.details.incomeProducing);

        public bool IncomeProducing => this.UserFlowState.details.incomeProducing;

        /// <summary>
        /// "C2" gives currency with two decimals in the current culture.
        /// </summary>
        public string AppraisalValueFormatted => this.UserFlowState.details.appraisalValue.ToString("C2");

        public string PercentOfResidenceFormatted => this.UserFlowState.details.percentOwned.ToString() + "%";

        public string OccupiedAsPrincipalResidenceFormatted => this.UserFlowState.details.occupiedAsPrincipalResidencePercent.ToString() + "%";

        public override int GetAttachmentsCount()
        {
            // Counts the IS form files plus all receipts on every expense. A null list or a null
            // receipts list counts as zero, because Sum skips null values. For example, 2 forms
            // plus expenses with 3 receipts and null receipts gives 2 + 3 = 5.
            return (this.UserFlowState?.details?.isForms?.Count() ?? 0) + (this.UserFlowState?.expenses?.Sum(x => x?.receipts?.Count()) ?? 0);
        }

        /// <summary>
        /// Empty when details or the date is null; otherwise the date is shown in the localized
        /// format.
        /// </summary>
        public string AppraisalDateFormatted => this.UserFlowState?.details is null ? string.Empty : this.UserFlowState.details.appraisalDate?.ToLocalizedDateFormat() ?? "";

        public string WaiverSignDateFormatted => this.UserFlowState?.details is null ? string.Empty : this.UserFlowState.details.waiverSignDate?.ToLocalizedDateFormat() ?? "";

        /// <summary>
        /// Lazily built and cached: type, category, REI details, other expenses, then the REI
        /// review screen. The order sets the order of the screens.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                return this._steps ?? (this._steps = new List<KeyValuePair<Type, ClaimStep>>
                {
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.TYPE_0_0),
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.CAT_TRA_3),

                    new KeyValuePair<Type, ClaimStep>(typeof(RealEstateIncentiveViewModel), ClaimStep.RPP_REI_5),

                    new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.OTHER_EXPENSES),
                    new KeyValuePair<Type, ClaimStep>(typeof(ReiSubmitClaimViewModel), ClaimStep.REVIEW_0_0),
                });
            }
        }

        /// <summary>
        /// Leave-taking does not apply to this claim, so the travel leave text, the leave flag and
        /// the modified travel dates are turned off.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;

        public override EligibilityModel GetEligibilityModel()
        {
            // Starts from the travel model built by the base class, then adds the REI-specific
            // fields on top of it.
            var model = base.GetEligibilityModel();
            model.ImmediateOccuppied = this.UserFlowState.details.immediateOccuppied;
            model.AppraisalDate = this.UserFlowState.details.appraisalDate;
            model.WaiverSignDate = this.UserFlowState.details.waiverSignDate;
            model.AppraisalValue = this.UserFlowState.details.appraisalValue;
            model.IsCoOwned = this.UserFlowState.details.isCoOwned;
            model.IncomeProducing = this.UserFlowState.details.incomeProducing;
            model.PercentOfResidenceOwned = this.UserFlowState.details.percentOwned;
            model.OccupiedAsPrincipalResidencePercent = this.UserFlowState.details.occupiedAsPrincipalResidencePercent;
            model.DepHgeAddress = this.UserFlowState.details.depHgeAddress;
            model.OriginAddressDetails = this.UserFlowState.details.originAddress;
            model.IsDepHge = this.UserFlowState.details.isDepHge;
            // A fresh list is made, so adding or removing receipts in the model does not change
            // the draft's isForms list until UpdateEligibility copies it back.
            model.Receipts = new List<ClaimReceipt>();
            if (this.UserFlowState.details.isForms != null)
                foreach (var receipt in this.UserFlowState.details.isForms)
                    model.Receipts.Add(receipt);
            return model;
        }

        public override void UpdateEligibility(EligibilityModel model)
        {
            // The base update runs first, so the REI fields and the name set below are written
            // after whatever the base stores.
            base.UpdateEligibility(model);
            // Dates go into the name only when both are set, for example "<LongName> <appraisal
            // date> - <waiver date>" using DateFormats.ClaimNameFormat. If either date is missing,
            // the name is just LongName. Either way this replaces the name set in the constructor.
            if (model.AppraisalDate.HasValue && model.WaiverSignDate.HasValue)
            {
                // ClaimDraft.ClaimName and UserFlowState.name are kept the same.
                this.ClaimDraft.ClaimName = $"{this.LongName} {model.AppraisalDate.Value.ToString(DateFormats.ClaimNameFormat)} - {model.WaiverSignDate.Value.ToString(DateFormats.ClaimNameFormat)}";
                this.UserFlowState.name = $"{LongName} {model.AppraisalDate.Value.ToString(DateFormats.ClaimNameFormat)} - {model.WaiverSignDate.Value.ToString(DateFormats.ClaimNameFormat)}";
            }
            else
            {
                this.ClaimDraft.ClaimName = this.LongName;
                this.UserFlowState.name = this.LongName;
            }
            this.UserFlowState.details.immediateOccuppied = model.ImmediateOccuppied;
            this.UserFlowState.details.appraisalDate = model.AppraisalDate;
            this.UserFlowState.details.waiverSignDate = model.WaiverSignDate;
            this.UserFlowState.details.appraisalValue = model.AppraisalValue;
            this.UserFlowState.details.isCoOwned = model.IsCoOwned;
            this.UserFlowState.details.incomeProducing = model.IncomeProducing;
            this.UserFlowState.details.percentOwned = model.PercentOfResidenceOwned;
            this.UserFlowState.details.occupiedAsPrincipalResidencePercent = model.OccupiedAsPrincipalResidencePercent;
            this.UserFlowState.details.originAddress = model.OriginAddressDetails;
            this.UserFlowState.details.depHgeAddress = model.DepHgeAddress;
            this.UserFlowState.details.isDepHge = model.IsDepHge;
            // isForms is always replaced with a new list, so after an update it is never null; it
            // stays empty when model.Receipts is null.
            this.UserFlowState.details.isForms = new List<ClaimReceipt>();
            if (model.Receipts != null)
                foreach (var receipt in model.Receipts)
                    this.UserFlowState.details.isForms.Add(receipt);
        }
    }
}
