using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectedSuppliers
{
    /// <summary>
    /// One picked supplier in the selected list; its commands hand the work to the list view model.
    /// </summary>
    public class SelectedSupplierWrapper
    {
        private readonly SupplierModel _dto;
        private readonly SelectedSuppliersListViewModel _viewModel;

        public SelectedSupplierWrapper(SupplierModel dto, SelectedSuppliersListViewModel viewModel)
        {
            _dto = dto;
            _viewModel = viewModel;
        }

        /// <summary>
        /// The representative's name, as the other supplier rows show it.
        /// </summary>
        public string Name => $"{_dto.RepresentativeFirstName} {_dto.RepresentativeLastName}";

        public IMvxCommand RemoveSupplierCommand => new MvxAsyncCommand(() => _viewModel.ConfirmRemoveSupplier(_dto));

        public IMvxCommand OpenEmailCommand => new MvxCommand(() => _viewModel.OpenEmail(_dto.Email));

        public IMvxCommand OpenBrowserCommand => new MvxCommand(() => _viewModel.OpenBrowser(_dto.WebSiteUrl));
    }
}
