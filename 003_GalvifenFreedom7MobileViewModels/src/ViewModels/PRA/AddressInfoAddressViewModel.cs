/*
 * Declares a view model that adds no members to AddressInfoViewModel; each constructor passes its
 * arguments unchanged to the matching base constructor.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AddressInfoAddressViewModel : AddressInfoViewModel
    {

        public AddressInfoAddressViewModel(AddressInfo address, IServicesOwner serviceOwner) : base(address, serviceOwner)
        {
        }
        
        /// <summary>
        /// When the caller omits isOptional, the base receives false. The countries list is handed
        /// to the base as given.
        /// </summary>
        public AddressInfoAddressViewModel(AddressInfo address, List<DictionaryItemStringModel> countries, IServicesOwner serviceOwner, bool isOptional = false) : base(address, countries, serviceOwner, isOptional)
        {
        }
    }
}
