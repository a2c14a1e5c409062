/*
 * Lets the user pick a service area. Prepare takes the incoming parameter or a new one, and Filter
 * queries matching areas and wraps each one for display. Tapping an item writes it back into that
 * same parameter object, publishes it in a SearchAreaMessage and closes the view.
 * ServiceAreaModelWrapper formats an area's city, area and province for list cells, and the back
 * command closes without publishing.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
    public class SearchAreaParameter
    {
        public ServiceAreaModel SearchArea { get; set; }
        public SearchAreaParameter()
        {
            // SearchArea starts as an empty model, so Prepare can read SearchArea.Area without a
            // null check.
            SearchArea = new ServiceAreaModel();
        }
    }

    public class SearchAreaViewModel : BaseViewModel<SearchAreaParameter>
    {
        private readonly ICommonService _commonService;
        private readonly ISupplierService _supplierService;
        private SearchAreaParameter _searchParameters;
        private List<ServiceAreaModel> _allServiceAreas;
        private List<ServiceAreaModelWrapper> _serviceAreas;
        private IMvxCommand<ServiceAreaModelWrapper> _itemClickCommand;

        private string _currentServiceArea;
        private bool _isDataLoaded;

        public SearchAreaViewModel(ICommonService commonService, ISupplierService supplierService)
        {
            _commonService = commonService;
            _supplierService = supplierService;
        }
        public override async Task Initialize()
        {
            await CompletedTask;
        }

        public override void Prepare(SearchAreaParameter parameters)
        {
            // A null parameter is replaced with a new one, so _searchParameters is set before
            // ItemClickCommand writes into it.
            _searchParameters = parameters ?? new SearchAreaParameter();
            CurrentServiceArea = _searchParameters.SearchArea.Area;
        }

        public string Title => "Search Area";

        public List<ServiceAreaModelWrapper> ServiceAreas
        {
            get { return _serviceAreas; }
            set
            {
                _serviceAreas = value;
                RaisePropertyChanged(() => ServiceAreas);
            }
        }

        public string CurrentServiceArea
        {
            get { return _currentServiceArea; }
            set
            {
                _currentServiceArea = value;
                RaisePropertyChanged(() => CurrentServiceArea);
            }
        }

        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            set
            {
                _isDataLoaded = true;
                RaisePropertyChanged(() => IsDataLoaded);
            }
        }
        public async Task Filter(string text)
        {
            // Each call replaces the whole list, wrapping every result with a reference back to
            // this view model.
            ServiceAreas = (await _commonService.GetServiceAreasByFilter(text)).Select(a=> new ServiceAreaModelWrapper(a,this)).ToList();
        }
        public async Task RefreshData()
        {
            IsDataLoaded = true;
        }

        public IMvxCommand<ServiceAreaModelWrapper> ItemClickCommand
        {
            get
            {
                return _itemClickCommand ?? (_itemClickCommand = new MvxCommand<ServiceAreaModelWrapper>(async (ServiceAreaModelWrapper item) =>
                {
                    // This changes the parameter object received in Prepare, so the caller's
                    // instance also holds the chosen area, and the message carries that same
                    // object.
                    _searchParameters.SearchArea = item.Item;
                    Messenger.Publish(new SearchAreaMessage(this) { Parameters = _searchParameters });
                    await Navigator.Close(this);
                }));
            }
        }
        IMvxCommand _backCommand;
        public IMvxCommand BackBtnClickCommand => _backCommand ?? (_backCommand = new MvxAsyncCommand(async () =>
        {
            await Navigator.Close(this);
        }));
    }

    public class ServiceAreaModelWrapper
    {
        ServiceAreaModel _dto;
        SearchAreaViewModel _viewModel;

        public ServiceAreaModelWrapper(ServiceAreaModel dto, SearchAreaViewModel viewModel)
        {
            _dto = dto;
            _viewModel = viewModel;
        }
        /// <summary>
        /// For example, City "Lyon", Area "North" and Province "Rhone" give "Lyon, North, Rhone"
        /// here and "Lyon, Rhone" from City below.
        /// </summary>
        public string ServiceArea => _dto.City + ", " + _dto.Area + ", " + _dto.Province;
        public string City => _dto.City + ", " + _dto.Province;
        public string Area => _dto.Area;
        public ServiceAreaModel Item => _dto;
    }
}
