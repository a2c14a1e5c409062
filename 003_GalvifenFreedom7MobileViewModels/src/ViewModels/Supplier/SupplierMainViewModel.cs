/*
 * Offers the move's origin and destination as two entries from which the user chooses where to
 * look for suppliers. Initialize calls MonitorAppSettings; the init and change hooks copy
 * AppSettings.CurrentMove into CurrentMove and rebuild the entries through LaunchServAction.
 * Choosing an entry, through either SelectCommand or the entry's own LabelClickCommand, stores its
 * location in AppSettings.CurrentSupplierLocation before navigating to SupplierServicesViewModel.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	public class SupplierMainViewModel : BaseViewModel
	{

		private SupplierItemViewModel[] _suppliers;
		private IMvxAsyncCommand<SupplierItemViewModel> _selectCommand;
		/// <summary>
		/// Backed by the base class field _currentMove; SetProperty updates it and raises the
		/// change notification.
		/// </summary>
		public MoveChooserItem CurrentMove
		{
			get => _currentMove;
			set
			{
				SetProperty(ref _currentMove, value);
			}
		}

		public string Title => TextSource.GetText("SUPPLIER_SUPPLIERSTITLE");
		public SupplierItemViewModel[] Suppliers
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
			await MonitorAppSettings(true);
		}

		protected override async Task OnCurrentMoveSettingInit()
		{
			CurrentMove = AppSettings.CurrentMove;
			// The init and change hooks do the same work; one wraps RefreshData in a lambda and
			// the other passes it directly.
			await LaunchServAction(async () =>
			{
				await RefreshData();
			}, false);
		}
		
		protected override async Task OnCurrentMoveSettingChanged()
		{
			CurrentMove = AppSettings.CurrentMove;
			await LaunchServAction(RefreshData, false);
		}

		public async Task RefreshData()
		{
			// Address is not set, so that property stays null for both entries.
			var originItem = new SupplierItemViewModel(CurrentMove)
			{
				Name = TextSource.GetText("SUPPLIER_ORIGINADDRESS"),
				City = CurrentMove.OriginCity,
				Province = CurrentMove.OriginProvince,
				ZipCode = CurrentMove.OriginZipCode,
				Country = CurrentMove.OriginCountry,
				Location = SupplierLocation.Origin
			};
			
			var destinationItem = new SupplierItemViewModel(CurrentMove)
			{
				Name = TextSource.GetText("SUPPLIER_DESTINATIONADDRESS"),
				City = CurrentMove.DestinationCity,
				Province = CurrentMove.DestinationProvince,
				ZipCode = CurrentMove.DestinationZipCode,
				Country = CurrentMove.DestinationCountry,
				Location = SupplierLocation.Destination
			};

			// Always exactly two entries, origin first and destination second.
			Suppliers = new SupplierItemViewModel[] { originItem, destinationItem };
			await CompletedTask;
		}
		
		public IMvxAsyncCommand<SupplierItemViewModel> SelectCommand
		{
			get
			{
				if (_selectCommand == null)
				{
					// Built once and cached; the chosen entry's location is stored before
					// navigation so it is set when the services screen opens.
					_selectCommand = new MvxAsyncCommand<SupplierItemViewModel>(async (item) =>
					{
						AppSettings.CurrentSupplierLocation = item.Location;
						await Navigator.Navigate<SupplierServicesViewModel>();
					});
				}
				return _selectCommand;
			}
		}
	}

	/// <summary>
	/// One entry in the origin/destination list, holding the move's address fields for one side.
	/// </summary>
	public class SupplierItemViewModel
	{
		private readonly MoveChooserItem _move;
		private IMvxAsyncCommand _labelClickCommand;
		/// <summary>
		/// Resolved from the MvvmCross IoC provider when the entry is created, since the
		/// constructor takes only the move.
		/// </summary>
		private readonly IMvxNavigationService _navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
		public SupplierItemViewModel (MoveChooserItem move)
		{
			_move = move;
		}

		/// <summary>
		/// Text is an alias for Name.
		/// </summary>
		public string Text => Name;
		public MoveChooserItem Move => _move;
		public string Name { get; set; }

		private string _address;
		private string _city;
		private string _province;
		private string _zipCode;
		public string Country { get; set; }

		public string Province
		{
			// Each address getter returns the stored value passed through AddComma, while the
			// setter stores it unchanged.
			get => _province.AddComma();
			set => _province = value;
		}

		public string ZipCode
		{
			get => _zipCode.AddComma();
			set => _zipCode = value;
		}

		public string City
		{
			get => _city.AddComma();
			set => _city = value;
		}

		public string Address
		{
			get => _address.AddComma();
			set => _address = value;
		}

		public SupplierLocation Location { get; set; }

		/// <summary>
		/// Three lines: city; province and zip code with a trailing space; country. Name and
		/// Address are not part of it.
		/// </summary>
		public string Info => $"{City}{Environment.NewLine}{Province} {ZipCode} {Environment.NewLine}{Country}";
		
		public IMvxAsyncCommand LabelClickCommand
		{
			get
			{
				if (_labelClickCommand == null)
				{
					// Built once and cached; it does the same as the parent's SelectCommand, using
					// this entry's own location.
					_labelClickCommand = new MvxAsyncCommand(async () =>
					{
						AppSettings.CurrentSupplierLocation = Location;
						await _navigator.Navigate<SupplierServicesViewModel>();
					});
				}
				return _labelClickCommand;
			}
		}
	}
}
