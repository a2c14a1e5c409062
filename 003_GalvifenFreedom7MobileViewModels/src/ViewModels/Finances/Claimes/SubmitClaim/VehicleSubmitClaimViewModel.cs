/*
 * Prepares the submit summary for a vehicle claim. Refresh loads the move profile, the vehicle
 * intention list, the vehicle type list and the province list filtered by ProvinceCanadaId, and
 * then runs the base refresh. LoadAttributeLists turns the ids stored on each vehicle into
 * readable titles by looking them up in those lists, so it depends on them having been filled
 * first. Each vehicle gets its own card, and an other-services card always comes last. The
 * overview, destination and carrier sections are hidden.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Vehicle;
using MvvmCross;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class VehicleSubmitClaimViewModel : SubmitClaimViewModel
    {
        #region Properties

        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        /// <summary>
        /// The service is resolved from the MvvmCross container each time the property is read.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        #endregion

        #region Locals

        /// <summary>
        /// These three lists are filled in OnRefresh. LoadAttributeLists searches them by Id to
        /// show titles instead of codes.
        /// </summary>
        private List<DictionaryItem> _vehicleIntensions;
        private List<DictionaryItem> _vehicleTypes;
        private List<DictionaryItem> _vehicleProvincies;


        #endregion

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                if(AppSettings.CurrentMove != null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                // The three dictionary calls run one after another, and the base refresh starts
                // only once all have finished.
                _vehicleIntensions = await DictionaryService.Get("vehicleintensions");
                _vehicleTypes = await DictionaryService.Get("vehicletypes");
                // Only provinces under ProvinceCanadaId are loaded. A registration id outside that
                // set finds no title below.
                _vehicleProvincies = await DictionaryService.Get("provinces", ProvinceCanadaId);
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            ShowOverviewCard = false;

            ToDestinationVisible = false;

            ToCarrierVisible = false;
            // A null draft state or one of another type leaves the existing cards untouched,
            // although the flags above are already set.
            if (!(TravelDraftState is VehicleDraftState vehicleDraftState))
            {
                return;
            }
            AttributeLists.Clear();
            // With VehicleInfo null, no vehicle cards are built and only the other-services card
            // is added.
            if (vehicleDraftState.VehicleInfo != null)
            {
                foreach (var vehicle in vehicleDraftState.VehicleInfo)
                {
                    // Each vehicle card gets the same title, so cards are told apart only by their
                    // rows.
                    var overviewAttributeList = new AttributeListModel
                    {
                        Title = TextSource.GetText("Vehicle")
                    };
                    overviewAttributeList.Attributes.Clear();
                    overviewAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("PRA_VEHICLEINTENTION"),
                        Value = _vehicleIntensions.FirstOrDefault(x=>x.Id == vehicle.intention)?.Title
                    });
                    overviewAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("PRA_VEHICLEMODEL"),
                        Value = vehicle.makeModel
                    });
                    overviewAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("PRA_TYPEOFVEHICLE"),
                        Value = _vehicleTypes.FirstOrDefault(x=>x.Id == vehicle.typeOfVehicle)?.Title
                    });
                    // The registration row is added only when a province with that id exists and
                    // has a non-empty title. For example, an id missing from the list omits the
                    // row entirely.
                    if (!string.IsNullOrEmpty(_vehicleProvincies.FirstOrDefault(x => x.Id == vehicle.placeOfRegistration)?.Title))
                    {
                        overviewAttributeList.Attributes.Add(new AttributeModel
                        {
                            Attribute = TextSource.GetText("CLAIMS_VEHICLE_PLACE_OF_REGISTRATION"),
                            Value = _vehicleProvincies.FirstOrDefault(x => x.Id == vehicle.placeOfRegistration)?.Title
                        });
                    }
                    overviewAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("PRA_VEHICLEPLATENUMBER"),
                        Value = vehicle.plateNumber
                    });
                    // The comparison with "PERSON" is exact and case-sensitive. The VIN row and
                    // the blank separator row appear only for that type with a non-empty VIN.
                    if (vehicle.typeOfVehicle == "PERSON" && !string.IsNullOrEmpty(vehicle.vin))
                    {
                        overviewAttributeList.Attributes.Add(new AttributeModel
                        {
                            Attribute = TextSource.GetText("PRA_VIN"),
                            Value = vehicle.vin
                        });
                        overviewAttributeList.Attributes.Add(new AttributeModel
                        {
                            Attribute = "",
                            Value = System.Environment.NewLine
                        });
                    }
                    // The Any check keeps Last from throwing on an empty list. A trailing row
                    // whose label is an empty string, such as the separator added just above, is
                    // removed here.
                    if (overviewAttributeList.Attributes.Any() && overviewAttributeList.Attributes.Last().Attribute == string.Empty)
                    {
                        overviewAttributeList.Attributes.RemoveAt(overviewAttributeList.Attributes.Count-1);
                    }
                    AttributeLists.Add(overviewAttributeList);
                }
            }
            // The other-services card is appended after all vehicle cards, including when there
            // are none.
            var overviewAttributeListMiscExpenseToAdd = new AttributeListModel
            {
                Title = TextSource.GetText("OTHER_SERVICES_TITLE"),
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel {Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"), Value = vehicleDraftState.AnyMiscExpenseToAddFormatted}
                }
            };

            AttributeLists.Add(overviewAttributeListMiscExpenseToAdd);
        }
    }
}
