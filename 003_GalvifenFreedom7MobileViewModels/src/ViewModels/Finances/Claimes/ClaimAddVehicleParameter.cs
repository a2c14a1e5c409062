/*
 * Carries vehicle types into the vehicle picker and, inside its save message, the available list
 * together with the chosen types.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimAddVehicleParameter
    {
        public List<DictionaryItem> AvailableVehicleTypes { get; set; }
        public List<DictionaryItem> SelectedVehicleTypes { get; set; }
    }
}
