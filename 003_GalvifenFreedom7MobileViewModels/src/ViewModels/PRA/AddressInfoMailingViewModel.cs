/*
 * Wraps AddressInfoViewModel in a separate type. Both constructors forward their arguments
 * straight to the base and run no code of their own.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AddressInfoMailingViewModel : AddressInfoViewModel
    {
        public AddressInfoMailingViewModel(AddressInfo address, IServicesOwner serviceOwner) : base(address, serviceOwner)
        {
        }
        
        /// <summary>
        /// Every argument, including isOptional with its default of false, reaches the base
        /// constructor in the same order.
        /// </summary>
        public AddressInfoMailingViewModel(AddressInfo address, List<DictionaryItemStringModel> countries, IServicesOwner serviceOwner, bool isOptional = false) : base(address, countries, serviceOwner, isOptional)
        {
        }
    }
}
