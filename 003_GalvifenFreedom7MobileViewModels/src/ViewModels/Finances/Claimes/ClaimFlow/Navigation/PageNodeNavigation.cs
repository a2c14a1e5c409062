/*
 * Keeps a per-instance history of claim steps and opens the MvvmCross page for each step in a
 * claim flow. NavigateToStep pushes the step onto the history and then picks a view model.
 * ClaimType and ClaimCategory are fixed; every other step is turned into a view model Type by the
 * draft state carried in the parameter, and that Type is matched against a long list of known page
 * types. CloseCurrentPage pops the newest step before closing the page, and
 * GetPreviouslyNavigatedStep reads the entry just below the top. Clear and ClearAndSetFirstPage
 * reset the history, the latter seeding it with one step without opening a page, so pushes and
 * pops must stay in step with the pages actually shown.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Ferry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LetterOfCompliance;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MovementGrant;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation
{
    /// <summary>
    /// The step history lives in this instance, so pushes in NavigateToStep and pops in
    /// CloseCurrentPage only pair up when the same instance handles both. A separate instance
    /// starts with an empty list and sees none of the other's steps.
    /// </summary>
    public class PageNodeNavigation
    {
        /// <summary>
        /// Stack of steps in the order they were opened. The last element is the page on top, and
        /// the one before it is where a back move lands. Duplicates are allowed because
        /// NavigateToStep appends without checking, so a step visited twice appears twice.
        /// </summary>
        private List<ClaimStep> _stepsNavigatedTo = new List<ClaimStep>();
        /// <summary>
        /// Resolved once from the MvvmCross IoC container when the instance is constructed, so the
        /// navigation service must already be registered before any PageNodeNavigation is created.
        /// Every Navigate and Close in this class goes through this one service.
        /// </summary>
        private readonly IMvxNavigationService _navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        /// <summary>
        /// Empties the history without closing any page. Afterwards GetPreviouslyNavigatedStep
        /// returns null, and CloseCurrentPage fails on the empty list until a step is added again.
        /// </summary>
        public void Clear()
        {
            _stepsNavigatedTo.Clear();
        }

        /// <summary>
        /// Resets the history to exactly one entry without opening a page, so step becomes the base
        /// of the stack. Example: ClearAndSetFirstPage(ClaimType) followed by
        /// NavigateToStep(ClaimCategory, ...) leaves the list as [ClaimType, ClaimCategory], and
        /// GetPreviouslyNavigatedStep then returns ClaimType.
        /// </summary>
        public void ClearAndSetFirstPage(ClaimStep step)
        {
            _stepsNavigatedTo.Clear();
            // Clearing first matters: appending alone would leave older steps below the new base,
            // and GetPreviouslyNavigatedStep could then return a step from an earlier flow.
            _stepsNavigatedTo.Add(step);
        }


        /// <summary>
        /// Returns the step just below the top of the history, which is the page a back move would
        /// reveal. Null means there is nothing below the current page.
        /// </summary>
        public ClaimStep? GetPreviouslyNavigatedStep()
        {
            // Needs at least two entries, because with one entry the only step is the current page
            // and it has no predecessor. Example: [ClaimType, ClaimCategory, X] has Count 3, so
            // index 3 - 2 = 1 gives ClaimCategory. [ClaimType] gives null, and an empty list also
            // gives null.
            if (_stepsNavigatedTo.Count > 1)
            {
                // Reads without removing, so repeated calls return the same step until
                // CloseCurrentPage or NavigateToStep changes the list.
                return _stepsNavigatedTo.ElementAt(_stepsNavigatedTo.Count - 2);
            }

            return null;
        }

        /// <summary>
        /// Pops the newest step and then closes the given view model through the navigation
        /// service. The code does not check that the view model belongs to the popped step, so
        /// history and screen stay aligned only when the view model passed is the page on top.
        /// </summary>
        public async Task CloseCurrentPage(IMvxViewModel viewModel)
        {
            // Removal comes before the close, so the history already shows the underlying page by
            // the time Close runs. On an empty list Count - 1 is -1, and RemoveAt throws
            // ArgumentOutOfRangeException before anything is closed. If Close itself throws, the
            // step has already left the list.
            _stepsNavigatedTo.RemoveAt(_stepsNavigatedTo.Count - 1);
            // Awaits the service's close task, so the caller resumes only after the close call has
            // completed.
            await _navigator.Close(viewModel);
        }

        /// <summary>
        /// Records step and opens its page, passing parameter and the optional presentationBundle
        /// unchanged to the navigation service. The step is pushed even when no branch below opens
        /// a page, so every type GetTypeOfViewModel can return needs a matching branch here.
        /// Otherwise the history gains an entry with no page behind it.
        /// </summary>
        public async Task NavigateToStep(ClaimStep step, ClaimFlowParameter parameter, MvxBundle presentationBundle = null)
        {
            // Pushed before navigating, so while the new page runs its MvvmCross Prepare and
            // Initialize, the list already ends with this step and GetPreviouslyNavigatedStep
            // yields the page that opened it. If navigation throws, the step stays pushed.
            _stepsNavigatedTo.Add(step);

            // ClaimType and ClaimCategory are matched on the step itself and never read
            // parameter.DraftState. These two pages therefore open without any draft-based type
            // lookup.
            if (step == ClaimStep.ClaimType)
            {
                // Navigate<TViewModel, TParameter> takes its view model as a compile-time type
                // argument. That is why each page needs its own call rather than one call fed a
                // Type value.
                await _navigator.Navigate<ClaimTypeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
            }
            else if (step == ClaimStep.ClaimCategory)
            {
                // This is the second fixed step. The else below is reached only when step is
                // neither of these two.
                await _navigator.Navigate<ClaimCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
            }
            else
            {
                // For every other step the draft state decides the page type. The same step can
                // open different pages for different drafts, and different steps can open the same
                // page; from here on only the returned Type matters.
                var typeOfVm = parameter.DraftState.GetTypeOfViewModel(step);

                // Each check compares the returned Type for exact identity, so a subclass of a
                // listed view model matches none of the branches. If typeOfVm were null, this
                // first Equals call would throw NullReferenceException after the step was pushed
                // and before any page opens.
                if (typeOfVm.Equals(typeof(MovementGrantViewModel)))
                {
                    // Navigates with the parameter typed as ClaimFlowParameter, so every page
                    // reached in this method must accept that parameter type.
                    await _navigator.Navigate<MovementGrantViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // These are separate if statements, not else-if, so all comparisons run on every
                // call. Each branch names a different type, so at most one Navigate runs, and
                // branch order never changes which page opens.
                if (typeOfVm.Equals(typeof(EligibilityViewModel)))
                {
                    await _navigator.Navigate<EligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Eligibility pages come in several variants (Uat, Mtd, Set, Rta, Rtlts, Rtfs,
                // FC), each with its own type. A new variant returned by GetTypeOfViewModel needs
                // its own branch, because exact comparison never lets the plain
                // EligibilityViewModel branch match it.
                if (typeOfVm.Equals(typeof(UatEligibilityViewModel)))
                {
                    await _navigator.Navigate<UatEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MtdEligibilityViewModel)))
                {
                    await _navigator.Navigate<MtdEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SetEligibilityViewModel)))
                {
                    await _navigator.Navigate<SetEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtaEligibilityViewModel)))
                {
                    await _navigator.Navigate<RtaEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtltsEligibilityViewModel)))
                {
                    await _navigator.Navigate<RtltsEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtfsEligibilityViewModel)))
                {
                    await _navigator.Navigate<RtfsEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Trace for FCEligibilityViewModel: the eight checks above are false, and this one
                // is true, so its page opens. Every remaining check is then evaluated and is
                // false, so the method returns once that single navigation has completed.
                if (typeOfVm.Equals(typeof(FCEligibilityViewModel)))
                {
                    await _navigator.Navigate<FCEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(OtherConsViewModel)))
                {
                    await _navigator.Navigate<OtherConsViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TravellersViewModel)))
                {
                    await _navigator.Navigate<TravellersViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // OverviewViewModel is matched only as that exact type. The prefixed overview
                // types that follow (Hht, Dit, Uat and others) are distinct types, and each relies
                // on its own branch.
                if (typeOfVm.Equals(typeof(OverviewViewModel)))
                {
                    await _navigator.Navigate<OverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Trace for HhtOverviewViewModel: every earlier check, including plain
                // OverviewViewModel, is false because Type equality is exact. This one matches,
                // and the page opens with the same parameter and presentationBundle that were
                // passed in.
                if (typeOfVm.Equals(typeof(HhtOverviewViewModel)))
                {
                    await _navigator.Navigate<HhtOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(DitOverviewViewModel)))
                {
                    await _navigator.Navigate<DitOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(UatOverviewViewModel)))
                {
                    await _navigator.Navigate<UatOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MtdOverviewViewModel)))
                {
                    await _navigator.Navigate<MtdOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SetOverviewViewModel)))
                {
                    await _navigator.Navigate<SetOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtaOverviewViewModel)))
                {
                    await _navigator.Navigate<RtaOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtltsOverviewViewModel)))
                {
                    await _navigator.Navigate<RtltsOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtfsOverviewViewModel)))
                {
                    await _navigator.Navigate<RtfsOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(FCOverviewViewModel)))
                {
                    await _navigator.Navigate<FCOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The step is not consulted past the draft-state lookup, so a page type can be
                // matched from any step. The history still records the step and not the type, so
                // the two are linked only through GetTypeOfViewModel.
                if (typeOfVm.Equals(typeof(RealEstateIncentiveViewModel)))
                {
                    await _navigator.Navigate<RealEstateIncentiveViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SSOverviewViewModel)))
                {
                    await _navigator.Navigate<SSOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Expense pages from here on follow the same pattern. If a type misses all of
                // them, the pushed step has no page, and a later CloseCurrentPage would pop it
                // while closing whichever view model is passed.
                if (typeOfVm.Equals(typeof(AdditionalFeesViewModel)))
                {
                    await _navigator.Navigate<AdditionalFeesViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ParkingExpenseViewModel)))
                {
                    await _navigator.Navigate<ParkingExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TollsExpenseViewModel)))
                {
                    await _navigator.Navigate<TollsExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // GasExpenseViewModel and GasUtilityExpenseViewModel further down are different
                // types. The utility type never opens this page, and this type never opens that
                // one, despite the similar names.
                if (typeOfVm.Equals(typeof(GasExpenseViewModel)))
                {
                    await _navigator.Navigate<GasExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(FerryExpenseViewModel)))
                {
                    await _navigator.Navigate<FerryExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // CarrierType and CarrierTravel are two separate pages. Whichever one the draft
                // returns for a step opens alone, because only one type can equal typeOfVm.
                if (typeOfVm.Equals(typeof(CarrierTypeViewModel)))
                {
                    await _navigator.Navigate<CarrierTypeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CarrierTravelViewModel)))
                {
                    await _navigator.Navigate<CarrierTravelViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The ComCarrier and OnSite variants of a transport expense are separate types.
                // The draft state's choice between them fully decides which of these two pages
                // opens.
                if (typeOfVm.Equals(typeof(PublicTransportationComCarrierViewModel)))
                {
                    await _navigator.Navigate<PublicTransportationComCarrierViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PublicTransportationOnSiteViewModel)))
                {
                    await _navigator.Navigate<PublicTransportationOnSiteViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PrivateLodgingViewModel)))
                {
                    await _navigator.Navigate<PrivateLodgingViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RecVehicleViewModel)))
                {
                    await _navigator.Navigate<RecVehicleViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CommLodgingExpenseViewModel)))
                {
                    await _navigator.Navigate<CommLodgingExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Rental car has four page types, including SetRentalCarViewModel below. Each must
                // be listed, because exact type comparison gives no fallback from a variant to a
                // common page.
                if (typeOfVm.Equals(typeof(RentalCarOnSiteExpenseViewModel)))
                {
                    await _navigator.Navigate<RentalCarOnSiteExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentalCarToDestExpenseViewModel)))
                {
                    await _navigator.Navigate<RentalCarToDestExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentalCarComCarrierViewModel)))
                {
                    await _navigator.Navigate<RentalCarComCarrierViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SetRentalCarViewModel)))
                {
                    await _navigator.Navigate<SetRentalCarViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MealsAndIncViewModel)))
                {
                    await _navigator.Navigate<MealsAndIncViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // MealsAndIncCustomViewModel is checked separately from MealsAndIncViewModel. With
                // exact Type comparison, neither can open in place of the other.
                if (typeOfVm.Equals(typeof(MealsAndIncCustomViewModel)))
                {
                    await _navigator.Navigate<MealsAndIncCustomViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Trace for PmvToDestExpenseViewModel: this OnSite check is false and the next
                // branch matches, so only the ToDest page opens. The Pmvp checks that follow are
                // different types and stay false.
                if (typeOfVm.Equals(typeof(PmvOnSiteExpenseViewModel)))
                {
                    await _navigator.Navigate<PmvOnSiteExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PmvToDestExpenseViewModel)))
                {
                    await _navigator.Navigate<PmvToDestExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PmvComCarrierExpenseViewModel)))
                {
                    await _navigator.Navigate<PmvComCarrierExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Trace for PmvpComCarrierExpenseViewModel: this OnSite check is false, the next
                // branch matches and opens that page, and every other check in the method returns
                // false.
                if (typeOfVm.Equals(typeof(PmvpOnSiteExpenseViewModel)))
                {
                    await _navigator.Navigate<PmvpOnSiteExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PmvpComCarrierExpenseViewModel)))
                {
                    await _navigator.Navigate<PmvpComCarrierExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Taxi service has ComCarrier and OnSite types, matched independently like the Pmv
                // and rental car variants above.
                if (typeOfVm.Equals(typeof(TaxiServiceComCarrierViewModel)))
                {
                    await _navigator.Navigate<TaxiServiceComCarrierViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TaxiServiceOnSiteViewModel)))
                {
                    await _navigator.Navigate<TaxiServiceOnSiteViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PhoneFaxIntViewModel)))
                {
                    await _navigator.Navigate<PhoneFaxIntViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(OtherExpenseViewModel)))
                {
                    await _navigator.Navigate<OtherExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CommLodgingDepExpenseViewModel)))
                {
                    await _navigator.Navigate<CommLodgingDepExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PetBoardingViewModel)))
                {
                    await _navigator.Navigate<PetBoardingViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PetShipmentViewModel)))
                {
                    await _navigator.Navigate<PetShipmentViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Each claim family has its own submit type here (Hht, Dit, Mtd, Uat, Set, Rta,
                // Rtlts, Rtfs, FC, Rei, SS, and later HP, HS, RE, Utilities, Vehicle, TDRA, RTDRA,
                // SEE). There is no shared submit type in this list to fall back on.
                if (typeOfVm.Equals(typeof(HhtSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<HhtSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(DitSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<DitSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MtdSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<MtdSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(UatSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<UatSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SetSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<SetSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtaSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<RtaSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtltsSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<RtltsSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RtfsSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<RtfsSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(FCSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<FCSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // ReiSubmitClaimViewModel and RealEstateIncentiveViewModel, listed earlier, are
                // different types. The draft type for each step decides which of them opens.
                if (typeOfVm.Equals(typeof(ReiSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<ReiSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SSSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<SSSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The OtherTran OnSite and ComCarrier branches are separated by
                // CommLodgingAskViewModel. That ordering carries no meaning, because at most one
                // type matches.
                if (typeOfVm.Equals(typeof(OtherTranOnSiteViewModel)))
                {
                    await _navigator.Navigate<OtherTranOnSiteViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CommLodgingAskViewModel)))
                {
                    await _navigator.Navigate<CommLodgingAskViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(OtherTranComCarrierViewModel)))
                {
                    await _navigator.Navigate<OtherTranComCarrierViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ChangeFeeExpenseViewModel)))
                {
                    await _navigator.Navigate<ChangeFeeExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Dependent care spans several pages (type of care, commercial, arrangement,
                // private, Tpt). The draft state picks one type per step, and only that page
                // opens.
                if (typeOfVm.Equals(typeof(TypeOfCareViewModel)))
                {
                    await _navigator.Navigate<TypeOfCareViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CommDepCareViewModel)))
                {
                    await _navigator.Navigate<CommDepCareViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TptArrangeViewModel)))
                {
                    await _navigator.Navigate<TptArrangeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PrivateDependentCareViewModel)))
                {
                    await _navigator.Navigate<PrivateDependentCareViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TptDependentCareViewModel)))
                {
                    await _navigator.Navigate<TptDependentCareViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // BaggageAskViewModel and ExcessBaggageViewModel are distinct types, so a step
                // that resolves to the ask page never falls through to the excess page.
                if (typeOfVm.Equals(typeof(BaggageAskViewModel)))
                {
                    await _navigator.Navigate<BaggageAskViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ExcessBaggageViewModel)))
                {
                    await _navigator.Navigate<ExcessBaggageViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CarrierShippingViewModel)))
                {
                    await _navigator.Navigate<CarrierShippingViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PersonalShippingViewModel)))
                {
                    await _navigator.Navigate<PersonalShippingViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(AirlineExpenseViewModel)))
                {
                    await _navigator.Navigate<AirlineExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Home purchase pages start here with the general-info page. Its home sale
                // counterpart, HomeExpensesGeneralInfoHSViewModel, is a separate type matched much
                // further down.
                if (typeOfVm.Equals(typeof(HomeExpensesGeneralInfoHPViewModel)))
                {
                    await _navigator.Navigate<HomeExpensesGeneralInfoHPViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MortgageFinancingCategoryViewModel)))
                {
                    await _navigator.Navigate<MortgageFinancingCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(LegalAndTaxCategoryViewModel)))
                {
                    await _navigator.Navigate<LegalAndTaxCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(InspectionsCategoryViewModel)))
                {
                    await _navigator.Navigate<InspectionsCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(OtherServicesCategoryViewModel)))
                {
                    await _navigator.Navigate<OtherServicesCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // From the summary onward, each HP-prefixed branch maps one home purchase type to
                // its page. A new HP type needs one more branch of the same shape.
                if (typeOfVm.Equals(typeof(HomePurchaseSummaryViewModel)))
                {
                    await _navigator.Navigate<HomePurchaseSummaryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Trace for HPMortgageAppraisalFeeViewModel: every branch above is false, this one
                // opens the appraisal page, and the later HP mortgage branches are evaluated and
                // stay false.
                if (typeOfVm.Equals(typeof(HPMortgageAppraisalFeeViewModel)))
                {
                    await _navigator.Navigate<HPMortgageAppraisalFeeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPMortgageDefaultInsuranceViewModel)))
                {
                    await _navigator.Navigate<HPMortgageDefaultInsuranceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPSecondMortgageUnsoldResidenceViewModel)))
                {
                    await _navigator.Navigate<HPSecondMortgageUnsoldResidenceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPBridgeFinancingInterestViewModel)))
                {
                    await _navigator.Navigate<HPBridgeFinancingInterestViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPShortTermLoanInterestViewModel)))
                {
                    await _navigator.Navigate<HPShortTermLoanInterestViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPMortgageInterestRateDifferentialViewModel)))
                {
                    await _navigator.Navigate<HPMortgageInterestRateDifferentialViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPHomeInspectionBuildingStructuralViewModel)))
                {
                    await _navigator.Navigate<HPHomeInspectionBuildingStructuralViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPSurveyCertificateLocationViewModel)))
                {
                    await _navigator.Navigate<HPSurveyCertificateLocationViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPSpecializedInspectionViewModel)))
                {
                    await _navigator.Navigate<HPSpecializedInspectionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPWellWaterPotabilityViewModel)))
                {
                    await _navigator.Navigate<HPWellWaterPotabilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPSepticSystemInspectionViewModel)))
                {
                    await _navigator.Navigate<HPSepticSystemInspectionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPPyriteInspectionViewModel)))
                {
                    await _navigator.Navigate<HPPyriteInspectionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPTermiteInspectionViewModel)))
                {
                    await _navigator.Navigate<HPTermiteInspectionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPHVACViewModel)))
                {
                    await _navigator.Navigate<HPHVACViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPRadonViewModel)))
                {
                    await _navigator.Navigate<HPRadonViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPWoodBasementViewModel)))
                {
                    await _navigator.Navigate<HPWoodBasementViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPLabourAlteringLocksViewModel)))
                {
                    await _navigator.Navigate<HPLabourAlteringLocksViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPNewHomeWarrantyViewModel)))
                {
                    await _navigator.Navigate<HPNewHomeWarrantyViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPHomeRenovationsforDisabledViewModel)))
                {
                    await _navigator.Navigate<HPHomeRenovationsforDisabledViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPCleaningatDestinationViewModel)))
                {
                    await _navigator.Navigate<HPCleaningatDestinationViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The branches use simple type names, so every page type referenced here must be
                // brought into scope by the using directives at the top.
                if (typeOfVm.Equals(typeof(HPLegalTaxLegalFeeDisbursementViewModel)))
                {
                    await _navigator.Navigate<HPLegalTaxLegalFeeDisbursementViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPLegalTaxAttendingAttorneyFeesViewModel)))
                {
                    await _navigator.Navigate<HPLegalTaxAttendingAttorneyFeesViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPLegalTaxTitleInsuranceViewModel)))
                {
                    await _navigator.Navigate<HPLegalTaxTitleInsuranceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPLegalTaxLandTransferWelcomeViewModel)))
                {
                    await _navigator.Navigate<HPLegalTaxLandTransferWelcomeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPLegalTaxMunicipalLandTransferViewModel)))
                {
                    await _navigator.Navigate<HPLegalTaxMunicipalLandTransferViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HPMiscellaneousExpanseViewModel)))
                {
                    await _navigator.Navigate<HPMiscellaneousExpanseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // HPSubmitClaimViewModel closes the home purchase set. Like the other submit
                // pages, it opens only on an exact type match and adds nothing to the history
                // beyond the step pushed at the top.
                if (typeOfVm.Equals(typeof(HPSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<HPSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The travel document pages (passport photo, immigration, visa) follow. Visa
                // expense and visa travel expense are two separate types and open different pages.
                if (typeOfVm.Equals(typeof(PassportPhotoViewModel)))
                {
                    await _navigator.Navigate<PassportPhotoViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(USFederalImmigrationViewModel)))
                {
                    await _navigator.Navigate<USFederalImmigrationViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(VisaExpenseViewModel)))
                {
                    await _navigator.Navigate<VisaExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(VisaTravelExpenseViewModel)))
                {
                    await _navigator.Navigate<VisaTravelExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Currency exchange and loss on exchange are separate pages, and only the one the
                // draft returns opens.
                if (typeOfVm.Equals(typeof(CurrencyExchangeViewModel)))
                {
                    await _navigator.Navigate<CurrencyExchangeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(LossOnExchangeViewModel)))
                {
                    await _navigator.Navigate<LossOnExchangeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(LetterOfComplianceViewModel)))
                {
                    await _navigator.Navigate<LetterOfComplianceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MedicalExamViewModel)))
                {
                    await _navigator.Navigate<MedicalExamViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TransferMedicalExpenseViewModel)))
                {
                    await _navigator.Navigate<TransferMedicalExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // GeneralEligibilityHomeownerViewModel through RESubmitClaimViewModel form a set
                // with its own overview and submit types, matched the same way as the rest.
                if (typeOfVm.Equals(typeof(GeneralEligibilityHomeownerViewModel)))
                {
                    await _navigator.Navigate<GeneralEligibilityHomeownerViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // REOverviewViewModel is a different type from OverviewViewModel and
                // SSOverviewViewModel. Each overview opens only when the draft returns its exact
                // type.
                if (typeOfVm.Equals(typeof(REOverviewViewModel)))
                {
                    await _navigator.Navigate<REOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TPSPViewModel)))
                {
                    await _navigator.Navigate<TPSPViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RESubmitClaimViewModel)))
                {
                    await _navigator.Navigate<RESubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(LeaseLiabilityExpenseViewModel)))
                {
                    await _navigator.Navigate<LeaseLiabilityExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentAdvanceExpenseViewModel)))
                {
                    await _navigator.Navigate<RentAdvanceExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ParkingUtilitiesExpenseViewModel)))
                {
                    await _navigator.Navigate<ParkingUtilitiesExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentalSearchAssistanceViewModel)))
                {
                    await _navigator.Navigate<RentalSearchAssistanceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentalInspectionViewModel)))
                {
                    await _navigator.Navigate<RentalInspectionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // CleaningDestinationViewModel and CleaningOriginViewModel differ from
                // HPCleaningatDestinationViewModel and HSCleaningAtOriginViewModel. Exact type
                // comparison keeps each cleaning page tied to the type the draft returns.
                if (typeOfVm.Equals(typeof(CleaningDestinationViewModel)))
                {
                    await _navigator.Navigate<CleaningDestinationViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CleaningOriginViewModel)))
                {
                    await _navigator.Navigate<CleaningOriginViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CreditVerificationViewModel)))
                {
                    await _navigator.Navigate<CreditVerificationViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Home sale pages begin with HomeExpensesGeneralInfoHSViewModel and run to
                // HSSubmitClaimViewModel.
                if (typeOfVm.Equals(typeof(HomeExpensesGeneralInfoHSViewModel)))
                {
                    await _navigator.Navigate<HomeExpensesGeneralInfoHSViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SellingCostsCategoryViewModel)))
                {
                    await _navigator.Navigate<SellingCostsCategoryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HomeSaleSummaryViewModel)))
                {
                    await _navigator.Navigate<HomeSaleSummaryViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // These are the HS mortgage and legal-tax pages. They are separate types from the
                // HP mortgage and legal-tax pages above, so neither set can open the other's
                // pages.
                if (typeOfVm.Equals(typeof(HSHomeEquityAssistanceViewModel)))
                {
                    await _navigator.Navigate<HSHomeEquityAssistanceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSMortgageEarlyRepaymentPenaltyViewModel)))
                {
                    await _navigator.Navigate<HSMortgageEarlyRepaymentPenaltyViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSMortgageDischargeFeeViewModel)))
                {
                    await _navigator.Navigate<HSMortgageDischargeFeeViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSLegalTaxLandTitlesConversionViewModel)))
                {
                    await _navigator.Navigate<HSLegalTaxLandTitlesConversionViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSLegalTaxCourierServiceViewModel)))
                {
                    await _navigator.Navigate<HSLegalTaxCourierServiceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // HPWoodEnergyTechnologyTransferViewModel sits among the HS branches. Position has
                // no effect on matching, so it opens only for that exact type, like every other
                // branch.
                if (typeOfVm.Equals(typeof(HPWoodEnergyTechnologyTransferViewModel)))
                {
                    await _navigator.Navigate<HPWoodEnergyTechnologyTransferViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSPrivateSellingExpensesViewModel)))
                {
                    await _navigator.Navigate<HSPrivateSellingExpensesViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSRealEstateCommissionsViewModel)))
                {
                    await _navigator.Navigate<HSRealEstateCommissionsViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSMarketingIncentiveViewModel)))
                {
                    await _navigator.Navigate<HSMarketingIncentiveViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSHomeStagingViewModel)))
                {
                    await _navigator.Navigate<HSHomeStagingViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSCleaningAtOriginViewModel)))
                {
                    await _navigator.Navigate<HSCleaningAtOriginViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSAppraisalIncomeAcreageViewModel)))
                {
                    await _navigator.Navigate<HSAppraisalIncomeAcreageViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HSSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<HSSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The following types (antiques appraisal, ATM, change of address, crating,
                // overweight, SIT) each have a single branch and no variants.
                if (typeOfVm.Equals(typeof(AntiquesAppraisalViewModel)))
                {
                    await _navigator.Navigate<AntiquesAppraisalViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(AutomatedTellerMachineViewModel)))
                {
                    await _navigator.Navigate<AutomatedTellerMachineViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ChangeOfAddressViewModel)))
                {
                    await _navigator.Navigate<ChangeOfAddressViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CratingChargesViewModel)))
                {
                    await _navigator.Navigate<CratingChargesViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(OverweightCostsViewModel)))
                {
                    await _navigator.Navigate<OverweightCostsViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SITCostsViewModel)))
                {
                    await _navigator.Navigate<SITCostsViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // In the utility expense group, water, hydro and electrical are distinct types.
                // The draft state must return the specific one for its step.
                if (typeOfVm.Equals(typeof(WaterExpenseViewModel)))
                {
                    await _navigator.Navigate<WaterExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HydroExpenseViewModel)))
                {
                    await _navigator.Navigate<HydroExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ElectricalExpenseViewModel)))
                {
                    await _navigator.Navigate<ElectricalExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(GasUtilityExpenseViewModel)))
                {
                    await _navigator.Navigate<GasUtilityExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CableExpenseViewModel)))
                {
                    await _navigator.Navigate<CableExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(InternetExpenseViewModel)))
                {
                    await _navigator.Navigate<InternetExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TelephoneExpenseViewModel)))
                {
                    await _navigator.Navigate<TelephoneExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(HotTubExpenseViewModel)))
                {
                    await _navigator.Navigate<HotTubExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(AlarmExpenseViewModel)))
                {
                    await _navigator.Navigate<AlarmExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The utilities eligibility, overview and submit types close the utility expense
                // group. As in the other groups, eligibility, overview and submit are three
                // separate types.
                if (typeOfVm.Equals(typeof(UtilitiesEligibilityViewModel)))
                {
                    await _navigator.Navigate<UtilitiesEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(UtilitiesOverviewViewModel)))
                {
                    await _navigator.Navigate<UtilitiesOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(UtilitiesSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<UtilitiesSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Vehicle documentation and shipping pages run from here to
                // VehicleSubmitClaimViewModel.
                if (typeOfVm.Equals(typeof(DriverLicenseExpenseViewModel)))
                {
                    await _navigator.Navigate<DriverLicenseExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(DriversRecordUSAExpenseViewModel)))
                {
                    await _navigator.Navigate<DriversRecordUSAExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(InternationalDriversLicenseExpenseViewModel)))
                {
                    await _navigator.Navigate<InternationalDriversLicenseExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PMVModificationsExpenseViewModel)))
                {
                    await _navigator.Navigate<PMVModificationsExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SafetyCertificateExpenseViewModel)))
                {
                    await _navigator.Navigate<SafetyCertificateExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(VehicleRegistrationExpenseViewModel)))
                {
                    await _navigator.Navigate<VehicleRegistrationExpenseViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // PmvCommStorageViewModel and PMVPreparationLTSViewModel differ in the casing of
                // their prefix. Each typeof uses its declared name exactly, and both are distinct
                // from the Pmv expense types above.
                if (typeOfVm.Equals(typeof(PmvCommStorageViewModel)))
                {
                    await _navigator.Navigate<PmvCommStorageViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PMVPreparationLTSViewModel)))
                {
                    await _navigator.Navigate<PMVPreparationLTSViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ShipmentOfVehicleViewModel)))
                {
                    await _navigator.Navigate<ShipmentOfVehicleViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(ShipmentRecVehicleViewModel)))
                {
                    await _navigator.Navigate<ShipmentRecVehicleViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TravelPmvDepotViewModel)))
                {
                    await _navigator.Navigate<TravelPmvDepotViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // The vehicle documents and vehicle shipping overviews are two types, and the
                // draft state decides which one a step opens.
                if (typeOfVm.Equals(typeof(VehicleDocsOverviewViewModel)))
                {
                    await _navigator.Navigate<VehicleDocsOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(VehicleShippingOverviewViewModel)))
                {
                    await _navigator.Navigate<VehicleShippingOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(VehicleSubmitClaimViewModel)))
                {
                    await _navigator.Navigate<VehicleSubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(MortgageInterestViewModel)))
                {
                    await _navigator.Navigate<MortgageInterestViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PropertyInsuranceViewModel)))
                {
                    await _navigator.Navigate<PropertyInsuranceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RentalMobilePadViewModel)))
                {
                    await _navigator.Navigate<RentalMobilePadViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TaxesPropertySchoolViewModel)))
                {
                    await _navigator.Navigate<TaxesPropertySchoolViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // UtilitiesViewModel is a different type from the utilities eligibility, overview
                // and submit types above. It opens only when the draft returns this exact type.
                if (typeOfVm.Equals(typeof(UtilitiesViewModel)))
                {
                    await _navigator.Navigate<UtilitiesViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(PropertyMaintenanceViewModel)))
                {
                    await _navigator.Navigate<PropertyMaintenanceViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // TDRA and RTDRA each have eligibility, overview and submit types. The R-prefixed
                // ones are different types, so a TDRA page never opens for an RTDRA type, or the
                // reverse.
                if (typeOfVm.Equals(typeof(TDRAEligibilityViewModel)))
                {
                    await _navigator.Navigate<TDRAEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TDRAOverviewViewModel)))
                {
                    await _navigator.Navigate<TDRAOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(TDRASubmitClaimViewModel)))
                {
                    await _navigator.Navigate<TDRASubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RTDRAEligibilityViewModel)))
                {
                    await _navigator.Navigate<RTDRAEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RTDRAOverviewViewModel)))
                {
                    await _navigator.Navigate<RTDRAOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RTDRASubmitClaimViewModel)))
                {
                    await _navigator.Navigate<RTDRASubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // SEE has its own eligibility, overview and submit triplet, matched like the TDRA
                // ones above.
                if (typeOfVm.Equals(typeof(SEEEligibilityViewModel)))
                {
                    await _navigator.Navigate<SEEEligibilityViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SEEOverviewViewModel)))
                {
                    await _navigator.Navigate<SEEOverviewViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(SEESubmitClaimViewModel)))
                {
                    await _navigator.Navigate<SEESubmitClaimViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                // Last group. A type from GetTypeOfViewModel that appears nowhere in this method
                // leaves it with no navigation, after the step was already pushed.
                if (typeOfVm.Equals(typeof(CopyTransmittalViewModel)))
                {
                    await _navigator.Navigate<CopyTransmittalViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(CVPrepViewModel)))
                {
                    await _navigator.Navigate<CVPrepViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }

                if (typeOfVm.Equals(typeof(RegistrationNPAViewModel)))
                {
                    // For RegistrationNPAViewModel this await is the final statement reached. For
                    // any other matched type, the method finishes the remaining false checks and
                    // returns.
                    await _navigator.Navigate<RegistrationNPAViewModel, ClaimFlowParameter>(parameter, presentationBundle);
                }
            }
        }
    }
}
