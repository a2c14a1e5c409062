/*
 * Sets up a travel claim draft for a return trip to long-term storage: the constructor fixes the
 * flow id, category, starting step and move details, and OrderedStepsLookup maps each page's view
 * model type to its ClaimStep. Eligibility answers (household goods storage, whether the origin
 * and destination homes are furnished, and uploaded form receipts) move from an EligibilityModel
 * into UserFlowState.details through UpdateEligibility, and back out through GetEligibilityModel.
 * GetAttachmentsCount adds those form receipts to the receipts held on each expense.
 * UpdateTravellersIfNeeded replaces the traveller list with one selected traveller named from the
 * move profile.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTLTS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
    using Services.DTO.MoveProfile;
    using Web.Finance1Models;

    public class RTLTSDraftState : TravelDraftState
    {
        /// <summary>
        /// Holds the step list built on the first read of OrderedStepsLookup, so later reads return
        /// the same list instance.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;

        /// <summary>
        /// The base constructor runs first, and the body then writes into ClaimDraft, UserFlowState
        /// and UserFlowState.details with no null checks, so all three must already exist when
        /// base(moveId) returns.
        /// </summary>
        public RTLTSDraftState(int moveId)
            : base(moveId)
        {
            // Flow id and category use 17, the same value that ExpenseCategoryId returns.
            ClaimDraft.UserFlowId = 17;
            ClaimDraft.ClaimCategory = 17;

            // A new draft opens at the eligibility step, while StartingPageForProgressBar starts
            // counting progress from TravelOverview.
            UserFlowState.step = ClaimStep.Eligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.RETURN;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.RTLS;

            // These move details are fixed strings written on every new draft, whatever the move
            // id is.
            UserFlowState.details.moveType = "UNACCO";
            UserFlowState.details.moveName = "Unaccompanied";
            UserFlowState.name = "Return Trip to Long-term Storage";
        }

        public override string ShortName => "RTLTS";
        public override string LongName => TextSource.GetText("RETURN_TRIP_TO_LONG_TERM_STORAGE");
        /// <summary>
        /// Leave is never taken for this claim, so TookLeave is empty and modified travel dates are
        /// hidden.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        public override ClaimStep StartingPageForProgressBar => ClaimStep.TravelOverview;
        public override int ExpenseCategoryId => 17;

        public override int GetAttachmentsCount()
        {
            // Each null link in the chain makes the form count 0. For example, 2 forms plus
            // expenses with 3 receipts and with null receipts give 2 + 3 + 0 = 5.
            var count =
                UserFlowState
                    ?.details
                    ?.rtlsForms
                    ?.Count() ?? 0;
            count += UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0) ?? 0;
            return count;
        }
        /// <summary>
        /// The three eligibility answers are shown through ToYesNo; if details is missing, null is
        /// passed in.
        /// </summary>
        public string HaveHgAndEFormatted => ToYesNo(UserFlowState?.details?.haveHGANDE);
        public string IsOriginHomeFurnishedFormatted => ToYesNo(UserFlowState?.details?.isOriginHomeFurnished);
        public string IsDestinationHomeFurnishedFormatted => ToYesNo(UserFlowState?.details?.isDestinationHomeFurnished);

        /// <summary>
        /// Pairs run in flow order, from Type through the common-carrier pages, then the on-site
        /// expense pages, and end with TravelSubmission.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup => _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
        {
            #region Normal Steps

            new KeyValuePair<Type, ClaimStep>(typeof(Claimes.ClaimFlow.ClaimType.ClaimTypeViewModel), ClaimStep.Type),
            new KeyValuePair<Type, ClaimStep>(typeof(Claimes.ClaimFlow.ClaimCategory.ClaimCategoryViewModel), ClaimStep.Category),
            new KeyValuePair<Type, ClaimStep>(typeof(RtltsEligibilityViewModel), ClaimStep.Eligibility),
            new KeyValuePair<Type, ClaimStep>(typeof(Overview.RtltsOverviewViewModel), ClaimStep.TravelOverview),
            new KeyValuePair<Type, ClaimStep>(typeof(CarrierType.CarrierTypeViewModel), ClaimStep.TravelCarrierType),
            new KeyValuePair<Type, ClaimStep>(typeof(CarrierTravel.CarrierTravelViewModel), ClaimStep.TravelCarrier),

            new KeyValuePair<Type, ClaimStep>(typeof(RentalCar.RentalCarToDestExpenseViewModel), ClaimStep.TravelRentalCarToDest),
            new KeyValuePair<Type, ClaimStep>(typeof(Pmvp.PmvpComCarrierExpenseViewModel), ClaimStep.TravelPmvpComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(Claimes.PublicTransportation.PublicTransportationComCarrierViewModel), ClaimStep.TravelPublicTransportComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(TaxiService.TaxiServiceComCarrierViewModel), ClaimStep.TravelTaxiComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherTransportation.OtherTranComCarrierViewModel), ClaimStep.TravelOtherTranComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(RentalCar.RentalCarComCarrierViewModel), ClaimStep.TravelRentalCarComCarrier),

            #endregion
            #region OnSite Steps

            new KeyValuePair<Type, ClaimStep>(typeof(RentalCar.RentalCarOnSiteExpenseViewModel), ClaimStep.TravelRentalCarOnSite),
            new KeyValuePair<Type, ClaimStep>(typeof(Claimes.PublicTransportation.PublicTransportationOnSiteViewModel), ClaimStep.TravelPublicTransportOnSite),
            new KeyValuePair<Type, ClaimStep>(typeof(TaxiService.TaxiServiceOnSiteViewModel), ClaimStep.TravelTaxiOnSite),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherTransportation.OtherTranOnSiteViewModel), ClaimStep.TravelOtherTranOnSite),

            new KeyValuePair<Type, ClaimStep>(typeof(Pmvp.PmvpOnSiteExpenseViewModel), ClaimStep.TravelPmvpOnSite),
            new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFees.AdditionalFeesViewModel), ClaimStep.TravelAdditionalFees),
            new KeyValuePair<Type, ClaimStep>(typeof(Parking.ParkingExpenseViewModel), ClaimStep.TravelParking),
            new KeyValuePair<Type, ClaimStep>(typeof(Tolls.TollsExpenseViewModel), ClaimStep.TravelTolls),
            new KeyValuePair<Type, ClaimStep>(typeof(Gas.GasExpenseViewModel), ClaimStep.TravelGas),
            new KeyValuePair<Type, ClaimStep>(typeof(CommLodging.CommLodgingExpenseViewModel), ClaimStep.TravelCommLodging),
            new KeyValuePair<Type, ClaimStep>(typeof(RecreationalVehicle.RecVehicleViewModel), ClaimStep.TravelRecVehicle),
            new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodging.PrivateLodgingViewModel), ClaimStep.TravelPrivateLodging),
            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncidentals.MealsAndIncViewModel), ClaimStep.TravelMealsAndInc),
            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncidentals.MealsAndIncCustomViewModel), ClaimStep.TravelMealsAndIncCustom),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherExpense.OtherExpenseViewModel), ClaimStep.TravelOtherExpenses),

            #endregion

            new KeyValuePair<Type, ClaimStep>(typeof(SubmitClaim.RtltsSubmitClaimViewModel), ClaimStep.TravelSubmission),
        });

        /// <summary>
        /// Builds a new list on each call, with five carrier options in a fixed order, and looks up
        /// each title through TextSource when it is called.
        /// </summary>
        public override List<Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel>
            {
                new Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = CarrierTravel.CarrierTravel.PmvPassenger
                },

                new Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = CarrierTravel.CarrierTravel.PublicTransportation
                },

                new Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel {
                    Title = TextSource.GetText("CLAIMS_RENTALCAR"),
                    Type = CarrierTravel.CarrierTravel.RentalCar
                },

                new Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = CarrierTravel.CarrierTravel.TaxiService
                },

                new Claimes.ClaimFlow.CarrierTravel.CarrierTravelListModel {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = CarrierTravel.CarrierTravel.Other
                }
            };
        }

        /// <summary>
        /// Runs the base update first. Each answer is copied only when it is non-null, so a null
        /// answer keeps the value stored before. The form list, however, is always rebuilt from
        /// model.Receipts.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);
            if (model.HgeStorage != null)
            {
                UserFlowState.details.haveHGANDE = model.HgeStorage.Value;
            }
            if(model.IsOriginHomeFurnished != null)
            {
                UserFlowState.details.isOriginHomeFurnished = model.IsOriginHomeFurnished.Value;
            }

            if(model.IsDestinationHomeFurnished != null)
            {
                UserFlowState.details.isDestinationHomeFurnished = model.IsDestinationHomeFurnished.Value;
            }

            // Creates the list when it is missing, so the Clear below always has a list to act on.
            if(UserFlowState.details.rtlsForms == null)
            {
                UserFlowState.details.rtlsForms = new List<Web.Finance1Models.ClaimReceipt>();
            }

            // The old forms are dropped before the copy. If 3 forms were stored and the model
            // carries 1 receipt, 1 form remains; if Receipts is null, none remain.
            UserFlowState.details.rtlsForms.Clear();
            if(model.Receipts != null)
            {
                foreach(Web.Finance1Models.ClaimReceipt c in model.Receipts)
                {
                    UserFlowState.details.rtlsForms.Add(c);
                }
            }
        }
        /// <summary>
        /// Works the other way from UpdateEligibility: it adds the three stored answers and the
        /// form list to the model built by the base class.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var rv = base.GetEligibilityModel();
            rv.HgeStorage = UserFlowState.details.haveHGANDE;
            rv.IsOriginHomeFurnished = UserFlowState.details.isOriginHomeFurnished;
            rv.IsDestinationHomeFurnished = UserFlowState.details.isDestinationHomeFurnished;
            rv.Receipts = UserFlowState.details.rtlsForms;
            return rv;
        }

        /// <summary>
        /// Any existing travellers are thrown away and exactly one is set. Joining null parts gives
        /// an empty string around the space, so "Ana" and "Lee" give "Ana Lee", and a missing
        /// profile gives " ".
        /// </summary>
        public override void UpdateTravellersIfNeeded(MoveProfile moveProfile)
        {
            var travelerName = moveProfile?.BasicInfo?.FirstName + " " + moveProfile?.BasicInfo?.LastName;

            var traveler = new TravellersDetailSummary()
            {
                Name = travelerName, Type = 0, selected = true
            };

            UserFlowState.details.travellers = new List<TravellersDetailSummary> { traveler };
        }
    }
}
