/*
 * Configures a travel claim draft for the "Unaccompanied Travel" category on top of
 * TravelDraftState, and reads and writes the UAT-specific parts of the shared UserFlowState. The
 * constructor points the draft at the UAT eligibility step, and OrderedStepsLookup pairs each view
 * model type with its claim step in flow order. Eligibility, overview and baggage members all work
 * on UserFlowState.details, while the expense methods read and rewrite UserFlowState.expenses.
 * Choosing a different baggage shipping type drops the expenses recorded for the previous type,
 * and saving personal shipping expenses replaces every earlier expense of that kind.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels.Extensions;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using static Galvifen.Freedom7.Web.Finance1Models.ClaimStep;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT
{
    /// <summary>
    /// Draft state for UAT claims; the other travel behaviour comes from TravelDraftState, and this
    /// class overrides the parts that differ.
    /// </summary>
    public class UATDraftState : TravelDraftState
    {
        public UATDraftState(int moveId) : base(moveId)
        {
            // The same value is returned by ExpenseCategoryId below.
            ClaimDraft.UserFlowId = 20;
            ClaimDraft.ClaimCategory = 20;
            // The flow opens at UatEligibility, so ClaimType and ClaimCategory, which come first
            // in OrderedStepsLookup, lie before the starting step.
            UserFlowState.step = ClaimStep.UatEligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.UAT;
            UserFlowState.name = "Unaccompanied Travel";
        }
        public override string ShortName => "UAT";
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATUTTITLE");
        public override int ExpenseCategoryId => 20;
        /// <summary>
        /// The progress bar counts from UatOverview, the entry right after UatEligibility in the
        /// step list.
        /// </summary>
        public override ClaimStep StartingPageForProgressBar => ClaimStep.UatOverview;

        /// <summary>
        /// Backing cache for OrderedStepsLookup, built on the first read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // After the first build the same list instance is returned every time, so any
                // caller that changes it changes it for every later read.
                if (_steps == null)
                {
                    // The order of the entries is the step order. Step names that clash with a
                    // namespace or type in scope are written as ClaimStep.X, and the rest come
                    // from the static import. Two distinct steps exist here:
                    // OtherTranComCarrierViewModel maps to ClaimStep.OtherExpense, while
                    // OtherExpenseViewModel maps to UatOtherExpense.
                    _steps = new List<KeyValuePair<Type, ClaimStep>>
                    {
                        new KeyValuePair<Type, ClaimStep>(typeof(ClaimType.ClaimTypeViewModel), ClaimStep.ClaimType),
                        new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategory.ClaimCategoryViewModel), ClaimStep.ClaimCategory),
                        new KeyValuePair<Type, ClaimStep>(typeof(UatEligibilityViewModel), UatEligibility),
                        new KeyValuePair<Type, ClaimStep>(typeof(UatOverviewViewModel), UatOverview),
                        new KeyValuePair<Type, ClaimStep>(typeof(CarrierTypeViewModel), ClaimStep.CarrierType),
                        new KeyValuePair<Type, ClaimStep>(typeof(CarrierTravelViewModel), ClaimStep.CarrierTravel),
                        new KeyValuePair<Type, ClaimStep>(typeof(PmvToDestExpenseViewModel), PmvToDestExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(PmvpComCarrierExpenseViewModel), PmvpComCarrierExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationComCarrierViewModel), PubTransExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceComCarrierViewModel), TaxiExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherTranComCarrierViewModel), ClaimStep.OtherExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), AdditionalFeesExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ParkingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), TollsExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(GasExpenseViewModel), GasExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingAskViewModel), ClaimStep.CommLodgingAsk),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), CommLodgingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), RecVehicleExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), PrivateLodgingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingDepExpenseViewModel), CommLodgingDepExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), MealsAndIncExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), MealsAndIncCustExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(BaggageAskViewModel), UatBaggageAsk),
                        new KeyValuePair<Type, ClaimStep>(typeof(CarrierShippingViewModel), UatCarrierShippingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(PersonalShippingViewModel), UatPersonalShippingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), UatOtherExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(UatSubmitClaimViewModel), UatSubmitClaim)
                    };
                }
                return _steps;
            }
        }

        //Not applicable getters
        public override string TookLeave => string.Empty;
        /// <summary>
        /// UAT tracks no leave, so this is fixed to false to match the empty TookLeave.
        /// </summary>
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;

        /// <summary>
        /// A null UserFlowState or null details is treated as no unaccompanied baggage.
        /// </summary>
        public string HasUnaccompaniedBaggage => ToYesNo(UserFlowState?.details?.unaccompaniedBaggage ?? false);
        public bool HasUnaccompaniedBaggageBool => UserFlowState?.details?.unaccompaniedBaggage ?? false;
        /// <summary>
        /// Unlike the two properties above, this has no null checks, so details must be set before
        /// it is read. The shipping type is formatted into localized text through TextSource.
        /// </summary>
        public string BaggageShipmentMode => UserFlowState.details.unaccompaniedBaggageType.ToFormatted(s => TextSource.GetText(s));

        /// <summary>
        /// The base state is updated first; the third location is the only eligibility field this
        /// class adds.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);
            UserFlowState.details.thirdLocation = model.ThirdLocation;
        }

        /// <summary>
        /// Mirrors UpdateEligibility, adding thirdLocation to the model the base builds.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var result = base.GetEligibilityModel();

            result.ThirdLocation = UserFlowState.details.thirdLocation;
            return result;
        }

        /// <summary>
        /// The travellers list is always replaced with one selected member entry, whatever it held
        /// before. If moveProfile or BasicInfo is null, both names interpolate as empty strings, so
        /// the name is a single space.
        /// </summary>
        public override void UpdateTravellersIfNeeded(Services.DTO.MoveProfile.MoveProfile moveProfile)
        {
            var travellerName = $"{moveProfile?.BasicInfo?.FirstName} {moveProfile?.BasicInfo?.LastName}";
            var travellersDetailSummary = new TravellersDetailSummary
            {
                Name = travellerName,
                Type = (int)Fin1PersonDataType.Member,
                selected = true
            };

            UserFlowState.details.travellers = new List<TravellersDetailSummary> { travellersDetailSummary };
        }

        /// <summary>
        /// With no details the model comes back with every flag at its default.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var model = new OverviewDataModel();
            if (UserFlowState.details == null)
            {
                return model;
            }

            model.IsTravelModeCommercialTransportationSelected = UserFlowState.details.toDestination == ToDestination.ct;
            model.IsTravelModePmvSelected = UserFlowState.details.toDestination == ToDestination.pv;

            // When lodging is null, all four lodging flags stay at their defaults,
            // IsLodgingNoneSelected included, even if noLodging is set.
            if (UserFlowState.details.lodging != null)
            {
                model.IsLodgingCommercialSelected = UserFlowState.details.lodging.co;
                model.IsLodgingRecreationalVehicleSelected = UserFlowState.details.lodging.rv;
                model.IsLodgingPrivateSelected = UserFlowState.details.lodging.pr;
                model.IsLodgingNoneSelected = UserFlowState.details.noLodging;
            }

            model.IsReceiveMealAllowanceSelected = UserFlowState.details.fullMeals;
            model.HasUnaccompaniedBaggage = UserFlowState.details.unaccompaniedBaggage;

            return model;
        }

        /// <summary>
        /// The step moves before any data changes. details must be non-null; when the type changes,
        /// expenses must be non-null too, because ClearBaggageExpenses calls RemoveAll on it
        /// without a check.
        /// </summary>
        public void UpdateBaggageType(UnaccompaniedBaggageType selectedBaggageType, ClaimStep? nextStep = null)
        {
            if (nextStep.HasValue)
            {
                UserFlowState.step = nextStep.Value;
            }

            var previousBaggageType = UserFlowState.details.unaccompaniedBaggageType;

            // The expenses of the old type are cleared only when the type really changes. For
            // example, going from cc to ps removes every UnaccompaniedBaggageShippingCarrier
            // expense, while picking cc again keeps them.
            if (previousBaggageType != selectedBaggageType)
            {
                ClearBaggageExpenses(previousBaggageType);
            }

            // Picking any type also marks the claim as having unaccompanied baggage.
            UserFlowState.details.unaccompaniedBaggage = true;
            UserFlowState.details.unaccompaniedBaggageType = selectedBaggageType;
        }

        /// <summary>
        /// The argument is the previous baggage type. cc maps to carrier shipping and ps to
        /// personal shipping; any other type maps to ExpenseType.None.
        /// </summary>
        private void ClearBaggageExpenses(UnaccompaniedBaggageType selectedBaggageShipping)
        {
            var baggageExpenseType = selectedBaggageShipping == UnaccompaniedBaggageType.cc ?
                ExpenseType.UnaccompaniedBaggageShippingCarrier :
                selectedBaggageShipping == UnaccompaniedBaggageType.ps ?
                    ExpenseType.UnaccompaniedBaggageShippingPersonal :
                    ExpenseType.None;

            UserFlowState.expenses.RemoveAll(x => x.type == baggageExpenseType);
        }

        /// <summary>
        /// Rebuilds one editable model per stored personal shipping expense. SetExpenseDetailsModel
        /// fills in the common fields, and the fee is copied into the shipping amount afterward.
        /// </summary>
        public virtual IEnumerable<PsBaggageExpenseDetailsModel> GetPersonalShippingBaggageExpenses()
        {
            var result = new List<PsBaggageExpenseDetailsModel>();

            // With no expense list yet, an empty result is returned instead of failing.
            if (UserFlowState.expenses == null)
            {
                return result;
            }

            var previousExpenses = UserFlowState.expenses.Where(x => x.type == ExpenseType.UnaccompaniedBaggageShippingPersonal);

            foreach (var expense in previousExpenses)
            {
                var item = new PsBaggageExpenseDetailsModel();
                SetExpenseDetailsModel(item, expense);
                item.PsBaggageModel.ValidShippingAmount.ShippingAmount = expense.fee;

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Replaces all personal shipping expenses with the given items. An empty input deletes the
        /// stored ones and leaves _expensesFlow as it was. The input is enumerated twice, once by
        /// Any and once by foreach.
        /// </summary>
        public virtual void UpdatePersonalShippingBaggageExpenses(IEnumerable<PsBaggageExpenseDetailsModel> expenses, ClaimStep? nextStep = null)
        {
            if (nextStep.HasValue)
            {
                UserFlowState.step = nextStep.Value;
            }

            // Creates the list on first use so the RemoveAll and Add calls below have something to
            // work on.
            UserFlowState.expenses = UserFlowState.expenses ?? new List<ExpenseDraft>();
            UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.UnaccompaniedBaggageShippingPersonal);

            if (expenses.Any())
            {
                // Removing before adding keeps a single entry for this expense type in
                // _expensesFlow and moves it to the end.
                _expensesFlow.RemoveAll(x => x == ExpenseType.UnaccompaniedBaggageShippingPersonal);
                _expensesFlow.Add(ExpenseType.UnaccompaniedBaggageShippingPersonal);
            }  

            foreach (var item in expenses)
            {
                // amount comes from the general expense model, and fee comes from the
                // shipping-specific model.
                var expense = new ExpenseDraft
                {
                    amount = item.ExpenseModel.ValidAmount.Amount,
                    fee = item.PsBaggageModel.ValidShippingAmount.ShippingAmount
                };

                if (item.ExpenseModel.ValidDateRange.StartDate.HasValue)
                {
                    // The offset is converted to UTC before the time is dropped. A start at 01:00
                    // with a +02:00 offset is 23:00 UTC, so the stored day is the day before.
                    expense.start = item.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                }

                if (item.ExpenseModel.ValidDateRange.EndDate.HasValue)
                {
                    expense.end = item.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;
                }

                expense.type = ExpenseType.UnaccompaniedBaggageShippingPersonal;
                expense.receipts = new List<ClaimReceipt>();

                // A lost receipt takes precedence: attached receipts are then ignored and the
                // receipts list stays empty.
                if (item.ExpenseReceiptModel.LostReceipt)
                {
                    expense.lostReceipt = true;
                }
                else if (item.ExpenseReceiptModel.AttachedReceipts != null)
                {
                    foreach (var receipt in item.ExpenseReceiptModel.AttachedReceipts)
                    {
                        expense.receipts.Add(new ClaimReceipt
                        {
                            fileName = receipt.Filename,
                            receiptId = receipt.ReceiptId
                        });
                    }
                }

                UserFlowState.expenses.Add(expense);
            }

        }

        /// <summary>
        /// UAT offers four ways to travel with a carrier, each titled with localized text.
        /// </summary>
        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<CarrierTravelListModel>
            {
                new CarrierTravelListModel {Title=TextSource.GetText("CLAIMS_PMVPASSENGER"), Type = CarrierTravel.CarrierTravel.PmvPassenger},
                new CarrierTravelListModel {Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"), Type = CarrierTravel.CarrierTravel.PublicTransportation},
                new CarrierTravelListModel {Title=TextSource.GetText("CLAIMS_TAXITITLE"), Type = CarrierTravel.CarrierTravel.TaxiService},
                new CarrierTravelListModel {Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"), Type = CarrierTravel.CarrierTravel.Other}
            };
        }

        /// <summary>
        /// The count is the UAT forms plus the receipts of every expense, with null lists treated
        /// as zero. Example: 2 forms and expenses holding 1, null and 3 receipts give 2 + 4 = 6.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            var uatCount = UserFlowState?.details?.uatForm?.Count() ?? 0;

            // Sum over nullable ints skips the nulls; the whole result is null only when expenses
            // itself is null, and that case is handled on the next line.
            var expensesCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count());

            return uatCount + (expensesCount ?? 0);
        }
    }
}
