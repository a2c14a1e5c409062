/*
 * Builds the page list for the HHT claim flow. The constructor loads an HHTDraftState from the
 * draft and derives dates, rental-car fees, dependants and the international flag into the shared
 * parameter. BuildPageNodes then lists the fixed leading pages and an overview node. Once the
 * saved step is past the overview, it also adds the overview's sub-pages and the trailing expense
 * and submit pages. The sub-pages are picked from the user's saved flow details (transport, fees,
 * lodging, meals, dependant care and other services). Some groups are attached to a parent step
 * that an earlier group must already have added, so the order of the calls in
 * CreateOverviewPageNode matters.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class HHTFlowBuilder : FlowBuilder
    {
        public HHTFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // The draft state must load the user flow state from the draft before expenses are
            // refreshed and before any of the reads below. Every later property depends on
            // UserFlowState being filled.
            DraftState = new HHTDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // Dates are copied only when both travel start and end are set. If only one of them is
            // set, the parameter keeps its previous dates.
            if (TravelDraftState.TravelStart.HasValue)
            {
                if (TravelDraftState.TravelEnd.HasValue)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            }

            // Rental-car fees apply when a rental car is used either to reach the destination or
            // on site. A null onSite block counts as no on-site rental car.
            Parameter.AddRentalCarFees = DraftState.UserFlowState.details.toDestination == ToDestination.rc ||
                                         DraftState.UserFlowState.details.onSite?.rc == true;

            // True when any traveller has Type 1. A null travellers list gives false.
            Parameter.HasDependents = DraftState.UserFlowState.details.travellers?.Any(x => x.Type == 1) == true;

            SetIsInternational();
        }

        /// <summary>
        /// Returns the pages in navigation order: five fixed pages, then the overview node. Two
        /// more pages follow only after the user's saved step has gone past the overview. For
        /// example, a draft saved at the travellers step yields six nodes, and one saved beyond the
        /// overview yields eight.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            var pages = new List<PageNode>();
            var step = DraftState.UserFlowState.step;

            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(EligibilityViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherConsViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(TravellersViewModel))));

            pages.Add(CreateOverviewPageNode());

            if (DraftState.IsStepAfterViewModelType(typeof(HhtOverviewViewModel), step))
            {
                pages.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pages.Add(new PageNode(DraftState.GetClaimStep(typeof(HhtSubmitClaimViewModel))));
            }
            return pages;
        }

        /// <summary>
        /// Creates the overview node. Its sub-pages are filled only when the saved step is past the
        /// overview, so an earlier draft gets an empty overview node.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;

            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(HhtOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(HhtOverviewViewModel), step))
            {
                // The destination and on-site steps go in first. The carrier-travel and
                // additional-fees steps they may add are used below as parents for the carrier
                // pages and the fee pages.
                pageNode.AddPagesInCurrentPage(GetDestinationAndOnSiteSteps());

                // Carrier pages are attached under the carrier-travel step, which
                // GetDestinationAndOnSiteSteps adds only when toDestination is ct. That is the
                // same condition checked here.
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct &&
                    DraftState.UserFlowState.details.toCarrier != null)
                {
                    var carrierTypes = new List<ClaimStep>();

                    if (DraftState.UserFlowState.details.toCarrier.pp)
                    {
                        carrierTypes.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.pv)
                    {
                        carrierTypes.Add(DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.pt)
                    {
                        carrierTypes.Add(DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ts)
                    {
                        carrierTypes.Add(DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ot)
                    {
                        carrierTypes.Add(DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));
                    }

                    // Nothing is attached when no carrier flag is set.
                    if (carrierTypes.Any())
                    {
                        pageNode.AddPagesToStep(carrierTypes,
                            DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                    }
                }

                // Parking, tolls and gas pages are attached under the additional-fees step only
                // when at least one fee flag is set.
                var additionalFees = GetAdditionalFeesSteps();

                if (additionalFees.Any())
                {
                    pageNode.AddPagesToStep(additionalFees, DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }

                pageNode.AddPagesInCurrentPage(GetLodgingSteps());

                // This uses the same condition under which GetLodgingSteps adds the ask page, so
                // the pages below have a parent to attach to. With a separate room, a dependants'
                // lodging expense page follows the main one.
                if (DraftState.UserFlowState.details.lodging.co && Parameter.HasDependents)
                {
                    var commLodgingSteps = new List<ClaimStep>();
                    if (DraftState.UserFlowState.details.separateRoom)
                    {
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingDepExpenseViewModel)));
                    }
                    else
                    {
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                    }

                    pageNode.AddPagesToStep(commLodgingSteps, DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }

                var mIandPrDetailsViewType = new List<ClaimStep>();
                // The custom meals page is used when the travel state asks to override, or when
                // fullMeals is false. A null TravelDraftState or an unset override falls back to
                // checking fullMeals.
                if (TravelDraftState?.OverrideAndNavigateToCustomMeals == true ||
                    DraftState.UserFlowState.details.fullMeals == false)
                {
                    mIandPrDetailsViewType.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                }
                else
                {
                    mIandPrDetailsViewType.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                }

                pageNode.AddPagesInCurrentPage(mIandPrDetailsViewType);

                if (DraftState.UserFlowState.details.datesModified)
                {
                    var expChangeFeeType = new List<ClaimStep>();
                    expChangeFeeType.Add(DraftState.GetClaimStep(typeof(ChangeFeeExpenseViewModel)));
                    pageNode.AddPagesInCurrentPage(expChangeFeeType);
                }

                if (DraftState.UserFlowState.details.dependantCare)
                {
                    var dependantCareType = new List<ClaimStep>();
                    dependantCareType.Add(DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                    pageNode.AddPagesInCurrentPage(dependantCareType);
                }

                // Both the commercial and the private care branch attach their care page plus the
                // transport-arrangement page under the type-of-care step. That step is added above
                // only when dependantCare is set.
                if (DraftState.UserFlowState.details.depCareType == DependantCareType.co)
                {
                    var commDepCareType = new List<ClaimStep>();
                    commDepCareType.Add(DraftState.GetClaimStep(typeof(CommDepCareViewModel)));
                    commDepCareType.Add(DraftState.GetClaimStep(typeof(TptArrangeViewModel)));

                    pageNode.AddPagesToStep(commDepCareType, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }
                else if (DraftState.UserFlowState.details.depCareType == DependantCareType.pr)
                {
                    var personalDepCareType = new List<ClaimStep>();
                    personalDepCareType.Add(DraftState.GetClaimStep(typeof(PrivateDependentCareViewModel)));
                    personalDepCareType.Add(DraftState.GetClaimStep(typeof(TptArrangeViewModel)));

                    pageNode.AddPagesToStep(personalDepCareType, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }

                // The transport page hangs under the transport-arrangement step, which only the co
                // and pr branches above add.
                if (DraftState.UserFlowState.details.depCareTransport)
                {
                    var deptCareTransportType = new List<ClaimStep>();
                    deptCareTransportType.Add(DraftState.GetClaimStep(typeof(TptDependentCareViewModel)));
                    pageNode.AddPagesToStep(deptCareTransportType, DraftState.GetClaimStep(typeof(TptArrangeViewModel)));
                }

                if (DraftState.UserFlowState.details.petBoarding)
                {
                    var petBoardingType = new List<ClaimStep>();
                    petBoardingType.Add(DraftState.GetClaimStep(typeof(PetBoardingViewModel)));
                    pageNode.AddPagesInCurrentPage(petBoardingType);
                }

                if (DraftState.UserFlowState.details.commServices)
                {
                    var phoneFaxIntType = new List<ClaimStep>();
                    phoneFaxIntType.Add(DraftState.GetClaimStep(typeof(PhoneFaxIntViewModel)));
                    pageNode.AddPagesInCurrentPage(phoneFaxIntType);
                }
            }

            return pageNode;
        }

        /// <summary>
        /// Several lodging kinds can be chosen at once, and their steps come in the order
        /// commercial, RV, private. Commercial lodging leads to the ask page when there are
        /// dependants, and otherwise goes straight to the expense page.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            var steps = new List<ClaimStep>();

            if (DraftState.UserFlowState.details.lodging.co)
            {
                if (Parameter.HasDependents)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                else
                {
                    steps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                }
            }
            if (DraftState.UserFlowState.details.lodging.rv)
            {
                steps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }
            if (DraftState.UserFlowState.details.lodging.pr)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }

            return steps;
        }

        /// <summary>
        /// Returns at most one to-destination group chosen by toDestination, then one step for each
        /// on-site flag that is set. A null onSite block adds nothing.
        /// </summary>
        private List<ClaimStep> GetDestinationAndOnSiteSteps()
        {
            var steps = new List<ClaimStep>();

            // Carrier travel produces both the carrier-type and the carrier-travel step. The
            // carrier-travel step is later the parent of the per-carrier pages.
            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));

            }
            else if (DraftState.UserFlowState.details.toDestination == ToDestination.pv)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }
            else if (DraftState.UserFlowState.details.toDestination == ToDestination.rc)
            {
                steps.Add(DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }

            if (DraftState.UserFlowState.details.onSite?.rc == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.onSite?.pv == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PmvOnSiteExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.onSite?.pp == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.onSite?.ts == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            }
            if (DraftState.UserFlowState.details.onSite?.pt == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            }
            if (DraftState.UserFlowState.details.onSite?.ot == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
            }

            // The additional-fees step is added at most once, for a rental car or a private
            // vehicle used either way. For example, toDestination rc with on-site pv yields
            // RentalCarToDest, PmvOnSite and then AdditionalFees once.
            if (DraftState.UserFlowState.details.toDestination == ToDestination.rc ||
                DraftState.UserFlowState.details.onSite?.rc == true)
            {
                steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }
            else if (DraftState.UserFlowState.details.onSite?.pv == true ||
                     DraftState.UserFlowState.details.toDestination == ToDestination.pv)
            {
                steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }

            return steps;
        }
        /// <summary>
        /// Returns the fee pages in the order parking, tolls, gas. An empty list makes the caller
        /// skip attaching them.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            var steps = new List<ClaimStep>();

            if (DraftState.UserFlowState.details.fees.pa)
            {
                steps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.to)
            {
                steps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.ga)
            {
                steps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));
            }

            return steps;
        }
    }
}
