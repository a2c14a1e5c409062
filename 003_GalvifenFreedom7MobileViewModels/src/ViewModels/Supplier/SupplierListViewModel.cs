/*
 * Lets the user pick one of the existing suppliers and attach it to the current service type at
 * the current location. SupplierListViewModel fills its list from AppSettings.ExistingSuppliers
 * when its current-move hook runs, after Initialize has called MonitorAppSettings. Each supplier
 * is wrapped in a SupplierListItemWrapper, which formats it for display and routes its select,
 * email and browser commands back to the owning view model. Selecting adds the supplier to the
 * matching service type only when it is not already there, marks that type done, saves, and then
 * closes the view in either case.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	/// <summary>
	/// Display wrapper for one supplier row; it keeps a reference to its owning list view model and
	/// sends every action through it.
	/// </summary>
	public class SupplierListItemWrapper
	{
		private SupplierListViewModel _viewModel;
		private SupplierModel _dto;
		/// <summary>
		/// Borrows the owner's localized text source.
		/// </summary>
		private IMvxLanguageBinder TextSource => _viewModel.TextSource;

		public SupplierListItemWrapper(SupplierModel dto, SupplierListViewModel viewModel)
		{
			_dto = dto;
			_viewModel = viewModel;
		}

		/// <summary>
		/// First and last names joined by one space.
		/// </summary>
		public string Name => $"{_dto.RepresentativeFirstName} {_dto.RepresentativeLastName}";
		public bool HasWebSite => !string.IsNullOrEmpty(_dto.WebSiteUrl);

		public string AddressInfo
		{
			get
			{
				// Empty parts keep their commas; Country is appended only when it is not empty.
				var info = $"{_dto.Address}, {_dto.City}, {_dto.Province}, {_dto.PostalCode}";
				if (!string.IsNullOrEmpty(_dto.Country))
					info += $", {_dto.Country}";
				return info;
			}
		}

		public SupplierModel Item => _dto;

		public MvxAsyncCommand SelectSupplierCommand
		{
			// A new command is created on each read; it hands this row's model to the owner's
			// SelectSupplier.
			get { return new MvxAsyncCommand(async () => { await _viewModel.SelectSupplier(_dto); }); }
		}

		public IMvxCommand OpenEmailCommand
		{
			get
			{
				return new MvxCommand(() => { _viewModel.OpenEmail(_dto.Email); });
			}
		}

		public IMvxCommand OpenBrowserCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					// Rows without a web address do nothing.
					if (string.IsNullOrEmpty(_dto.WebSiteUrl))
						return;
					var url = _dto.WebSiteUrl.StartsWith("http://") || _dto.WebSiteUrl.StartsWith("https://")
						? _dto.WebSiteUrl
						: "http://" + _dto.WebSiteUrl;
					_viewModel.OpenBrowser(url);
				});
			}
		}
	}
	public class SupplierListViewModel : BaseViewModel
	{
		/// <summary>
		/// Set by every constructor call, so it refers to the most recently created instance.
		/// </summary>
		public static SupplierListViewModel ViewModelInstance;

		private string _title;
		private ObservableCollection<SupplierListItemWrapper> _suppliers;
		private readonly IMvxWebBrowserTask _webBrowser;
		private readonly IMvxComposeEmailTask _composeEmailTask;
		private readonly ISupplierService _supplierService;

		public SupplierListViewModel(ISupplierService supplierService, IMvxWebBrowserTask webBrowser, IMvxComposeEmailTask composeEmailTask)
		{
			ViewModelInstance = this;
			_supplierService = supplierService;
			_webBrowser = webBrowser;
			_composeEmailTask = composeEmailTask;
		}

		public override async Task Initialize()
		{
			// The list is loaded from the current-move hook below, not directly here.
			await MonitorAppSettings(true);
		}

		protected override async Task OnCurrentMoveSettingInit()
		{
			// _currentMove is a base class field.
			_currentMove = AppSettings.CurrentMove;
			await RefreshData();
		}

		public ObservableCollection<SupplierListItemWrapper> Suppliers
		{
			get => _suppliers;
			set
			{
				_suppliers = value;
				RaisePropertyChanged(() => Suppliers);
			}
		}

		public string Label => TextSource.GetText("SUPPLIER_SELECTEXISTING");
		public string Title
		{
			get => _title;
			set
			{
				_title = value;
				RaisePropertyChanged(() => Title);
			}
		}
		
		
		public void OpenBrowser(string url)
		{
			_webBrowser.ShowWebPage(url);
		}

		public void OpenEmail(string email)
		{
			_composeEmailTask.ComposeEmail(email);
		}

		public async Task RefreshData()
		{
			var locationText = _supplierService.CurrentSupplierType.Type.Name;
			// The title is the localized "select" text, a space, then the current service type's
			// name.
			Title = TextSource.GetText("SUPPLIER_SELECT") +  " " + locationText;
			var existingSuppliers = AppSettings.ExistingSuppliers;
			// When ServiceSucceeded is false the Suppliers property is left as it was, which is
			// null on the first load.
			if (ServiceSucceeded)
			{

				// Every existing supplier is listed; no filtering by type or location is done
				// here.
				Suppliers = new ObservableCollection<SupplierListItemWrapper>(existingSuppliers.Select(r => new SupplierListItemWrapper(r, this)));
			}

			await CompletedTask;
		}

		public async Task SelectSupplier(SupplierModel supplier)
		{
			var supplierTypes = await _supplierService.GetCurrentMoveSuppliersDone();
			// Finds the service type entry for the current location and service type id.
			var serviceType = supplierTypes.FirstOrDefault(s =>
				s.Location == _supplierService.CurrentSupplierType.Location &&
				s.Type.ServiceTypeId == _supplierService.CurrentSupplierType.Type.ServiceTypeId);

			// Duplicates are detected by Id; when the supplier is already attached, nothing is
			// changed or saved.
			var findEquivalent = serviceType.Suppliers.FirstOrDefault(s => s.Id == supplier.Id);
			if (findEquivalent == null)
			{
				//If the supplier type is not already marked
				//Mark it, and the current supplier as the selected one for it
				_supplierService.CurrentSupplierType.IsDone = true;
				// The current type's done flag is saved through its own call before the list
				// itself is written.
				await _supplierService.UpdateCurrentMoveSupplierDone(_supplierService.CurrentSupplierType);

				// Adds the passed instance itself to the entry of the freshly read list.
				serviceType.Suppliers.Add(supplier);
				serviceType.IsDone = true;
				// Writes back the whole list, including entries for other locations and types.
				await _supplierService.UpdateCurrentMoveSuppliersDone(supplierTypes);
			}

			//Close the view
			await Navigator.Close(this);
		}
	}
}
