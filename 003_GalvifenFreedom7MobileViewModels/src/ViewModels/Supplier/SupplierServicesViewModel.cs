/*
 * Lists the supplier service types for one move and one location, origin or destination, and sends
 * taps on to the screens for picking or viewing suppliers. Prepare reads the location from
 * AppSettings and picks the title. The current-move callbacks then copy AppSettings.CurrentMove
 * and call RefreshData, which filters the fetched service types by that location and wraps each
 * one for display. A SupplierServicesMessage triggers the same refresh until ViewDestroy
 * unsubscribes. ShowSelectSupplier and ViewSelectedSuppliers store the chosen type on the shared
 * supplier service before navigating.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
    public partial class SupplierServicesViewModel : BaseViewModel
    {
        /// <summary>
        /// Points at the most recently constructed instance; each constructor call overwrites it.
        /// </summary>
        public static SupplierServicesViewModel ViewModelInstance;
        private readonly ISupplierService _supplierService;
        private SupplierLocation _location;
        /// <summary>
        /// Held so the subscription can be removed in ViewDestroy; MvvmCross messenger
        /// subscriptions are weak by default and stay alive only while this token is referenced.
        /// </summary>
        private MvxSubscriptionToken _token;
        private IMvxCommand<SupplierServiceItemWrapper> _itemClickCommand;
        private string _title;
        /// <summary>
        /// This and _backBtnClickCommand build a new command on every read.
        /// </summary>
        private IMvxCommand _showMoveInfoMenu => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfo.MoveInfoViewModel>());
        private IMvxCommand _backBtnClickCommand
        {
            get
            {
                return new MvxAsyncCommand(
                                () => Navigator.Close(this));
            }
        }

        private ObservableCollection<SupplierServiceItemWrapper> _services;
        public MoveChooserItem CurrentMove { get => _currentMove; set => SetProperty(ref _currentMove, value); }
        public String Title { get => _title; set { _title = value; RaisePropertyChanged(() => Title); } }
        public ObservableCollection<SupplierServiceItemWrapper> Services { get => _services; set { _services = value; RaisePropertyChanged(() => Services); } }
        public IMvxCommand BackBtnClickCommand => _backBtnClickCommand;
        public IMvxCommand ShowMoveInfoMenu => _showMoveInfoMenu;
        /// <summary>
        /// Created once; it only runs the tapped item's own ViewSuppliersCommand, so a null item
        /// would throw here.
        /// </summary>
        public IMvxCommand<SupplierServiceItemWrapper> ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = new MvxCommand<SupplierServiceItemWrapper>((item) =>
                                                                     {
                                                                         item.ViewSuppliersCommand.Execute();
                                                                     }));

        public Task ShowSelectSupplier(MoveSupplierServiceTypeModel type)
        {
            // The type is stored on the service before navigating, so it is already in place when
            // the next screen starts.
            _supplierService.CurrentSupplierType = type;
            return Navigator.Navigate<SelectSupplierViewModel>();
        }

        public Task ViewSelectedSuppliers(MoveSupplierServiceTypeModel type)
        {
            _supplierService.CurrentSupplierType = type;
            return Navigator.Navigate<SelectedSuppliersListViewModel>();
        }

        public SupplierServicesViewModel(ISupplierService supplierService)
        {
            ViewModelInstance = this;
            _supplierService = supplierService;

            // The handler refreshes the list for every message, whatever its content.
            _token = Messenger.Subscribe<SupplierServicesMessage>(async message => await OnMessage(message));
        }
        public override void Prepare()
        {
            _location = AppSettings.CurrentSupplierLocation;
            // Only the destination location shows the destination title; every other location
            // value falls through to the origin title.
            if (_location == SupplierLocation.Destination)
            {

                Title = TextSource.GetText("SUPPLIER_DESTINATIONADDRESS");
            }
            else
            {
                Title = TextSource.GetText("SUPPLIER_ORIGINADDRESS");
            }
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            // Pairs with the subscription made in the constructor.
            Messenger.Unsubscribe<SupplierServicesMessage>(_token);
        }
        protected override Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            // The first load runs RefreshData directly, while later move changes go through
            // LaunchServAction.
            return RefreshData();
        }

        protected override async Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            await LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// Fetches the move's service types and keeps only those for the location captured in
        /// Prepare, so Prepare must run first.
        /// </summary>
        public async Task RefreshData()
        {
            // CurrentMove must already be set, which the current-move callbacks do before calling
            // this method.
            var serviceTypes = await _supplierService.GetServiceTypes(CurrentMove.MoveId);

            // With _location set to Destination, for example, origin service types are dropped.
            // The whole collection is replaced, which raises one Services change rather than one
            // event per item.
            Services = new ObservableCollection<SupplierServiceItemWrapper>(serviceTypes
            .Where(s => s.Location == _location)
            .Select(s => new SupplierServiceItemWrapper(s, this)));
        }

        private async Task OnMessage(SupplierServicesMessage message)
        {

            await RefreshData();
        }
    }
}
