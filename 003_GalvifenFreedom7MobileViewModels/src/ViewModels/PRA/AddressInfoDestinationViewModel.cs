/*
 * Subclasses AddressInfoViewModel with nothing added, so every field, property and behaviour of an
 * instance comes from the base type.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AddressInfoDestinationViewModel : AddressInfoViewModel
    {
        /// <summary>
        /// Calls the base constructor that takes only the address and the services owner.
        /// </summary>
        public AddressInfoDestinationViewModel(AddressInfo address, IServicesOwner serviceOwner) : base(address, serviceOwner)
        {
        }
        
        /// <summary>
        /// Takes the same arguments as the shorter constructor plus a countries list and an
        /// isOptional flag, which defaults to false.
        /// </summary>
        public AddressInfoDestinationViewModel(AddressInfo address, List<DictionaryItemStringModel> countries, IServicesOwner serviceOwner, bool isOptional = false) : base(address, countries, serviceOwner, isOptional)
        {
        }
    }
}
