/*
 * Configures a claim draft for the return-trip-to-finalize-sale flow on top of TravelDraftState.
 * The constructor stamps fixed flow, category, step, type, move-type and name values into
 * ClaimDraft and UserFlowState, and property overrides fix naming, upload routing and which
 * document repositories show. OrderedStepsLookup pairs each screen view model type with its claim
 * step in one ordered list. UpdateEligibility and GetEligibilityModel copy sale dates, prices and
 * form receipts between an EligibilityModel and UserFlowState.details, each after the base class
 * has handled its own part. The remaining members format those stored details for display, offer
 * carrier travel choices, pick out expenses of one type and count attachments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using CommLodgingExpenseViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging.CommLodgingExpenseViewModel;
using MealsAndIncCustomViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals.MealsAndIncCustomViewModel;
using MealsAndIncViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals.MealsAndIncViewModel;
using PublicTransportationComCarrierViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation.PublicTransportationComCarrierViewModel;
using PublicTransportationOnSiteViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation.PublicTransportationOnSiteViewModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTFS
{
    public class RTFSDraftState : TravelDraftState
    {
        /// <summary>
        /// Initializes a new instance of the RTFSDraftState class.
        /// </summary>
        public RTFSDraftState(int moveId) : base(moveId)
        {
            // The base constructor runs first, so these assignments overwrite whatever it put into
            // ClaimDraft and UserFlowState; the same number 16 is also returned by
            // ExpenseCategoryId below.
            ClaimDraft.UserFlowId = 16;
            ClaimDraft.ClaimCategory = 16;
            // The flow starts on the eligibility screen, the same step StartingPageForProgressBar
            // reports.
            UserFlowState.step = ClaimStep.Eligibility_RTFS;
            UserFlowState.type = Web.Finance1Models.ClaimType.RETURN;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.RTFS;
            UserFlowState.details.moveType = "POSTIN";
            UserFlowState.name = "Return Trip to Finalize Sale";
        }

        public override string ShortName => "RTFS";
        public override string LongName => TextSource.GetText("RETURN_TRIP_TO_FINALIZE");
        public override int ExpenseCategoryId => 16;

        public override ClaimStep StartingPageForProgressBar => ClaimStep.Eligibility_RTFS;
        /// <summary>
        /// Concatenation yields the string "C204".
        /// </summary>
        public override string UploadSyncSelectClaimCategoryId => "C" + 204;
        public override int UploadSyncSelectFolderId => 4;
        public override bool RedirectUploadToDocumentRepo => true;
        public override bool ShowReceiptsRepo => false;
        public override bool ShowDocumentsRepo => true;

        /// <summary>
        /// Built on the first read of OrderedStepsLookup and cached here, so every later read
        /// returns the same list instance; anything a caller adds to or removes from it persists
        /// for the life of this draft.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps = null;
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup => (_steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
        {
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.Type_Move),
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.Category_ReturnToFinalizeTheSale),
            new KeyValuePair<Type, ClaimStep>(typeof(RtfsEligibilityViewModel), ClaimStep.Eligibility_RTFS),
            new KeyValuePair<Type, ClaimStep>(typeof(TravellersViewModel), ClaimStep.Travellers),
            new KeyValuePair<Type, ClaimStep>(typeof(RtfsOverviewViewModel), ClaimStep.Overview_RTFS),

            new KeyValuePair<Type, ClaimStep>(typeof(CarrierTypeViewModel), ClaimStep.CarrierType),
            new KeyValuePair<Type, ClaimStep>(typeof(CarrierTravelViewModel), ClaimStep.CarrierTravel),

            new KeyValuePair<Type, ClaimStep>(typeof(PmvToDestExpenseViewModel), ClaimStep.To_DestinationPMV),
            new KeyValuePair<Type, ClaimStep>(typeof(RentalCarToDestExpenseViewModel), ClaimStep.To_DestinationRentalCar),

            new KeyValuePair<Type, ClaimStep>(typeof(PmvpComCarrierExpenseViewModel), ClaimStep.To_PMVP_ComCarrier),

            new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationComCarrierViewModel), ClaimStep.To_PublicTrans_ComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(PmvComCarrierExpenseViewModel), ClaimStep.To_PMV_ComCarrier),

            new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceComCarrierViewModel), ClaimStep.To_TaxiService_ComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherTranComCarrierViewModel), ClaimStep.To_OtherTran_ComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(RentalCarOnSiteExpenseViewModel), ClaimStep.To_RentalCar_ComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationOnSiteViewModel), ClaimStep.To_PublicTrans_Onsite),
            new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceOnSiteViewModel), ClaimStep.To_TaxiService_Onsite),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherTranOnSiteViewModel), ClaimStep.To_OtherTran_Onsite),
            new KeyValuePair<Type, ClaimStep>(typeof(PmvpOnSiteExpenseViewModel), ClaimStep.To_PMVP_Onsite),

            new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), ClaimStep.To_AdditionalFees),
            new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ClaimStep.To_ParkingFees),
            new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), ClaimStep.To_Tolls),
            new KeyValuePair<Type, ClaimStep>(typeof(GasExpenseViewModel), ClaimStep.To_Gas),

            new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), ClaimStep.To_CommLodging),
            new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), ClaimStep.RecreationalVehicle),
            new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), ClaimStep.To_PrivateLodging),

            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), ClaimStep.To_MealsIncidentals),
            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), ClaimStep.To_MealsIncidentalsCustom),

            new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.To_OtherExpense),

            new KeyValuePair<Type, ClaimStep>(typeof(RtfsSubmitClaimViewModel), ClaimStep.Submit_RTFS),
        }));

        /// <summary>
        /// This flow records no leave, so the leave text is empty and the leave and modified-date
        /// flags are fixed to false.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        /// <summary>
        /// Each link of the chain is null-checked, so a missing UserFlowState, details or closing
        /// date gives an empty string rather than an exception; the two date properties below
        /// follow the same pattern.
        /// </summary>
        public string ClosingDateFormatted => UserFlowState?.details?.closingDate?.ToLocalizedDateFormat() ?? string.Empty;
        public string ListAgreementDateFormatted => UserFlowState?.details?.listingAgreementDate?.ToLocalizedDateFormat() ?? string.Empty;
        public string PossessionDateFormatted => UserFlowState?.details?.possessionDate?.ToLocalizedDateFormat() ?? string.Empty;

        /// <summary>
        /// Only a null details object gives an empty string; otherwise a dollar sign is prefixed to
        /// the value's default string form with no currency or grouping format, so a list price of
        /// 250000 shows as "$250000".
        /// </summary>
        public string ListPriceFormatted
            => UserFlowState?.details == null ? string.Empty : "$" + UserFlowState?.details?.listPrice;

        public string AppraisedValueFormatted
            => UserFlowState?.details == null ? string.Empty : "$" + UserFlowState?.details?.appraisedPrice;

        public override bool ShowIncidentalsAmount => true;

        /// <summary>
        /// Expects UserFlowState.details to be non-null, since it is dereferenced without a check.
        /// Dates and prices only overwrite stored values when the model carries a usable value, so
        /// an absent one keeps what was stored before, while the form receipts are always replaced
        /// as a whole.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            // The base update runs first so its handling of the shared eligibility fields is
            // complete before the fields of this flow are copied.
            base.UpdateEligibility(model);

            //Should not be null. In case it is not disable the action below.
            if (model.ClosingDate.HasValue)
            {
                // Only the date part is compared, so any timestamp falling on the first day of
                // DateTimeOffset.MinValue is treated as unset and the stored closing date is left
                // unchanged.
                if (model.ClosingDate.Value.Date != DateTimeOffset.MinValue.Date)
                {
                    UserFlowState.details.closingDate = model.ClosingDate;
                }
            }

            //Should not be null. In case it is not disable the action below.
            if (model.ListAgreementDate.HasValue)
            {
                if (model.ListAgreementDate.Value.Date != DateTimeOffset.MinValue.Date)
                {
                    UserFlowState.details.listingAgreementDate = model.ListAgreementDate;
                }
            }

            //Should not be null. In case it is not disable the action below.
            if (model.PosessionDate.HasValue)
            {
                if (model.PosessionDate.Value.Date != DateTimeOffset.MinValue.Date)
                {
                    UserFlowState.details.possessionDate = model.PosessionDate;
                }
            }

            // Zero counts as "not entered", so a model value of 0 never clears a previously stored
            // appraised price; the list price below follows the same rule.
            if (model.AppraisedValue != 0)
            {
                UserFlowState.details.appraisedPrice = model.AppraisedValue;
            }

            if (model.ListPrice != 0)
            {
                UserFlowState.details.listPrice = model.ListPrice;
            }

            // Creates the list only when absent so the Clear below always has a list to act on.
            if (UserFlowState.details.rtfsForms == null)
            {
                UserFlowState.details.rtfsForms = new List<ClaimReceipt>();
            }

            // Clearing before copying makes the stored forms mirror the model exactly; a null
            // model.Receipts therefore leaves the forms empty rather than unchanged.
            UserFlowState.details.rtfsForms.Clear();

            if (model.Receipts != null)
            {
                // The receipt objects are added by reference, so later edits to a receipt through
                // the model also show in rtfsForms.
                foreach (var receipt in model.Receipts)
                {
                    UserFlowState.details.rtfsForms.Add(receipt);
                }
            }
        }

        /// <summary>
        /// The reverse of UpdateEligibility: the base builds the model, then the stored values are
        /// copied in as they are, including unset dates and zero prices, with no MinValue or zero
        /// filtering.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();

            model.AppraisedValue = UserFlowState.details.appraisedPrice;
            model.ListPrice = UserFlowState.details.listPrice;
            model.ListAgreementDate = UserFlowState.details.listingAgreementDate;
            model.ClosingDate = UserFlowState.details.closingDate;
            model.PosessionDate = UserFlowState.details.possessionDate;

            // A new list is always assigned, so the model never carries a null Receipts and adding
            // or removing items on it leaves rtfsForms untouched, although both lists hold the
            // same receipt objects.
            model.Receipts = new List<ClaimReceipt>();
            if (UserFlowState.details.rtfsForms != null)
            {
                foreach (var receipt in UserFlowState.details.rtfsForms)
                {
                    model.Receipts.Add(receipt);
                }
            }

            return model;
        }

        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            // Builds a new list of five options on each call, with titles looked up through
            // TextSource at that moment.
            return new List<CarrierTravelListModel>
            {
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = CarrierTravel.CarrierTravel.PublicTransportation
                },

                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = CarrierTravel.CarrierTravel.TaxiService
                },

                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMV"),
                    Type = CarrierTravel.CarrierTravel.Pmv
                },

                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = CarrierTravel.CarrierTravel.PmvPassenger
                },

                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = CarrierTravel.CarrierTravel.Other
                }
            };
        }

        /// <summary>
        /// Returns an empty list when there are no expenses; otherwise each expense of the
        /// requested type is copied into a new details model through SetExpenseDetailsModel,
        /// keeping the order of UserFlowState.expenses.
        /// </summary>
        public IEnumerable<SetRentalCarExpenseDetailsModel> GetSetRentalCarExpenses(ExpenseType expenseType)
        {
            var resultList = new List<SetRentalCarExpenseDetailsModel>();

            if (UserFlowState.expenses == null)
            {
                return resultList;
            }

            // The filter compares the type of every expense against the argument, so expenses of
            // other types are skipped rather than mapped.
            foreach (var item in UserFlowState.expenses.Where(x=>x.type == expenseType))
            {
                var result = new SetRentalCarExpenseDetailsModel();
                SetExpenseDetailsModel(result, item);
                resultList.Add(result);
            }

            return resultList;
        }

        /// <summary>
        /// Adds the RTFS form count to the total of receipts across all expenses, counting a null
        /// expense or null receipt list as zero: two forms plus expenses holding 3, null and 1
        /// receipts gives 2 + 3 + 0 + 1 = 6.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            return (UserFlowState?.details?.rtfsForms?.Count() ?? 0)
                   + (UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0) ?? 0);
        }
    }
}
