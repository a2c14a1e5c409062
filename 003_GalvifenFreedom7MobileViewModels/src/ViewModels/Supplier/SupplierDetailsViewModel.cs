/*
 * Shows one supplier passed in through Prepare, with commands to open its website, show its
 * coordinates on a web map, start an email, open a details menu and open the move info screen.
 * Prepare must run before HasWebSite, AddressInfo, Name or the commands are read, since they all
 * dereference the stored model. Initialize then sets the title from the supplier service's current
 * type; the model itself is never reloaded here.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SupplierDetailsMenu;
using MvvmCross.Commands;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.WebBrowser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	public class SupplierDetailsViewModel : BaseViewModel<SupplierModel>
	{
		private string _title;
		private SupplierModel _dto;
		private readonly ISupplierService _supplierService;
		private readonly IMvxWebBrowserTask _webBrowser;
		private readonly IMvxComposeEmailTask _composeEmailTask;
		private IMvxCommand _backCommand;
		private IMvxCommand _showMenuCommand;
		
		/// <summary>
		/// Created once per instance by the field initializer and shared by every read of
		/// ShowMoveInfoMenu.
		/// </summary>
		private IMvxCommand _showMoveInfoMenu = new MvxAsyncCommand(()=> Navigator.Navigate<MoveInfoViewModel>());
		
		public SupplierDetailsViewModel(ISupplierService supplierService, IMvxWebBrowserTask webBrowser, IMvxComposeEmailTask composeEmailTask)
		{
			_supplierService = supplierService;
			_webBrowser = webBrowser;
			_composeEmailTask = composeEmailTask;
		}
		
		public override void Prepare(SupplierModel dto)
		{
			// Goes through the property so a change notification is raised for SupplierDto.
			SupplierDto = dto;
		}

		public override async Task Initialize()
		{
			await RefreshData();
		}

		public string Title
		{
			get => _title;
			set
			{
				_title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		public SupplierModel SupplierDto
		{
			get => _dto;
			set
			{
				_dto = value;
				RaisePropertyChanged(() => SupplierDto);
			}
		}

		/// <summary>
		/// Reads through SupplierDto, which is backed by the same field as _dto.
		/// </summary>
		public bool HasWebSite => !string.IsNullOrEmpty(SupplierDto.WebSiteUrl);

		public string AddressInfo
		{
			get
			{
				// Empty parts still keep their commas; with an empty or null Country the text ends
				// at the postal code, otherwise ", Country" is appended.
				var info = $"{_dto.Address}, {_dto.City}, {_dto.Province}, {_dto.PostalCode}";
				if (!string.IsNullOrEmpty(_dto.Country))
					info += $", {_dto.Country}";
				return info;
			}
		}

		/// <summary>
		/// First and last names joined by one space; a missing first name leaves a leading space.
		/// </summary>
		public string Name => $"{_dto.RepresentativeFirstName} {_dto.RepresentativeLastName}";

		public IMvxCommand OpenBrowserCommand
		{
			get
			{
				return new MvxCommand(
					() =>
					{
						// Does nothing when there is no web address.
						if (string.IsNullOrEmpty(_dto.WebSiteUrl))
							return;
						var url = _dto.WebSiteUrl.StartsWith("http://") || _dto.WebSiteUrl.StartsWith("https://")
							          ? _dto.WebSiteUrl
							          : "http://" + _dto.WebSiteUrl;
						_webBrowser.ShowWebPage(url);
					});
			}
		}

		public IMvxCommand OpenGoogleMapsOnWebCommand
		{
			get
			{
				return new MvxCommand(
					() =>
					{
						// Latitude and longitude are inserted exactly as stored into the "ll"
						// query parameter of a Google Maps web link.
						var url = $"https://maps.google.com/?ll={_dto.Latitude},{_dto.Longitude}";
						_webBrowser.ShowWebPage(url);
					});
			}
		}

		public IMvxCommand OpenEmailCommand
		{
			get
			{
				return new MvxCommand(
					() =>
					{
						_composeEmailTask.ComposeEmail(_dto.Email);
					});
			}
		}


		public async Task RefreshData()
		{
			Title = _supplierService.CurrentSupplierType.Type.Name;
			// Awaiting an already completed task, so the method finishes synchronously.
			await CompletedTask;
		}

		/// <summary>
		/// Built on first read and cached for later reads.
		/// </summary>
		public IMvxCommand BackBtnClickCommand => _backCommand ?? (_backCommand = new MvxAsyncCommand(async () =>
		{
			await Navigator.Close(this);
		}));

		public IMvxCommand ShowMenuCommand =>
			_showMenuCommand ?? (_showMenuCommand = new MvxAsyncCommand(async () =>
			{
				// Hands the current supplier model to the menu view model as its navigation
				// parameter.
				await Navigator.Navigate<SupplierDetailsMenuViewModel, SupplierModel>(SupplierDto);
			}));

		public IMvxCommand ShowMoveInfoMenu => _showMoveInfoMenu;
	}
}
