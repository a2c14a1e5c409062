/*
 * Drives the address part of a claim eligibility step. It loads the current move's profile, fills
 * a LocationOfDependantModel with either the destination property address or the principal
 * residence, and fills its country and province lookups. OnRefresh runs first and does the setup
 * in a fixed order: profile, model, address fields, country list, province list, validation rules.
 * Only after that does it set _canValidate, so field changes can start validation. The country and
 * province handlers write the chosen ids into the shared _moveProfile, and
 * UpdateMoveProfileIfNeeded later sends that object to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
	public abstract class LocationOfDependantEligibilityViewModel : BaseTravelEligibilityViewModel
	{
		/// <summary>
		/// The service is resolved from the IoC container on each access, not stored.
		/// </summary>
		private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
		/// <summary>
		/// True while InitializeCountry fills the country list, so OnCountrySelected skips
		/// reloading provinces; InitializeProvince loads them from the profile instead.
		/// </summary>
		private bool _initializingCountryLookup;
		/// <summary>
		/// True while UpdateProvinces replaces the province list; ValidationPropertyChanged returns
		/// false meanwhile, so the reselection does not trigger validation.
		/// </summary>
		private bool _updatingProvinceLookup;
		protected List<DictionaryItem> _countryDictionary;
		/// <summary>
		/// The profile loaded in OnRefresh; the selection handlers change its ids in place, and
		/// UpdateMoveProfileIfNeeded saves this same object.
		/// </summary>
		protected Services.DTO.MoveProfile.MoveProfile _moveProfile;

		/// <summary>
		/// Null when the profile or its BasicInfo is missing; ValidationPropertyChanged treats null
		/// as false.
		/// </summary>
		private bool? _showLocationOfDependant;
		private bool _isDestinationAddress;
		private LocationOfDependantModel _locationOfDependant;

		/// <summary>
		/// Subclasses return true to set up, validate and save the address section even when
		/// ShowLocationOfDependant is not true.
		/// </summary>
		public virtual bool AlwaysShowLocationOfDependant => false;

		public bool? ShowLocationOfDependant
		{
			get => _showLocationOfDependant;
			set
			{
				_showLocationOfDependant = value;
				RaisePropertyChanged(() => ShowLocationOfDependant);
			}
		}
		/// <summary>
		/// Chooses the destination property address over the principal residence; it must be set
		/// before OnRefresh, which copies it into the new model.
		/// </summary>
		public bool IsDestinationAddress
		{
			get => _isDestinationAddress;
			set
			{
				_isDestinationAddress = value;
				RaisePropertyChanged(() => IsDestinationAddress);
			}
		}
		public LocationOfDependantModel LocationOfDependant
		{
			get => _locationOfDependant;
			set
			{
				_locationOfDependant = value;
				RaisePropertyChanged(() => LocationOfDependant);
			}
		}

		public LocationOfDependantEligibilityViewModel(IDialogService dialogService) : base(dialogService) { }

		protected override async Task OnRefresh()
		{
			// With refresh blocked, nothing is reloaded and only the base refresh runs.
			if (_blockRefresh)
			{
				await base.OnRefresh();
				return;
			}
			try
			{
				IsBusy = true;
				if (AppSettings.CurrentMove != null)
				{
					Services.DTO.MoveProfile.MoveProfile mp = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
					_moveProfile = mp;

					if (TravelDraftState != null)
					{
						TravelDraftState.SetMoveTypeByName(_moveProfile?.BasicInfo?.MoveType);
					}

					// Destination mode shows the section whatever the profile flag says.
					ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;
					if (IsDestinationAddress)
						ShowLocationOfDependant = true;

					LocationOfDependant = new LocationOfDependantModel(_moveProfile)
					{
						IsDestinationAddress = IsDestinationAddress
					};

					if (IsDestinationAddress)
					{
						LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("PRA_DESTDETAILPAGE");
					}
					else
					{
						LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE");
					}
					// Origin, destination and move type are shown read-only. A city "Ottawa" and
					// province "ON" give "Ottawa, ON"; a null city gives ", ON".
					LocationOfDependant.OriginEnabled = false;
					LocationOfDependant.DestinationEnabled = false;
					LocationOfDependant.MoveTypeEnabled = false;
					LocationOfDependant.OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince;
					LocationOfDependant.DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;
					LocationOfDependant.MoveType = _moveProfile?.BasicInfo?.MoveType;

					// Edits to the model's fields reach ValidateEligibility through this handler.
					LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;


					if (ShowLocationOfDependant == true || AlwaysShowLocationOfDependant)
					{
						// The residence follows the mode, so a destination page prefills from the
						// destination property address.
						var residence = LocationOfDependant.IsDestinationAddress ? _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress : _moveProfile.MoveDetails.PrincipalResidence;

						if (residence != null)
						{
							LocationOfDependant.PrincipalAddress = residence.Address;
							LocationOfDependant.City = residence.City;
							LocationOfDependant.PostalCode = residence.PostalCode;
						}


						// Countries load first, with province reloads suppressed, then provinces
						// load for the country id taken from the profile.
						await InitializeCountry();
						await InitializeProvince();
						AddLocationOfDependantValidationRules();
					}
				}
			}
			finally
			{
				// Busy is cleared even when loading throws; the exception then skips the steps
				// below.
				IsBusy = false;
			}
			RefreshEligibilityFromDraft();
			// Validation is enabled only now, so property changes raised during setup above do
			// nothing in ValidateEligibility.
			_canValidate = true;
			await base.OnRefresh();
		}

		public override void ViewAppearing()
		{
			// The view model's own PropertyChanged also feeds the handler, so its properties with
			// one of the five field names trigger validation too.
			PropertyChanged += LocationOfDependant_PropertyChanged;

			base.ViewAppearing();
		}

		public override void ViewDisappearing()
		{
			PropertyChanged -= LocationOfDependant_PropertyChanged;
			base.ViewDisappearing();
		}

		/// <summary>
		/// All rules are evaluated each time, but errors are copied only for the named field, or
		/// for all five when the name is empty. A key with no error yields a default pair whose
		/// Value is null, so that field counts as valid. Example: "City" empty sets CityError and
		/// IsValidCity false and leaves the other fields' messages as they were.
		/// </summary>
		protected override void ValidateEligibility(string propertyName)
		{
			if (_canValidate)
			{
				var hasErrors = Validate() == false;
				if (hasErrors)
				{
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("PrincipalAddress"))
					{
						var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("PrincipalAddress"));
						LocationOfDependant.AddressError = error.Value;
						LocationOfDependant.IsValidAddress = string.IsNullOrEmpty(error.Value);
					}

					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("City"))
					{
						var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("City"));
						LocationOfDependant.CityError = error.Value;
						LocationOfDependant.IsValidCity = string.IsNullOrEmpty(error.Value);
					}

					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("PostalCode"))
					{
						var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("PostalCode"));
						LocationOfDependant.PostalCodeError = error.Value;
						LocationOfDependant.IsValidPostalCode = string.IsNullOrEmpty(error.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("SelectedProvince"))
					{
						var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("SelectedProvince"));
						LocationOfDependant.ProvinceError = error.Value;
						LocationOfDependant.IsValidProvince = string.IsNullOrEmpty(error.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("SelectedCountry"))
					{
						var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("SelectedCountry"));
						LocationOfDependant.CountryError = error.Value;
						LocationOfDependant.IsValidCountry = string.IsNullOrEmpty(error.Value);
					}
				}
				else
				{
					// With no errors anywhere, every message is cleared and every field is marked
					// valid, whatever field changed.
					LocationOfDependant.AddressError = string.Empty;
					LocationOfDependant.CityError = string.Empty;
					LocationOfDependant.PostalCodeError = string.Empty;
					LocationOfDependant.ProvinceError = string.Empty;
					LocationOfDependant.CountryError = string.Empty;
					LocationOfDependant.IsValidCountry = LocationOfDependant.IsValidProvince = LocationOfDependant.IsValidPostalCode = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidAddress = true;
				}
				// Lets the Next button re-check whether it can run after every validation pass.
				NextCommand?.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Saves only when the address section is in use; otherwise it reports success without
		/// calling the service. The result is ServiceSucceeded after LaunchServAction runs the
		/// update.
		/// </summary>
		protected async Task<bool> UpdateMoveProfileIfNeeded()
		{
			if (ShowLocationOfDependant == true || AlwaysShowLocationOfDependant)
			{
				await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile));

				return ServiceSucceeded;
			}

			return true;
		}

		private void AddLocationOfDependantValidationRules()
		{
			// Each of the five fields gets a required rule, and its message comes from the text
			// source.
			Validator.AddRequiredRule(() => LocationOfDependant.PrincipalAddress, TextSource.GetText("SUPPLIER_ADDRESSREQUIRED"));
			Validator.AddRequiredRule(() => LocationOfDependant.City, TextSource.GetText("MOVEPROFILE_CITYREQUIRED"));
			Validator.AddRequiredRule(() => LocationOfDependant.PostalCode, TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
			Validator.AddRequiredRule(() => LocationOfDependant.SelectedProvince, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
			Validator.AddRequiredRule(() => LocationOfDependant.SelectedCountry, TextSource.GetText("PLEASE_SELECT_COUNTRY"));
		}

		private void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (ValidationPropertyChanged(e.PropertyName))
			{
				ValidateEligibility(e.PropertyName);
			}
		}

		public virtual bool ValidationPropertyChanged(string propertyName)
		{
			// True only when the section is shown, provinces are not being reloaded and the name
			// is one of the five address fields.
			return (ShowLocationOfDependant ?? false) && !_updatingProvinceLookup && (propertyName.Equals("SelectedCountry")
				|| propertyName.Equals("SelectedProvince")
				|| propertyName.Equals("PrincipalAddress")
				|| propertyName.Equals("City")
				|| propertyName.Equals("PostalCode"));
		}

		private async Task InitializeProvince()
		{
			// For the destination address the profile's country id is used as is. For the
			// principal residence an empty id falls back to ProvinceCanadaId. An empty result
			// loads no provinces.
			string countryId = LocationOfDependant.IsDestinationAddress
				? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId
				: (!string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId)
					? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId
					: ProvinceCanadaId);

			List<DictionaryItem> provinceDictionary = !string.IsNullOrEmpty(countryId)
				? await _dictionaryService.Get("provinces", countryId)
					: new List<DictionaryItem>();

			LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
				provinceDictionary.Select(x => new DictionaryItemStringModel(x)),
				OnProvinceSelected);

			// The province is preselected by matching the profile's id; it stays null when no item
			// matches.
			var provinceIdInProfile = LocationOfDependant.IsDestinationAddress
				? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.ProvinceId
				: _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;

			LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
		}

		private async Task InitializeCountry()
		{
			try
			{
				// The flag is reset in finally, so a failed country lookup does not leave province
				// reloads suppressed.
				_initializingCountryLookup = true;

				_countryDictionary = await _dictionaryService.Get("countries");

				LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(
					_countryDictionary.Select(x => new DictionaryItemStringModel(x)),
					OnCountrySelected);

				var countryIdInProfile = LocationOfDependant.IsDestinationAddress
					? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId
					: _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;

				// The country is preselected by the profile's id, or null when none matches.
				LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
			}
			finally
			{
				_initializingCountryLookup = false;
			}
		}
		/// <summary>
		/// Keeps the model and the profile's address for the current mode pointing at the same
		/// province id.
		/// </summary>
		private void OnProvinceSelected(DictionaryItemStringModel item)
		{
			LocationOfDependant.SelectedProvince = item;
			if (LocationOfDependant.IsDestinationAddress)
			{
				_moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceId = item.Id;
			}
			else
			{
				_moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
			}
		}
		public virtual void OnCountrySelected(DictionaryItemStringModel item)
		{
			// Writes the country id into the profile's address for the current mode. Outside
			// initialization it then reloads provinces for that country.
			LocationOfDependant.SelectedCountry = item;
			if (LocationOfDependant.IsDestinationAddress)
			{
				_moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.CountryId = item.Id;
			}
			else
			{
				_moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;
			}
			if (!_initializingCountryLookup)
				UpdateProvinces(item.Id);
		}
		private async Task UpdateProvinces(string SelectedCountryId)
		{
			try
			{
				// Set before the lookup so that no validation runs while the list and its
				// selection are replaced.
				_updatingProvinceLookup = true;
				List<DictionaryItem> provinceDictionary = await _dictionaryService.Get("provinces", SelectedCountryId);

				LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
					provinceDictionary.Select(x => new DictionaryItemStringModel(x)),
					OnProvinceSelected);
				// A new country preselects its first province, or nothing when the list is empty,
				// and OnProvinceSelected is called for it so the profile holds the same id.
				LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces.FirstOrDefault();
			}
			finally
			{
				_updatingProvinceLookup = false;
			}
		}
	}
}
