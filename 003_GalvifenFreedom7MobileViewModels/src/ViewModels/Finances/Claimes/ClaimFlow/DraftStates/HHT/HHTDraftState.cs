/*
 * Defines the draft state for one travel claim category. It supplies fixed identifiers, the upload
 * target and a list that pairs each page view model type with its claim step. The constructor
 * first sets the category ids, the opening step and the flow name on the shared UserFlowState.
 * Later, UpdateEligibility and UpdateOtherConsiderations write the user's answers into
 * UserFlowState.details. ExtendedHht, TookLeave, DidTakeLeave, GetEligibilityModel and
 * GetAttachmentsCount read those answers back, so they show defaults until the update methods have
 * run.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT
{
    /// <summary>
    /// Specialises TravelDraftState by overriding its category-specific properties and hooks, and
    /// keeps all of its answers in the inherited UserFlowState and ClaimDraft objects.
    /// </summary>
    public class HHTDraftState : TravelDraftState
    {
        public override string ShortName
        {
            get
            {
                // A fixed code for the category, unlike LongName, which is looked up through
                // TextSource and so follows the text the app supplies.
                return "HHT";
            }
        }

        public override string LongName
        {
            get
            {
                return TextSource.GetText("CLAIMS_CLAIMCATHHTTITLE");
            }
        }

        public override int ExpenseCategoryId
        {
            get
            {
                // The same value 12 is written to ClaimDraft.UserFlowId and
                // ClaimDraft.ClaimCategory in the constructor, so changing one of these without
                // the others leaves the draft's ids out of step with each other.
                return 12;
            }
        }

        /// <summary>
        /// Turning this on makes the base flow ask for an airfare quote whenever a personally owned
        /// vehicle is used to reach the destination.
        /// </summary>
        public override bool RequiresPmvToDestAirfareQuote { get { return true; } }

        public override Web.Finance1Models.ClaimStep StartingPageForProgressBar
        {
            get
            {
                // The progress bar starts at the overview page, not at HHT_Eligibility, the step
                // the constructor opens the flow on. Pages before the overview therefore fall
                // outside the progress bar's counted range.
                return Web.Finance1Models.ClaimStep.HHT_Overview;
            }
        }

        public override string UploadSyncSelectClaimCategoryId
        {
            get
            {
                // Builds the id by prefixing the number, so this returns the string "C234".
                return "C" + 234.ToString();
            }
        }

        public override int UploadSyncSelectFolderId
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Sends uploads to the document repository, and the two properties that follow show both
        /// the receipts and the documents repositories for this category.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo { get { return true; } }

        public override bool ShowReceiptsRepo { get { return true; } }

        public override bool ShowDocumentsRepo { get { return true; } }

        public string ExtendedHht
        {
            get
            {
                // Each null-conditional step passes null to ToYesNo when UserFlowState or details
                // is missing or the answer was never set. This happens, for example, before
                // UpdateOtherConsiderations has stored a value.
                return ToYesNo(UserFlowState?.details?.extendedHht);
            }
        }

        public override string TookLeave
        {
            get
            {
                // Reads the same hhtLeave answer that DidTakeLeave tests, but formats it for
                // display through ToYesNo.
                return ToYesNo(UserFlowState?.details?.hhtLeave);
            }
        }

        public override bool DidTakeLeave
        {
            get
            {
                // Comparing the nullable value to true makes a missing or unanswered hhtLeave
                // count as false.
                return UserFlowState?.details?.hhtLeave == true;
            }
        }

        /// <summary>
        /// Holds the step list once it has been built; it stays null until OrderedStepsLookup is
        /// first read.
        /// </summary>
        private List<KeyValuePair<Type, Web.Finance1Models.ClaimStep>> _steps;
        /// <summary>
        /// Each entry pairs a page view model type with the claim step it represents for this
        /// category. The list begins with claim type selection, passes through eligibility, the
        /// travel and expense pages, and ends with submission.
        /// </summary>
        public override List<KeyValuePair<Type, Web.Finance1Models.ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // The list is built only on first access, and every later read returns that same
                // instance. Any change a caller makes to it therefore persists for the life of
                // this draft state.
                if (_steps == null)
                {
                    // Several view model types here are shared with other categories, and only the
                    // paired ClaimStep values are specific to this one. The entry order is kept
                    // exactly as written, so inserting or moving a line changes the order the
                    // property exposes.
                    _steps =
                    new List<KeyValuePair<Type, Web.Finance1Models.ClaimStep>> {
                    // Entry Point
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(ClaimTypeViewModel),        Web.Finance1Models.ClaimStep.SelectClaimType),

                    // Common Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(ClaimCategoryViewModel),    Web.Finance1Models.ClaimStep.SelectClaimForm),

                    // Travel Claim Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(EligibilityViewModel),    Web.Finance1Models.ClaimStep.HHT_Eligibility),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(OtherConsViewModel),      Web.Finance1Models.ClaimStep.HHT_OtherConsiderations),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TravellersViewModel),       Web.Finance1Models.ClaimStep.HHT_Travelers),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(HhtOverviewViewModel),  Web.Finance1Models.ClaimStep.HHT_Overview),

                    // Carrier Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CarrierTypeViewModel),      Web.Finance1Models.ClaimStep.HHT_TravelCredit_SelectCarrierType),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CarrierTravelViewModel),    Web.Finance1Models.ClaimStep.HHT_TravelCredit_SelectCarrierTravel),

                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PmvToDestExpenseViewModel),                Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_PersonallyOwnedVehicle),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(RentalCarToDestExpenseViewModel),          Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_RentalCar),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PmvpComCarrierExpenseViewModel),           Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_PersonallyOwnedVehiclePassendger),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PmvComCarrierExpenseViewModel),            Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_PersonallyOwnedVehicleComCarrier),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PublicTransportationComCarrierViewModel),   Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_PublicTransportation),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TaxiServiceComCarrierViewModel),            Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_TaxiService),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(OtherTranComCarrierViewModel),              Web.Finance1Models.ClaimStep.HHT_TravelCredit_ToDest_OtherTransportation),

                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(RentalCarOnSiteExpenseViewModel),               Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_RentalCar),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PublicTransportationOnSiteViewModel),           Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_PublicTransportation),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TaxiServiceOnSiteViewModel),                    Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_TaxiService),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(OtherTranOnSiteViewModel),                      Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_OtherTransportation),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PmvpOnSiteExpenseViewModel),                    Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_PersonallyOwnedVehiclePassendger),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PmvOnSiteExpenseViewModel),                     Web.Finance1Models.ClaimStep.HHT_TravelCredit_OnSite_PersonallyOwnedVehicle),

                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(AdditionalFeesViewModel),                  Web.Finance1Models.ClaimStep.HHT_AdditionalFees), // Additional (airline / ship / train) fees.
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(ParkingExpenseViewModel),                   Web.Finance1Models.ClaimStep.HHT_TravelCredit_Parking),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TollsExpenseViewModel),                     Web.Finance1Models.ClaimStep.HHT_TravelCredit_Tolls),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(GasExpenseViewModel),                       Web.Finance1Models.ClaimStep.HHT_TravelCredit_Gasoline),
                    // Commuted Lodging Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CommLodgingAskViewModel),                   Web.Finance1Models.ClaimStep.HHT_TravelCredit_CommuteLodging_Ask),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CommLodgingExpenseViewModel),               Web.Finance1Models.ClaimStep.HHT_TravelCredit_CommuteLodging_ExpenseEntry),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(RecVehicleViewModel),                       Web.Finance1Models.ClaimStep.HHT_TravelCredit_CommuteLodging_RecreationalVehicle),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PrivateLodgingViewModel),                   Web.Finance1Models.ClaimStep.HHT_TravelCredit_CommuteLodging_PrivateHome),
                    // Lodging Claim Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CommLodgingDepExpenseViewModel),              Web.Finance1Models.ClaimStep.HHT_TravelCredit_Lodging_ExpenseEntry),
                    // Meals Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(MealsAndIncViewModel),                      Web.Finance1Models.ClaimStep.HHT_TravelCredit_Meals_Entry),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(MealsAndIncCustomViewModel),                Web.Finance1Models.ClaimStep.HHT_TravelCredit_Meals_Modify),
                    // Change Fee Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(ChangeFeeExpenseViewModel),                 Web.Finance1Models.ClaimStep.HHT_TravelCredit_ChangeFee_Entry),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TypeOfCareViewModel),                       Web.Finance1Models.ClaimStep.HHT_TravelCredit_DependentCareType),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(CommDepCareViewModel),                      Web.Finance1Models.ClaimStep.HHT_TravelCredit_DependentCare_CommercialEstablishment),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PrivateDependentCareViewModel),             Web.Finance1Models.ClaimStep.HHT_TravelCredit_DependentCare_IndividualProvider),
                    // TPT Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TptArrangeViewModel),                       Web.Finance1Models.ClaimStep.HHT_TravelCredit_DependentCare_TptArranged),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(TptDependentCareViewModel),                Web.Finance1Models.ClaimStep.HHT_TravelCredit_DependentCare_TptPayment),
                    // Pet Boarding Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PetBoardingViewModel),                      Web.Finance1Models.ClaimStep.HHT_TravelCredit_PetKennel),
                    // Phone, Fax, or Internet
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(PhoneFaxIntViewModel),                      Web.Finance1Models.ClaimStep.HHT_TravelCredit_PhoneFaxInternet),
                    // Misc Expense Pages
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(OtherExpenseViewModel),                     Web.Finance1Models.ClaimStep.HHT_TravelCredit_OtherExpense),
                    new KeyValuePair<Type, Web.Finance1Models.ClaimStep>(typeof(HhtSubmitClaimViewModel),               Web.Finance1Models.ClaimStep.HHT_SubmitClaim),
            };
                }

                // After the first call this returns the cached list, not a new one.
                return _steps;
            }
        }

        /// <summary>
        /// The base constructor runs first with moveId. The lines that follow dereference
        /// ClaimDraft, UserFlowState and UserFlowState.details without null checks, so the base
        /// constructor must already have created all three.
        /// </summary>
        public HHTDraftState(int moveId) : base(moveId)
        {
            // Both ids are set to 12, the same number ExpenseCategoryId returns.
            ClaimDraft.UserFlowId = 12;
            ClaimDraft.ClaimCategory = 12;

            // A new draft opens at the eligibility step, which comes right after the claim type
            // and claim form entries in OrderedStepsLookup.
            UserFlowState.step = Web.Finance1Models.ClaimStep.HHT_Eligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.HHT;

            // The move type and the display name are fixed strings for every draft of this
            // category and do not depend on moveId.
            UserFlowState.details.moveType = "REL10+";
            UserFlowState.name = "House Hunting Trip";
        }

        /// <summary>
        /// Starts from the base model and adds the stored forms as its documents. The model holds a
        /// reference to the same list, so it sees hhtForms exactly as it is at this moment. If no
        /// forms have been stored, documents is null.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();
            model.documents = UserFlowState.details.hhtForms;
            return model;
        }

        /// <summary>
        /// The base update runs first, and then the stored form list is replaced by the model's
        /// documents.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);

            // Creates the list on first use so that the Clear and Add calls below never meet a
            // null list.
            if (UserFlowState.details.hhtForms == null)
            {
                UserFlowState.details.hhtForms = new List<Web.Finance1Models.ClaimDocument>();
            }
            // Clearing before copying makes this a full replacement rather than a merge. For
            // example, stored forms [A, B] and model documents [C] leave [C].
            UserFlowState.details.hhtForms.Clear();
            // When the model has no documents, the list is left empty but still non-null.
            // GetAttachmentsCount then counts zero forms instead of keeping the previous ones.
            if (model.documents != null)
            {
                foreach (var item in model.documents)
                {
                    UserFlowState.details.hhtForms.Add(item);
                }
            }
        }
        /// <summary>
        /// The base class handles the shared considerations and the optional next step. This
        /// override then copies the three category-specific answers into details, where
        /// ExtendedHht, TookLeave and DidTakeLeave read them.
        /// </summary>
        public override void UpdateOtherConsiderations(OtherConsDataModel data, Web.Finance1Models.ClaimStep? nextStep = null)
        {
            base.UpdateOtherConsiderations(data, nextStep);

            UserFlowState.details.extendedHht = data.IsExtentedHht;
            UserFlowState.details.hhtLeave = data.TookLeave;
            UserFlowState.details.hhtAfterCos = data.HhtAfterCos;
        }

        public override int GetAttachmentsCount()
        {
            // The number of stored eligibility forms, taken as 0 when the state, details or list
            // is missing.
            var extendedRewrittenForms = UserFlowState?.details?.hhtForms?.Count() ?? 0;

            // Count() on a null receipts list gives null, and Sum over nullable ints skips those
            // nulls. For example, expenses holding 3 receipts, 1 receipt and null receipts sum to
            // 4.
            var receiptsCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count());
            // Adding an int to an int? gives an int?. With 2 forms and the 4 receipts above,
            // output is 6.
            var output = extendedRewrittenForms + receiptsCount;

            // The null-coalescing fallback turns a null total into 0, so callers always receive a
            // plain count.
            return output ?? 0;
        }

        /// <summary>
        /// Lets the flow show the modified travel dates input for this category.
        /// </summary>
        public override bool ShowModifiedTravelDates { get { return true; } }

        /// <summary>
        /// Returns a new list on every call, in a fixed order: public transportation, taxi,
        /// personally owned vehicle, vehicle passenger, then other. Each title is looked up through
        /// TextSource at call time, so titles follow the current text source.
        /// </summary>
        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<CarrierTravelListModel>
            {
                new CarrierTravelListModel
                {
                    // Title and Type are set together for each option, so the displayed label and
                    // the enum value chosen by the user stay matched.
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravel.PublicTransportation
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravel.TaxiService
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMV"),
                    Type = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravel.Pmv
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravel.PmvPassenger
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravel.Other
                },
            };
        }
    }
}
