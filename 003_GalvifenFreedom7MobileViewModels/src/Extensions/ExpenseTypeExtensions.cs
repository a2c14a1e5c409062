/*
 * Classifies ExpenseType values for claim screens. Two methods map date-bearing types to resource
 * keys for start and end date headers. One method resolves a localized travel-direction label
 * through a TravelDraftState. The Is… predicates test membership in explicit type groups. The
 * header methods return keys that the caller must resolve through a text source, whereas
 * ToExpenseTravelType returns text it has already resolved. Types without a case give an empty
 * string.
 */
using System.Resources;
using MvvmCross.Localization;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.Extensions
{
    public static class ExpenseTypeExtensions
    {
        /// <summary>
        /// HHT_CHKR and HHT_LMT share the check-in key, Pet_Boarding uses a start-date key and PSB
        /// an arrival key. Every other type gets an empty string, so callers receive no key.
        /// </summary>
        public static string ToStartDateHeader(this ExpenseType expenseType)
        {
            switch (expenseType)
            {
                case ExpenseType.HHT_CHKR:
                case ExpenseType.HHT_LMT:
                    return "TITLE_CHECK_IN";
                case ExpenseType.Pet_Boarding:
                    return "TEXT_START_DATE";
                case ExpenseType.PSB:
                    return "CLAIMS_EXPENSEDETAILSARRIVAL";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The cases match ToStartDateHeader type for type. Keeping both lists aligned keeps start
        /// and end headers paired for each expense type.
        /// </summary>
        public static string ToEndDateHeader(this ExpenseType expenseType)
        {
            switch (expenseType)
            {
                case ExpenseType.HHT_CHKR:
                case ExpenseType.HHT_LMT:
                    return "TITLE_CHECK_OUT";
                case ExpenseType.Pet_Boarding:
                    return "END_DATE_LABEL";
                case ExpenseType.PSB:
                    return "MOBILE_TRIPDEPARTDATE";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// travelDraft is dereferenced only for the PMV, PMVP and ECS types listed below, so it
        /// must be non-null for those. For any other type it is never touched.
        /// </summary>
        public static string ToExpenseTravelType(this ExpenseType expenseType, TravelDraftState travelDraft)
        {
            switch (expenseType)
            {
                case ExpenseType.PMV:
                case ExpenseType.PMV_PDQ:
                    if (!travelDraft.OmitTravelTypeFromExpenseSummary)
                        return travelDraft.TextSource.GetText("CLAIMS_TO_DESTINATION");
                    // When the draft sets OmitTravelTypeFromExpenseSummary, break skips the label
                    // and control reaches the empty-string return after the switch.
                    break;
                case ExpenseType.PMVP_1:
                case ExpenseType.PMVP_2:
                case ExpenseType.PMVP_3:
                case ExpenseType.PMVP_4:
                case ExpenseType.PMVP_5:
                case ExpenseType.PMVP_PDQ:
                case ExpenseType.PMVP_TPT:
                    if (!travelDraft.OmitTravelTypeFromExpenseSummary)
                        return travelDraft.TextSource.GetText("CLAIMS_ON_SITE");
                    break;
                case ExpenseType.ECS_Lodging_1:
                case ExpenseType.ECS_Lodging_2:
                case ExpenseType.ECS1:
                case ExpenseType.ECS_Fixed_Rate:
                case ExpenseType.ECS:
                case ExpenseType.ECS_Meals:
                    // The ECS group ignores OmitTravelTypeFromExpenseSummary and always gets the
                    // to/from-carrier label.
                    return travelDraft.TextSource.GetText("CLAIMS_TO_FROM_CARRIER");
                default:
                    return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Membership comes from an explicit list, not the name prefix. PMV_PDQ is not in the list,
        /// and ECS_Fixed_Rate is, so ECS_Fixed_Rate also answers true to IsToFromCarrierExpense.
        /// </summary>
        public static bool IsPmvExpense(this ExpenseType expenseType)
        {
            return expenseType == ExpenseType.PMVP_PDQ ||
                   expenseType == ExpenseType.ECS_Fixed_Rate ||
                   expenseType == ExpenseType.PMV;
        }

        /// <summary>
        /// Only PMVP_1 and ECS1 qualify; PMVP_2 through PMVP_5 and the other PMVP variants return
        /// false. ECS1 is also a to/from-carrier expense.
        /// </summary>
        public static bool IsPmvpExpense(this ExpenseType expenseType)
        {
            return expenseType == ExpenseType.PMVP_1 ||
                   expenseType == ExpenseType.ECS1;
        }

        /// <summary>
        /// Each single-type predicate in this class compares against exactly one enum member.
        /// </summary>
        public static bool IsPetBoardingExpense(this ExpenseType expenseType)
        {
            return expenseType == ExpenseType.Pet_Boarding;
        }

        public static bool IsPetShippingExpense(this ExpenseType expenseType)
        {
            return expenseType == ExpenseType.Pet_Shipping;
        }

		public static bool IsTptDependentCareExpense(this ExpenseType expenseType)
		{
			return expenseType == ExpenseType.DependentCare;
		}

		public static bool IsPersonalShippingBaggageExpense(this ExpenseType expenseType)
		{
			return expenseType == ExpenseType.PersonalShippingBaggage;
		}

		public static bool IsChangeFeeExpense(this ExpenseType expenseType)
		{
			return expenseType == ExpenseType.ChangeFee;
		}

		/// <summary>
		/// These six ECS types are the same set that ToExpenseTravelType labels as to/from carrier.
		/// Changing one list without the other makes the label and this predicate disagree.
		/// </summary>
		public static bool IsToFromCarrierExpense(this ExpenseType expenseType)
        {
            return expenseType == ExpenseType.ECS ||
                   expenseType == ExpenseType.ECS1 ||
                   expenseType == ExpenseType.ECS_Fixed_Rate ||
                   expenseType == ExpenseType.ECS_Lodging_1 ||
                   expenseType == ExpenseType.ECS_Lodging_2 ||
                   expenseType == ExpenseType.ECS_Meals;
        }


	    /// <summary>
	    /// LegalFee, MedicalCertificate, Passport and VisaFee form this group. MedicalCertificate
	    /// belongs here rather than in IsMedicalExpense.
	    /// </summary>
	    public static bool IsTravelDocumentExpense(this ExpenseType expenseType)
	    {
		    return expenseType == ExpenseType.LegalFee ||
                   expenseType == ExpenseType.MedicalCertificate ||
                   expenseType == ExpenseType.Passport ||
                   expenseType == ExpenseType.VisaFee;
	    }

		/// <summary>
		/// Both directions of foreign exchange, buying and selling, count as one group.
		/// </summary>
		public static bool IsForeignExchangeExpense(this ExpenseType expenseType)
		{
			return expenseType == ExpenseType.ForeignExchangeBuy ||
                   expenseType == ExpenseType.ForeignExchangeSell;
		}

		public static bool IsOtherForeignCostExpense(this ExpenseType expenseType)
		{
			return expenseType == ExpenseType.OtherForeignCost;
		}

		/// <summary>
		/// Only MedicalExpense and MedicalInsurance count here; MedicalCertificate is classed under
		/// IsTravelDocumentExpense instead.
		/// </summary>
		public static bool IsMedicalExpense(this ExpenseType expenseType)
	    {
		    return expenseType == ExpenseType.MedicalExpense ||
			       expenseType == ExpenseType.MedicalInsurance;
	    }

	    /// <summary>
	    /// ChildSEE, SchoolFees and TransportationCost together form this group.
	    /// </summary>
	    public static bool IsSEEExpense(this ExpenseType expenseType)
	    {
		    return expenseType == ExpenseType.ChildSEE ||
		           expenseType == ExpenseType.SchoolFees ||
		           expenseType == ExpenseType.TransportationCost;
		}
	}
}
