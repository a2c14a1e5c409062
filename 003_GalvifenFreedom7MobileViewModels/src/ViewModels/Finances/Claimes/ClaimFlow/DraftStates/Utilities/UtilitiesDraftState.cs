/*
 * Holds the draft state for a utilities claim, built on top of the travel draft state. The
 * constructor tags the draft and the flow state with the utilities flow, category and first step.
 * The overrides then move data between UserFlowState and the models the pages use: addresses for
 * eligibility, expense-type flags for the overview, and receipts for the attachment count.
 * OrderedStepsLookup fixes which page type belongs to which step and in what order the pages come.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Utilities
{
	public class UtilitiesDraftState : TravelDraftState
	{
		/// <summary>
		/// Filled on the first read of OrderedStepsLookup and reused afterwards.
		/// </summary>
		private List<KeyValuePair<Type, ClaimStep>> _steps;

		public override string ShortName => "US";

		public override string LongName => TextSource.GetText("TITLE_UTILITIES");

		public UtilitiesDraftState(int moveId) : base(moveId)
		{
			// Both ids get 8, the same number ExpenseCategoryId returns.
			ClaimDraft.UserFlowId = 8;
			ClaimDraft.ClaimCategory = 8;

			// PT_U_1 is the eligibility page's step in OrderedStepsLookup, and also
			// StartingPageForProgressBar, so a new draft opens on eligibility. These writes assume
			// the base constructor has already left ClaimDraft and UserFlowState non-null.
			UserFlowState.step = ClaimStep.PT_U_1;
			UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
			UserFlowState.category = Web.Finance1Models.ClaimCategory.US;
			UserFlowState.name = "Utilities";
		}

		/// <summary>
		/// Formats the address as three lines: street; then city and ProvinceOther; then CountryId
		/// and PostalCode. It returns an empty string when there is no origin address.
		/// </summary>
		public string OriginAddressFormatted
		{
			get
			{
				// Only the address object is checked here. A null field inside it prints as blank
				// text, so a line can come out as just ", ".
				if (UserFlowState?.details?.originAddress != null)
					return $"{UserFlowState?.details?.originAddress?.Address}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.originAddress?.City}, {UserFlowState?.details?.originAddress?.ProvinceOther}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.originAddress?.CountryId}, {UserFlowState?.details?.originAddress?.PostalCode}";

				return string.Empty;
			}
		}

		/// <summary>
		/// Same three-line layout as OriginAddressFormatted, built from destinAddress.
		/// </summary>
		public string DestinationAddressFormatted
		{
			get
			{
				if (UserFlowState?.details?.destinAddress != null)
					return $"{UserFlowState?.details?.destinAddress?.Address}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.destinAddress?.City}, {UserFlowState?.details?.destinAddress?.ProvinceOther}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.destinAddress?.CountryId}, {UserFlowState?.details?.destinAddress?.PostalCode}";

				return string.Empty;
			}
		}

		/// <summary>
		/// Same three-line layout, built from primaryAddress, which GetEligibilityModel passes on
		/// as AddressDetails.
		/// </summary>
		public string LocationOfDependantAddressFormatted
		{
			get
			{
				if (UserFlowState?.details?.primaryAddress != null)
					return $"{UserFlowState?.details?.primaryAddress?.Address}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.primaryAddress?.City}, {UserFlowState?.details?.primaryAddress?.ProvinceOther}{Environment.NewLine}" +
					       $"{UserFlowState?.details?.primaryAddress?.CountryId}, {UserFlowState?.details?.primaryAddress?.PostalCode}";

				return string.Empty;
			}
		}

		/// <summary>
		/// This flow records no leave or changed travel dates, so these overrides return fixed
		/// empty or false values instead of reading the draft.
		/// </summary>
		public override string TookLeave => string.Empty;

		public override bool DidTakeLeave => false;

		public override bool ShowModifiedTravelDates => false;

		public override ClaimStep StartingPageForProgressBar => ClaimStep.PT_U_1;

		public override int ExpenseCategoryId => 8;

		/// <summary>
		/// The entry order gives the page order. It has 15 entries: claim type, category,
		/// eligibility, overview, nine expense pages from PT_U_3 (water) to PT_U_11 (alarm), other
		/// expenses at PT_U_12 and submit at PT_U_13. Adding a page means adding a pair here at its
		/// position.
		/// </summary>
		public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup => _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
		{
			new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.SELECT_CLAIM_TYPE),
			new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.SELECT_CLAIM_CATEGORY),
			new KeyValuePair<Type, ClaimStep>(typeof(UtilitiesEligibilityViewModel), ClaimStep.PT_U_1),
			new KeyValuePair<Type, ClaimStep>(typeof(UtilitiesOverviewViewModel), ClaimStep.PT_U_2),
			new KeyValuePair<Type, ClaimStep>(typeof(WaterExpenseViewModel), ClaimStep.PT_U_3),
			new KeyValuePair<Type, ClaimStep>(typeof(HydroExpenseViewModel), ClaimStep.PT_U_4),
			new KeyValuePair<Type, ClaimStep>(typeof(ElectricalExpenseViewModel), ClaimStep.PT_U_5),
			new KeyValuePair<Type, ClaimStep>(typeof(GasUtilityExpenseViewModel), ClaimStep.PT_U_6),
			new KeyValuePair<Type, ClaimStep>(typeof(CableExpenseViewModel), ClaimStep.PT_U_7),
			new KeyValuePair<Type, ClaimStep>(typeof(InternetExpenseViewModel), ClaimStep.PT_U_8),
			new KeyValuePair<Type, ClaimStep>(typeof(TelephoneExpenseViewModel), ClaimStep.PT_U_9),
			new KeyValuePair<Type, ClaimStep>(typeof(HotTubExpenseViewModel), ClaimStep.PT_U_10),
			new KeyValuePair<Type, ClaimStep>(typeof(AlarmExpenseViewModel), ClaimStep.PT_U_11),
			new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.PT_U_12),
			new KeyValuePair<Type, ClaimStep>(typeof(UtilitiesSubmitClaimViewModel), ClaimStep.PT_U_13),
		});

		/// <summary>
		/// Enumerable.Sum over int? skips nulls, so a null expense or null receipts list adds
		/// nothing. For example, expenses with 2 receipts, 3 receipts and null receipts give 5. A
		/// null expenses list gives 0 through the ??.
		/// </summary>
		public override int GetAttachmentsCount()
		{
			return UserFlowState?.expenses?.Sum(x => x?.receipts?.Count()) ?? 0;
		}

		public override EligibilityModel GetEligibilityModel()
		{
			// The base model is filled first, and then the three addresses are added from details.
			// This requires details to be non-null.
			EligibilityModel result = base.GetEligibilityModel();
			result.AddressDetails = UserFlowState.details.primaryAddress;
			result.OriginAddressDetails = UserFlowState.details.originAddress;
			result.DestinationAddressDetails = UserFlowState.details.destinAddress;
			return result;
		}

		public override void UpdateEligibility(EligibilityModel model)
		{
			// The base fields are updated first. Each address is then replaced only when the model
			// carries one, so a null address in the model keeps the stored address.
			base.UpdateEligibility(model);
			if (model.OriginAddressDetails != null) UserFlowState.details.originAddress = model.OriginAddressDetails;
			if (model.AddressDetails != null) UserFlowState.details.primaryAddress = model.AddressDetails;
			if (model.DestinationAddressDetails != null) UserFlowState.details.destinAddress = model.DestinationAddressDetails;
		}

		public override void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null)
		{
			// A null nextStep leaves the current step unchanged.
			if (nextStep != null)
			{
				UserFlowState.step = nextStep.Value;
			}

			// Details and the four detail groups are created only when missing, so selections
			// already saved in them survive, and the writes below cannot hit a null group.
			if (UserFlowState.details == null)
			{
				UserFlowState.details = new ClaimDetails();
			}

			if (UserFlowState.details.usCategories == null)
			{
				UserFlowState.details.usCategories = new USCategories();
			}

			if (UserFlowState.details.usHydroWaterGasExpenseTypes == null)
			{
				UserFlowState.details.usHydroWaterGasExpenseTypes = new USHydroWaterGasExpenseType();
			}

			if (UserFlowState.details.usOtherExpenses == null)
			{
				UserFlowState.details.usOtherExpenses = new UsOthers();
			}

			if (UserFlowState.details.usPhoneInternetTvExpenseTypes == null)
			{
				UserFlowState.details.usPhoneInternetTvExpenseTypes = new USPhoneInternetTvExpenseType();
			}

			// Group flags are the OR of their items. For example, if only Internet is selected,
			// hwg is false, pit is true and ot is false. Every flag is assigned on each call, so
			// an unselected item is cleared and not left at an older true.
			UserFlowState.details.usCategories.hwg = overviewDataModel.IsHydroSelected || overviewDataModel.IsWaterSelected || overviewDataModel.IsElectricalSelected || overviewDataModel.IsGasUtilitySelected;
			UserFlowState.details.usCategories.pit = overviewDataModel.IsCableSelected || overviewDataModel.IsInternetSelected || overviewDataModel.IsTelephoneSelected;
			UserFlowState.details.usCategories.ot = overviewDataModel.IsHotTubSelected || overviewDataModel.IsAlarmSelected;	

			// Per-item flags are what GetOverviewData reads back. The group flags above are
			// written but not read by this class.
			UserFlowState.details.usHydroWaterGasExpenseTypes.hc = overviewDataModel.IsHydroSelected;
			UserFlowState.details.usHydroWaterGasExpenseTypes.wc = overviewDataModel.IsWaterSelected;		
			UserFlowState.details.usHydroWaterGasExpenseTypes.ec = overviewDataModel.IsElectricalSelected;		
			UserFlowState.details.usHydroWaterGasExpenseTypes.gc = overviewDataModel.IsGasUtilitySelected;

			UserFlowState.details.usPhoneInternetTvExpenseTypes.cs = overviewDataModel.IsCableSelected;
			UserFlowState.details.usPhoneInternetTvExpenseTypes.ic = overviewDataModel.IsInternetSelected;
			UserFlowState.details.usPhoneInternetTvExpenseTypes.tc = overviewDataModel.IsTelephoneSelected;

			UserFlowState.details.usOtherExpenses.htc = overviewDataModel.IsHotTubSelected;
			UserFlowState.details.usOtherExpenses.al = overviewDataModel.IsAlarmSelected;
		}

		/// <summary>
		/// Rebuilds the page selections from the per-item flags only.
		/// </summary>
		public override OverviewDataModel GetOverviewData()
		{
			OverviewDataModel overview = new OverviewDataModel();

			// With no details, the new model is returned as it was created.
			if (UserFlowState.details == null) return overview;

			// Each group is read only when it exists, so a missing group leaves its items at the
			// model's defaults.
			if (UserFlowState.details.usHydroWaterGasExpenseTypes != null)
			{
				overview.IsHydroSelected = UserFlowState.details.usHydroWaterGasExpenseTypes.hc;				
				overview.IsWaterSelected = UserFlowState.details.usHydroWaterGasExpenseTypes.wc;				
				overview.IsElectricalSelected = UserFlowState.details.usHydroWaterGasExpenseTypes.ec;				
				overview.IsGasUtilitySelected = UserFlowState.details.usHydroWaterGasExpenseTypes.gc;			
			}

			if (UserFlowState.details.usPhoneInternetTvExpenseTypes != null)
			{
				overview.IsCableSelected = UserFlowState.details.usPhoneInternetTvExpenseTypes.cs;			
				overview.IsInternetSelected = UserFlowState.details.usPhoneInternetTvExpenseTypes.ic;			
				overview.IsTelephoneSelected = UserFlowState.details.usPhoneInternetTvExpenseTypes.tc;
			}

			if (UserFlowState.details.usOtherExpenses != null)
			{
				overview.IsHotTubSelected = UserFlowState.details.usOtherExpenses.htc;
				overview.IsAlarmSelected = UserFlowState.details.usOtherExpenses.al;				
			}

			// A round trip through UpdateOverview and then GetOverviewData returns the same nine
			// selections.
			return overview;
		}
	}
}
