/*
 * Provides another subclass of AddressInfoViewModel with two pass-through constructors. All state
 * and logic stay in the base class.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AddressInfoRenterViewModel : AddressInfoViewModel
    {
        public AddressInfoRenterViewModel(AddressInfo address, IServicesOwner serviceOwner) : base(address, serviceOwner)
        {
        }

        /// <summary>
        /// If isOptional is left out, the base constructor is called with false. The countries list
        /// is forwarded without change.
        /// </summary>
        public AddressInfoRenterViewModel(AddressInfo address, List<DictionaryItemStringModel> countries, IServicesOwner serviceOwner, bool isOptional = false) : base(address, countries, serviceOwner, isOptional)
        {
        }
    }
}
