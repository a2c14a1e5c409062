/*
 * Shows two lists of suppliers for the current service type and location: the member's own and the
 * participating ones, both filtered by a search text. The search area starts from the move's
 * origin or destination area and can be changed through a message from the search area screen;
 * each change reloads both lists. A selection is kept as a supplier plus which list it came from,
 * and the assign command saves it with the service that matches that list. Two messenger
 * subscriptions are made in Initialize and dropped in ViewDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier
{
    /// <summary>
    /// Picks a supplier for the service type stored on the supplier service, in the search area of
    /// its location: the member's own suppliers, with an entry to add one, and the participating
    /// suppliers. Save assigns the picked supplier to the move.
    /// </summary>
    public class SelectSupplierViewModel : BaseViewModel
    {
        private readonly ISupplierService _supplierService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Raised with a location when a row asks to open maps; the view handles it.
        /// </summary>
        private readonly MvxInteraction<LocationInfo> _interaction = new MvxInteraction<LocationInfo>();
        /// <summary>
        /// Raised with true once a supplier is picked, so the view shows the save action.
        /// </summary>
        private readonly MvxInteraction<bool> _showSaveButtonInteraction = new MvxInteraction<bool>();
        private MvxSubscriptionToken _token;
        private MvxSubscriptionToken _duplicatesToken;
        /// <summary>
        /// The area used for both supplier queries; set on move init and replaced by each
        /// SearchAreaMessage.
        /// </summary>
        private ServiceAreaModel _searchArea;
        /// <summary>
        /// Unfiltered results of the last load, kept so that Search can filter again without a
        /// server call.
        /// </summary>
        private List<SupplierModel> _mySupplierList = new List<SupplierModel>();
        private List<SupplierModel> _participatedSupplierList = new List<SupplierModel>();
        private List<SelectSupplierGroup> _mySuppliers;
        private List<SelectSupplierGroup> _participatedSuppliers;
        /// <summary>
        /// Kept so that a reload applies the same filter again.
        /// </summary>
        private string _searchText = "";
        private SupplierModel _selected;
        /// <summary>
        /// The same Id can appear in both lists, so a selection is identified by the Id together
        /// with this flag.
        /// </summary>
        private bool _selectedIsParticipated;

        public SelectSupplierViewModel(ISupplierService supplierService, IDialogService dialogService)
        {
            _supplierService = supplierService;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Read from the supplier service on every access, so the title, queries and assignment all
        /// use the type stored there.
        /// </summary>
        private MoveSupplierServiceTypeModel Type => _supplierService.CurrentSupplierType;

        public string Title => TextSource.GetText("SUPPLIER_SELECT") + " " + Type.Type.Name;

        public IMvxInteraction<LocationInfo> Interaction => _interaction;

        public IMvxInteraction<bool> ShowSaveButtonInteraction => _showSaveButtonInteraction;

        public List<SelectSupplierGroup> MySuppliers
        {
            get => _mySuppliers;
            set => SetProperty(ref _mySuppliers, value);
        }

        public List<SelectSupplierGroup> ParticipatedSuppliers
        {
            get => _participatedSuppliers;
            set => SetProperty(ref _participatedSuppliers, value);
        }

        public override async Task Initialize()
        {
            // A new area from the search area screen replaces the current one and reloads both
            // lists.
            _token = Messenger.Subscribe<SearchAreaMessage>(async message =>
            {
                _searchArea = message.Parameters.SearchArea;
                await LaunchServAction(RefreshData);
            });
            // A supplier being created that matches the member's own is not saved again: the
            // matches are offered on the list of existing suppliers instead.
            _duplicatesToken = Messenger.Subscribe<DuplicateSuppliersMessage>(async message =>
            {
                // With no matches the sender gets true and goes on saving.
                if (!message.Suppliers.Any())
                {
                    message.Completion.TrySetResult(true);
                    return;
                }
                // The matches are stored for the supplier list screen, the sender gets false, and
                // then the creating screen is closed and the list is opened.
                AppSettings.ExistingSuppliers = message.Suppliers;
                message.Completion.TrySetResult(false);
                await Navigator.Close((IMvxViewModel)message.Sender);
                await Navigator.Navigate<SupplierListViewModel>();
            });
            await MonitorAppSettings();
        }

        /// <summary>
        /// The search starts in the service area of the move at the type's location.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            // Origin types search the origin service area and all others the destination area; a
            // missing area id becomes 0.
            var areaId = Type.Location == SupplierLocation.Origin ? cpk.OriginServiceAreaId : cpk.DestinationServiceAreaId;
            _searchArea = new ServiceAreaModel { ServiceAreaId = areaId ?? 0 };
            return LaunchServAction(RefreshData);
        }

        /// <summary>
        /// A supplier created meanwhile is picked as soon as the list shows again.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            var created = _supplierService.ToBeSelected;
            if (created != null)
            {
                // Cleared before the reload, so the new supplier is picked only once.
                _supplierService.ToBeSelected = null;
                await LaunchServAction(RefreshData);
                // A created supplier is the member's own, so it is selected with the participating
                // flag false.
                SetSelectedSupplier(created, false);
            }
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            Messenger.Unsubscribe<SearchAreaMessage>(_token);
            Messenger.Unsubscribe<DuplicateSuppliersMessage>(_duplicatesToken);
        }

        private async Task RefreshData()
        {
            // The member's own suppliers are queried with the location as an int; the
            // participating ones are not.
            _mySupplierList = await _supplierService.GetNPSuppliers(cpk.MoveId, _searchArea.ServiceAreaId, Type.Type.ServiceTypeId, (int)Type.Location);
            _participatedSupplierList = await _supplierService.GetSuppliers(cpk.MoveId, _searchArea.ServiceAreaId, Type.Type.ServiceTypeId);
            // Reapplies the current filter and selection to the fresh lists.
            Search(_searchText);
        }

        /// <summary>
        /// Shows the suppliers whose name holds the text, ignoring case; an empty text shows all.
        /// </summary>
        public void Search(string text)
        {
            // A null text counts as empty. IndexOf with an empty string returns 0, so every row
            // passes the filter.
            _searchText = text ?? "";
            // Each wrapper gets its selection state from _selected and the list flag. For example,
            // "ab" keeps a supplier named "Cab Movers".
            List<SelectSupplierItemWrapper> Wrap(List<SupplierModel> suppliers, bool participated) => suppliers
                .Select(s => new SelectSupplierItemWrapper(s, this, participated) { IsSelected = s.Id == _selected?.Id && participated == _selectedIsParticipated })
                .Where(w => w.Name.IndexOf(_searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();

            // Only the member's own group carries the add entry and its command.
            MySuppliers = new List<SelectSupplierGroup>
            {
                new SelectSupplierGroup(Wrap(_mySupplierList, false), TextSource.GetText("SUPPLIER_MY"), true, AddSupplierCommand)
            };
            ParticipatedSuppliers = new List<SelectSupplierGroup>
            {
                new SelectSupplierGroup(Wrap(_participatedSupplierList, true), TextSource.GetText("SUPPLIER_PARTICIPATING"))
            };
        }

        /// <summary>
        /// A new command object is returned on every get.
        /// </summary>
        public IMvxCommand AddSupplierCommand => new MvxAsyncCommand(() => Navigator.Navigate<CreateSupplierViewModel>());

        public IMvxCommand SearchAreaCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<SearchAreaViewModel, SearchAreaParameter>(new SearchAreaParameter { SearchArea = _searchArea }));

        public Task ShowSupplierDetails(SupplierModel supplier)
        {
            return Navigator.Navigate<SupplierDetailsViewModel, SupplierModel>(supplier);
        }

        public void OpenMaps(LocationInfo locationInfo)
        {
            _interaction.Raise(locationInfo);
        }

        /// <summary>
        /// The member's own supplier is deleted once the user confirms.
        /// </summary>
        public void ConfirmRemoveSupplier(SupplierModel supplier)
        {
            _dialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("SUPPLIER_DELETEDLG"),
                TextSource.GetText("SUPPLIER_OKBTN"), TextSource.GetText("SUPPLIER_CANCELBTN"),
                async () => await LaunchServAction(async () =>
                {
                    // Deleting and reloading run inside one service action, so the lists reload
                    // only after the delete returns.
                    await _supplierService.UnassignAndDeleteNPSupplier(cpk.MoveId, supplier.Id, (int)Type.Location);
                    await RefreshData();
                }));
        }

        /// <summary>
        /// Marks the supplier as the one to save and shows the save action.
        /// </summary>
        public void SetSelectedSupplier(SupplierModel supplier, bool isParticipatedSupplier)
        {
            _selected = supplier;
            _selectedIsParticipated = isParticipatedSupplier;
            // MySuppliers and ParticipatedSuppliers must already be loaded. The existing wrappers
            // are updated in place, without rebuilding the groups.
            foreach (var item in MySuppliers.Concat(ParticipatedSuppliers).SelectMany(g => g))
            {
                item.IsSelected = item.Item.Id == supplier.Id && item.IsParticipatedSupplier == isParticipatedSupplier;
            }
            _showSaveButtonInteraction.Raise(true);
        }

        /// <summary>
        /// Assigns the picked supplier for the type and location, tells the services screen to
        /// reload and closes.
        /// </summary>
        public IMvxCommand AssignSupplierCommand => new MvxAsyncCommand(async () =>
        {
            // _selected is set by SetSelectedSupplier, which is also the step that shows the save
            // action.
            var assignment = new MoveSupplierModel
            {
                SupplierId = _selected.Id,
                SupplierLocation = (int)Type.Location,
                ServiceTypeID = Type.Type.ServiceTypeId
            };
            // A participating supplier is assigned with AssignSupplier and the member's own with
            // AssignNPSupplier.
            await LaunchServAction(() => _selectedIsParticipated
                ? _supplierService.AssignSupplier(cpk.MoveId, assignment)
                : _supplierService.AssignNPSupplier(cpk.MoveId, assignment));
            // The screen closes and the services screen is told to reload only when the service
            // call succeeded.
            if (ServiceSucceeded)
            {
                Messenger.Publish(new SupplierServicesMessage(this));
                await Navigator.Close(this);
            }
        });
    }
}
