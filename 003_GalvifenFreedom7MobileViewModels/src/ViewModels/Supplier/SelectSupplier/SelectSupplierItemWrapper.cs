/*
 * Wraps one supplier record for display in the supplier picker list, with formatted name and
 * address text, a selection flag that notifies bound views, and commands. Each command hands its
 * work to the owning SelectSupplierViewModel given at construction, so the wrapper holds no
 * navigation or selection logic of its own. The participation flag passed to the constructor never
 * changes afterwards and is passed along when the supplier is selected.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier
{
    public class SelectSupplierItemWrapper : MvxNotifyPropertyChanged
    {
        private readonly SupplierModel _dtoModel;
        private readonly SelectSupplierViewModel _viewModel;


        public SelectSupplierItemWrapper(SupplierModel dtoModel, SelectSupplierViewModel viewModel, bool isParticipatedSupplier)
        {
            _dtoModel = dtoModel;
            _viewModel = viewModel;
            _IsParticipatedSupplier = isParticipatedSupplier;
        }

        /// <summary>
        /// Shares the parent view model's text source for localized text in the item's bindings.
        /// </summary>
        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public SupplierModel Item => _dtoModel;

        /// <summary>
        /// Joins first and last name with one space; a first name "A" and a last name "B" give "A
        /// B".
        /// </summary>
        public string Name => Item.RepresentativeFirstName + " " + Item.RepresentativeLastName;

        public string AddressInfo
        {
            get
            {
                // The first four parts are joined even when empty, so an empty city gives
                // "Address, , Province, PostalCode"; only the country is left off when it is null
                // or empty.
                var addressinfo = _dtoModel.Address + ", " + _dtoModel.City + ", " + _dtoModel.Province + ", "
                    + _dtoModel.PostalCode;
                if (String.IsNullOrEmpty(_dtoModel.Country))
                    return addressinfo;
                else
                    return addressinfo + ", " + _dtoModel.Country;
            }
        }

        private bool _IsParticipatedSupplier;
        public bool IsParticipatedSupplier => _IsParticipatedSupplier;

        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected; set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
        /// <summary>
        /// Each read of these command properties builds a new command, and every one of them only
        /// hands the stored supplier model to the parent view model.
        /// </summary>
        public IMvxCommand ShowSupplierDetailsCommand => new MvxCommand(async () =>
        {
            await _viewModel.ShowSupplierDetails(_dtoModel);
        });

        public IMvxCommand RemoveSupplierCommand => new MvxCommand(() =>
        {
            _viewModel.ConfirmRemoveSupplier(_dtoModel);
        });

        public IMvxCommand OpenMapsCommand => new MvxCommand(() =>
        {
            // Only the supplier's latitude and longitude are copied into the map request.
            LocationInfo locationInfo = new LocationInfo();
            locationInfo.Latitude = _dtoModel.Latitude;
            locationInfo.Longitude = _dtoModel.Longitude;
            _viewModel.OpenMaps(locationInfo);
        });

        public IMvxCommand SelectSupplierCommand => new MvxCommand(() =>
        {
            _viewModel.SetSelectedSupplier(_dtoModel, _IsParticipatedSupplier);
        });
    }
}
