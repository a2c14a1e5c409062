/*
 * Lists the suppliers already chosen for the current service type at the current location, and
 * lets the user add, contact or remove them. Initialize calls RefreshData, which reads every
 * service type of the move from the supplier service and keeps those whose location and service
 * type id match CurrentSupplierType. It then wraps their suppliers sorted by representative last
 * name. Removal starts at ConfirmRemoveSupplier, whose dialog callback runs RemoveSupplier; that
 * method writes the whole list back and closes the view. Each constructor call stores the new
 * instance in a static field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectedSuppliers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier;
using MvvmCross.Commands;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.WebBrowser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	public class SelectedSuppliersListViewModel : BaseViewModel
	{
		/// <summary>
		/// Overwritten by every constructor call, so it holds the most recently created instance.
		/// </summary>
		public static SelectedSuppliersListViewModel ViewModelInstance;
		private readonly ISupplierService _supplierService;
		private readonly IDialogService _dialogService;
		private readonly IMvxWebBrowserTask _webBrowser;
		private readonly IMvxComposeEmailTask _composeEmailTask;
		
		private string _title;
		private ObservableCollection<SelectedSupplierWrapper> _suppliers;

		public SelectedSuppliersListViewModel(ISupplierService supplierService, IDialogService dialogService, IMvxWebBrowserTask webBrowser,
			IMvxComposeEmailTask composeEmailTask)
		{
			ViewModelInstance = this;
			_supplierService = supplierService;
			_dialogService = dialogService;
			_webBrowser = webBrowser;
			_composeEmailTask = composeEmailTask;
		}

		public IMvxCommand AddSupplierCommand
		{
			get
			{
				// A new command is built on each read of the property; it opens the supplier
				// picker.
				return new MvxCommand(async () =>
				{
					await Navigator.Navigate<SelectSupplierViewModel>();
				});
			}
		}

		/// <summary>
		/// Expression-bodied, so every read creates a fresh command that closes this view.
		/// </summary>
		private IMvxCommand _backBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

		public IMvxCommand BackBtnClickCommand => _backBtnClickCommand;

		public string Title
		{
			get => _title;
			set
			{
				_title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		public ObservableCollection<SelectedSupplierWrapper> Suppliers
		{
			get => _suppliers;
			set
			{
				_suppliers = value;
				RaisePropertyChanged(() => Suppliers);
			}
		}

		public override async Task Initialize()
		{
			await RefreshData();
		}

		public void OpenBrowser(string url)
		{
			_webBrowser.ShowWebPage(url);
		}

		public void OpenEmail(string email)
		{
			_composeEmailTask.ComposeEmail(email);
		}

		public async Task RemoveSupplier(SupplierModel supplier)
		{
			// The sequence of steps is read, change the fresh copy, then write the whole list back
			// in one call.
			var supplierServiceTypes = await _supplierService.GetCurrentMoveSuppliersDone();
			//Other suppliers with the same service type
			var sameServiceTypes = supplierServiceTypes
				.Where(s => s.Location == _supplierService.CurrentSupplierType.Location &&
				            s.Type.ServiceTypeId == _supplierService.CurrentSupplierType.Type.ServiceTypeId).ToList();
			// When no other supplier is kept for the type, it is marked as not done before the
			// removal, so it shows as needing a supplier again.
			if (sameServiceTypes.SelectMany(s => s.Suppliers).All(s => s.Id == supplier.Id))
			{
				//If there is no other suppliers with the same service type
				//Mark the service type as to be selected
				_supplierService.CurrentSupplierType.IsDone = false;
				// The current type's flag is saved through its own call, separate from the bulk
				// write of the list below.
				await _supplierService.UpdateCurrentMoveSupplierDone(_supplierService.CurrentSupplierType);
				// Keeps the freshly read entry in step, so the list written back below carries the
				// same not-done flag. First needs at least one matching service type.
				sameServiceTypes.First().IsDone = false;
			}

			//Remove the supplier (the list was read afresh, so it holds its own copy of it)
			sameServiceTypes.First().Suppliers.RemoveAll(s => s.Id == supplier.Id);
			// Writes back the complete list read at the start, including the entries for other
			// locations and types.
			await _supplierService.UpdateCurrentMoveSuppliersDone(supplierServiceTypes);

			// The view closes after a removal, so the list is rebuilt when it is opened again.
			await Navigator.Close(this);
		}

		public Task ConfirmRemoveSupplier(SupplierModel supplier)
		{
			// The dialog call is not awaited; the removal happens later, inside the confirm
			// callback, only if the user accepts.
			_dialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),TextSource.GetText("SUPPLIER_REMOVEDLG"), 
			                                      TextSource.GetText("SUPPLIER_OKBTN"),TextSource.GetText("SUPPLIER_CANCELBTN"),
				async () =>
				{
					await RemoveSupplier(supplier);
				});
			// Returns at once, before the user has answered the dialog.
			return CompletedTask;
		}

		public async Task RefreshData()
		{
			// Each refresh reads afresh from the service, so it reflects any earlier add or
			// removal.
			var supplierServiceTypes = await _supplierService.GetCurrentMoveSuppliersDone();
			//Filter on only the service types from current supplier location
			var filteredData = supplierServiceTypes.Where(s => s.Location == _supplierService.CurrentSupplierType.Location)
				.ToList();
			// The query is deferred and runs when the ObservableCollection below copies it.
			// Suppliers from several matching entries are merged and sorted together, for example
			// last names "B" and "A" come out as "A", "B".
			var selectedSuppliers = filteredData
				.Where(s => s.Type.ServiceTypeId == _supplierService.CurrentSupplierType.Type.ServiceTypeId)
				.SelectMany(s => s.Suppliers)
				.OrderBy(s => s.RepresentativeLastName)
				.Select(s => new SelectedSupplierWrapper(s, this));
			// A new collection replaces the old one, so bindings get a single property change
			// rather than item events.
			Suppliers = new ObservableCollection<SelectedSupplierWrapper>(selectedSuppliers);
			// The title is the current service type's name, not localized here.
			Title = _supplierService.CurrentSupplierType.Type.Name;
		}
	}
}
