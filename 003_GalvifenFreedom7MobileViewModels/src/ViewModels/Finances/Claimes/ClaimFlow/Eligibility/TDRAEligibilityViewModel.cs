/*
 * Backs a claim eligibility screen that collects six dates, an appraised value, the origin address
 * and, when the move profile says dependants live in a third location, a second address. OnRefresh
 * loads the move profile, builds both address models, fills their country and province lists, adds
 * address rules, then lays draft values over the profile values. Property changes from the date,
 * money and address models all go to ValidateEligibility, which copies MvvmValidation errors onto
 * each model and refreshes NextCommand. Next and Back write the fields to the draft, push address
 * and appraisal changes into the shared move profile, save the draft and navigate.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.FinanceModels;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
	/// <summary>
	/// The third-location flag is read when the view is refreshed, so rules, lists and saved fields
	/// follow that flag's value at that moment.
	/// </summary>
	public class TDRAEligibilityViewModel : BaseTravelEligibilityViewModel
	{
		#region Backing fields 
		/// <summary>
		/// Set while country lists are built or a draft country is restored, so the
		/// country-selected handlers do not start their own province reload.
		/// </summary>
		private bool _initializingCountryLookup;
		/// <summary>
		/// Set while a province list is being replaced; ValidationPropertyChanged ignores address
		/// changes while it is true, so preselecting the new list's first entry does not trigger
		/// validation.
		/// </summary>
		private bool _updatingProvinceLookup;
		/// <summary>
		/// Fetched in OnRefresh; the selection handlers write country and province IDs into its
		/// PrincipalResidence, and UpdateMoveProfileIfNeeded sends it back through the service.
		/// </summary>
		private Services.DTO.MoveProfile.MoveProfile _moveProfile;
		/// <summary>
		/// Copied from the profile's LocatedInThirdLocation: true means a separate dependant
		/// address is shown and validated. Both false and null are treated as "origin is the
		/// residence", except where a handler tests explicitly for false.
		/// </summary>
		private bool? _showLocationOfDependant;
		private LocationOfDependantModel _locationOfDependant;
		private LocationOfDependantModel _originAddress;
		private DateModel _possessionDate, _listingDate, _packDate, _loadDate, _cleanDate, _appraisalDate;
		private MoneyModel _appraisedValue;
		#endregion

		/// <summary>
		/// Resolved from the MvvmCross container on every access, not cached.
		/// </summary>
		private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
		public bool? ShowLocationOfDependant
		{
			get => _showLocationOfDependant;
			set
			{
				_showLocationOfDependant = value;
				RaisePropertyChanged(() => ShowLocationOfDependant);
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

		public LocationOfDependantModel OriginAddress
		{
			get => _originAddress;
			set
			{
				_originAddress = value;
				RaisePropertyChanged(() => OriginAddress);
			}
		} 
		public DateModel PossessionDate
		{
			get => _possessionDate;
			set => SetProperty(ref _possessionDate, value);
		}
		public DateModel ListingDate
		{
			get => _listingDate;
			set => SetProperty(ref _listingDate, value);
		}
		public DateModel PackDate
		{
			get => _packDate;
			set => SetProperty(ref _packDate, value);
		}
		public DateModel LoadDate
		{
			get => _loadDate;
			set => SetProperty(ref _loadDate, value);
		}
		public DateModel CleanDate
		{
			get => _cleanDate;
			set => SetProperty(ref _cleanDate, value);
		}
		public DateModel AppraisalDate
		{
			get => _appraisalDate;
			set => SetProperty(ref _appraisalDate, value);
		}
		public MoneyModel AppraisedValue
		{
			get => _appraisedValue;
			set => SetProperty(ref _appraisedValue, value);
		}

		/// <summary>
		/// Every model starts with IsValid = true so no error styling shows before the first
		/// validation. The handlers are attached after all seven models are assigned, so
		/// OnPropertyChanged can compare the sender against every one of them.
		/// </summary>
		public TDRAEligibilityViewModel(IDialogService dialogService) : base(dialogService)
		{
			PossessionDate = new DateModel(dialogService) { IsValid = true };
			ListingDate = new DateModel(dialogService) { IsValid = true };
			PackDate = new DateModel(dialogService) { IsValid = true };
			LoadDate = new DateModel(dialogService) { IsValid = true };
			CleanDate = new DateModel(dialogService) { IsValid = true };
			AppraisalDate = new DateModel(dialogService) { IsValid = true };
			AppraisedValue = new MoneyModel() { IsValid = true };

			PossessionDate.PropertyChanged += OnPropertyChanged;
			ListingDate.PropertyChanged += OnPropertyChanged;
			PackDate.PropertyChanged += OnPropertyChanged;
			LoadDate.PropertyChanged += OnPropertyChanged;
			CleanDate.PropertyChanged += OnPropertyChanged;
			AppraisalDate.PropertyChanged += OnPropertyChanged;
			AppraisedValue.PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// Turns the sender into the rule key that ValidateEligibility filters on. A sender
		/// matching none of the seven models leaves an empty name, and ValidateEligibility treats
		/// an empty name as "refresh every field".
		/// </summary>
		void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var propertyName = string.Empty;
			if (sender == PossessionDate)
			{
				propertyName = "PossessionDate";
			}
			else if (sender == ListingDate)
			{
				propertyName = "ListingDate";
			}
			else if (sender == AppraisedValue)
			{
				propertyName = "AppraisedValue";
			}
			else if (sender == PackDate)
			{
				propertyName = "PackDate";
			}
			else if (sender == LoadDate)
			{
				propertyName = "LoadDate";
			}
			else if (sender == CleanDate)
			{
				propertyName = "CleanDate";
			}
			else if (sender == AppraisalDate)
			{
				propertyName = "AppraisalDate";
			}

			ValidateEligibility(propertyName);
		}

		protected override async Task OnRefresh()
		{
			// When the base blocks the refresh, the profile, lists and draft values are left
			// exactly as they are.
			if (_blockRefresh)
			{
				await base.OnRefresh();
				return;
			}

			// Default instructions; they are replaced further down when the profile's destination
			// intention is PURRES or RENT.
			FormInstructions = TextSource.GetText("IF_YOU_HAVE_RECIVED_OFFER_PURCHASE");

			ListingDate.Title = TextSource.GetText("SHIUAFKUELFYTJHE");

			try
			{
				IsBusy = true;

				if (AppSettings.CurrentMove is not null)
				{
					_moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

					// The move type on the shared draft state is taken from the profile before any
					// address model is built.
					TravelDraftState.SetMoveTypeByName(_moveProfile?.BasicInfo?.MoveType);

					ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;
					// The origin model is seeded from the profile only when the flag is exactly
					// false; for true or null it gets no profile. OriginLocation and
					// DestinationLocation are joined as "City, Province", e.g. "Halifax, NS".
					OriginAddress = new LocationOfDependantModel(ShowLocationOfDependant == false ? _moveProfile : null) { IsDestinationAddress = false, LocationOfDependantsTitle = "", DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"), OriginEnabled = false, DestinationEnabled = false, MoveTypeEnabled = false, OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince, DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince };

					LocationOfDependant = new LocationOfDependantModel(_moveProfile) { IsDestinationAddress = false, LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"), DestinationAddressTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"), OriginEnabled = false, DestinationEnabled = false, MoveTypeEnabled = false, OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince, DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince };
					// Both address models share one handler. They raise unqualified names such as
					// "City", which ValidateEligibility matches against both the origin and
					// dependant keys.
					LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;
					OriginAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

					// The profile's principal residence fills the dependant address in the
					// third-location case, otherwise the origin address.
					var prevAdd = _moveProfile?.MoveDetails?.PrincipalResidence;
					if (prevAdd != null)
					{
						if (ShowLocationOfDependant == true)
						{
							LocationOfDependant.PrincipalAddress = prevAdd.Address;
							LocationOfDependant.City = prevAdd.City;
							LocationOfDependant.PostalCode = prevAdd.PostalCode;
						}
						else
						{
							OriginAddress.PrincipalAddress = prevAdd.Address;
							OriginAddress.City = prevAdd.City;
							OriginAddress.PostalCode = prevAdd.PostalCode;
						}
					}

					// A stored value of 0 is shown as an empty field, so the required rule fails
					// until the user types a value. With no HomeOwnerInfo the comparison is false
					// and the null-propagating ToString gives null.
					AppraisedValue.StringAmount = _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue == 0 ? string.Empty : _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue.ToString();
					
					if(_moveProfile?.MoveDetails?.DestinationPropertyInfo?.IntentionId == "PURRES")
						FormInstructions = string.Format(TextSource.GetText("YOUR_MOVE_PROFILE_PURRES"), Environment.NewLine, Environment.NewLine); 
					else if (_moveProfile?.MoveDetails?.DestinationPropertyInfo?.IntentionId == "RENT")
						FormInstructions = string.Format(TextSource.GetText("YOUR_MOVE_PROFILE_RENT"), Environment.NewLine, Environment.NewLine);

					// Countries go first because the province lookups and the country handlers
					// rely on the lists already being in place. Address rules are added last
					// because their lambdas read OriginAddress and LocationOfDependant, which only
					// now exist.
					await InitializeOriginAndLocationOfDependantCountry();
					await InitializeOriginProvince();
					await InitializeOriginAndLocationOfDependantProvince();
					AddLocationOfDependantValidationRules();
				}
			}
			finally
			{
				// Clears the busy flag even if the profile or lookup calls throw; an exception
				// still leaves the method before the draft is applied.
				IsBusy = false;
			}

			// Draft values are applied after the profile values and so override them. Validation
			// is enabled only afterwards, so filling the fields here raises no error messages.
			RefreshEligibilityFromDraft();
			_canValidate = true;

			await base.OnRefresh();
		}

		public override void ViewAppearing()
		{
			// The view model's own changes pass through the same name filter, so only the five
			// address property names can trigger validation from here. Removed again on
			// disappearing so the subscription does not pile up on repeated appearances.
			this.PropertyChanged += LocationOfDependant_PropertyChanged;
			base.ViewAppearing();
		}
		public override void ViewDisappearing()
		{
			PropertyChanged -= LocationOfDependant_PropertyChanged;
			base.ViewDisappearing();
		}

		/// <summary>
		/// An empty propertyName refreshes every field's message; a named one refreshes only its
		/// field. An unqualified address name updates both models, e.g. "City" sets
		/// OriginAddress.CityError and, in the third-location case, LocationOfDependant.CityError.
		/// Nothing happens until OnRefresh has set _canValidate.
		/// </summary>
		protected override void ValidateEligibility(string propertyName)
		{
			if (_canValidate)
			{
				// Validate runs every rule; the branches below only decide which fields get their
				// messages copied over.
				if (!Validate())
				{
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("AppraisedValue"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("AppraisedValue"));
						// When the errors hold no entry for the key, the message copied here is
						// whatever the lookup's default yields.
						AppraisedValue.ErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("ListingDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ListingDate"));
						ListingDate.DateErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LoadDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LoadDate"));
						LoadDate.DateErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("PackDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("PackDate"));
						PackDate.DateErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("CleanDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("CleanDate"));
						CleanDate.DateErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("AppraisalDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("AppraisalDate"));
						AppraisalDate.DateErrorMessage = item.Value;
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("PossessionDate"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("PossessionDate"));
						PossessionDate.DateErrorMessage = item.Value;
					}
					// The attachment rule has no field of its own, so its message goes to the
					// form-level MissingFormError.
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("IsFormAttached"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("IsFormAttached"));
						MissingFormError = item.Value;
					}

					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PrincipalAddress"));
						OriginAddress.AddressError = item.Value;
						// Each IsValid flag for an address part follows whether a message was
						// found for it, so the field's styling and its text change together.
						OriginAddress.IsValidAddress = string.IsNullOrEmpty(item.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.City") || propertyName.Equals("City"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.City"));
						OriginAddress.CityError = item.Value;
						OriginAddress.IsValidCity = string.IsNullOrEmpty(item.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PostalCode") || propertyName.Equals("PostalCode"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PostalCode"));
						OriginAddress.PostalCodeError = item.Value;
						OriginAddress.IsValidPostalCode = string.IsNullOrEmpty(item.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedProvince") || propertyName.Equals("SelectedProvince"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedProvince"));
						OriginAddress.ProvinceError = item.Value;
						OriginAddress.IsValidProvince = string.IsNullOrEmpty(item.Value);
					}
					if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedCountry") || propertyName.Equals("SelectedCountry"))
					{
						var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedCountry"));
						OriginAddress.CountryError = item.Value;
						OriginAddress.IsValidCountry = string.IsNullOrEmpty(item.Value);
					}

					// Dependant messages are only refreshed in the third-location case, matching
					// the rules that exist only then.
					if (ShowLocationOfDependant == true)
					{
						if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
						{
							var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PrincipalAddress"));
							LocationOfDependant.AddressError = item.Value;
							LocationOfDependant.IsValidAddress = string.IsNullOrEmpty(item.Value);
						}
						if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.City") || propertyName.Equals("City"))
						{
							var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.City"));
							LocationOfDependant.CityError = item.Value;
							LocationOfDependant.IsValidCity = string.IsNullOrEmpty(item.Value);
						}
						if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PostalCode") || propertyName.Equals("PostalCode"))
						{
							var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PostalCode"));
							LocationOfDependant.PostalCodeError = item.Value;
							LocationOfDependant.IsValidPostalCode = string.IsNullOrEmpty(item.Value);
						}
						if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedProvince") || propertyName.Equals("SelectedProvince"))
						{
							var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedProvince"));
							LocationOfDependant.ProvinceError = item.Value;
							LocationOfDependant.IsValidProvince = string.IsNullOrEmpty(item.Value);
						}
						if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedCountry") || propertyName.Equals("SelectedCountry"))
						{
							var item = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedCountry"));
							LocationOfDependant.CountryError = item.Value;
							LocationOfDependant.IsValidCountry = string.IsNullOrEmpty(item.Value);
						}
					}
				}
				else
				{
					// When every rule passes, all messages are cleared and all flags set valid in
					// one step, whatever propertyName was passed. That includes the dependant
					// model even when it is hidden.
					PossessionDate.DateErrorMessage  = LoadDate.DateErrorMessage  = PackDate.DateErrorMessage  = CleanDate.DateErrorMessage  = AppraisalDate.DateErrorMessage  = AppraisedValue.ErrorMessage = ListingDate.DateErrorMessage = MissingFormError = string.Empty;
					PossessionDate.IsValid = LoadDate.IsValid = PackDate.IsValid = CleanDate.IsValid = AppraisalDate.IsValid = AppraisedValue.IsValid = ListingDate.IsValid = true;
					
					OriginAddress.AddressError = OriginAddress.CityError = OriginAddress.PostalCodeError = OriginAddress.ProvinceError = OriginAddress.CountryError = string.Empty;
					OriginAddress.IsValidProvince = OriginAddress.IsValidCountry = OriginAddress.IsValidPostalCode = OriginAddress.IsValidCity = OriginAddress.IsValidAddress = true;
					
					LocationOfDependant.AddressError = LocationOfDependant.CityError = LocationOfDependant.PostalCodeError = LocationOfDependant.ProvinceError = LocationOfDependant.CountryError = string.Empty;
					LocationOfDependant.IsValidProvince = LocationOfDependant.IsValidCountry = LocationOfDependant.IsValidPostalCode = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidAddress = true;
				}

				// Lets the Next button re-evaluate its enabled state after every validation pass.
				NextCommand?.RaiseCanExecuteChanged();
			}
		} 

		/// <summary>
		/// Each key here matches a key read back in ValidateEligibility; renaming one on only one
		/// side leaves that field's message unset. Only presence is checked: any non-empty amount
		/// text passes, and no order between dates is enforced.
		/// </summary>
		public override void AddValidationRules()
		{
			Validator.AddRule("AppraisedValue",
				() => RuleResult.Assert(!string.IsNullOrEmpty(AppraisedValue.StringAmount), TextSource.GetText("APPRAISED_VALUE_REQUIRED")));

			Validator.AddRule("LoadDate",
				() => RuleResult.Assert(LoadDate.Date != null, TextSource.GetText("LOAD_DATE_REQUIRED")));

			Validator.AddRule("ListingDate",
				() => RuleResult.Assert(ListingDate.Date != null, TextSource.GetText("LIST_AGREMENT_DATE_REQUIRED")));

			Validator.AddRule("CleanDate",
				() => RuleResult.Assert(CleanDate.Date != null, TextSource.GetText("CLEAN_DATE_REQUIRED")));

			Validator.AddRule("PackDate",
				() => RuleResult.Assert(PackDate.Date != null, TextSource.GetText("PACK_DATE_REQUIRED")));

			Validator.AddRule("AppraisalDate",
				() => RuleResult.Assert(AppraisalDate.Date != null, TextSource.GetText("APPRAISAL_DATE_REQUIRED")));

			Validator.AddRule("PossessionDate",
				() => RuleResult.Assert(PossessionDate.Date != null, TextSource.GetText("POSSESSION_DATE_REQUIRED")));

			Validator.AddRule("IsFormAttached",
				() => RuleResult.Assert(IsFormAttached == true, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED")));
		}
		/// <summary>
		/// A HomeOwnerInfo is created if missing so the appraised value has somewhere to go. The
		/// value is written only when the text parses to a non-zero decimal, e.g. "0" or "abc"
		/// leaves the stored value unchanged. The update is sent even when MoveDetails is null; the
		/// result is whatever ServiceSucceeded holds after LaunchServAction.
		/// </summary>
		protected async Task<bool> UpdateMoveProfileIfNeeded()
		{
			//Update move profile if needed
			if (_moveProfile?.MoveDetails != null)
			{
				if (_moveProfile.MoveDetails.HomeOwnerInfo == null)
				{
					_moveProfile.MoveDetails.HomeOwnerInfo = new HomeOwnerPropertyInfo();
				}

				if (decimal.TryParse(AppraisedValue.StringAmount, out decimal value) && value != decimal.Zero)
				{
					_moveProfile.MoveDetails.HomeOwnerInfo.AppraisedValue = value;
				}
			}

			await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
			return ServiceSucceeded;
		}

		/// <summary>
		/// Called once per refresh, after the address models exist. The origin province rule passes
		/// while no country is chosen, e.g. a fresh third-location form with both empty reports
		/// only "select country", not both errors.
		/// </summary>
		private void AddLocationOfDependantValidationRules()
		{
			if (ShowLocationOfDependant == true)
			{
				Validator.AddRule("LocationOfDependant.PrincipalAddress",
					() => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PrincipalAddress), TextSource.GetText("PRAVALIDATION_ADDRESSREQUIRED")));

				Validator.AddRule("LocationOfDependant.City",
					() => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.City), TextSource.GetText("_MOBILE_ENTERCITY")));

				Validator.AddRule("LocationOfDependant.PostalCode",
					() => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PostalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

				Validator.AddRule("LocationOfDependant.SelectedProvince",
					() => RuleResult.Assert(LocationOfDependant.SelectedProvince != null, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

				Validator.AddRule("LocationOfDependant.SelectedCountry",
					() => RuleResult.Assert(LocationOfDependant.SelectedCountry != null, TextSource.GetText("PLEASE_SELECT_COUNTRY")));
			}

			Validator.AddRule("OriginAddress.PrincipalAddress",
				() => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress), TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));

			Validator.AddRule("OriginAddress.City",
				() => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City), TextSource.GetText("_MOBILE_ENTERCITY")));

			Validator.AddRule("OriginAddress.PostalCode",
				() => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

			Validator.AddRule("OriginAddress.SelectedProvince",
				() => RuleResult.Assert(OriginAddress.SelectedProvince != null || OriginAddress.SelectedCountry == null, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

			Validator.AddRule("OriginAddress.SelectedCountry",
				() => RuleResult.Assert(OriginAddress.SelectedCountry != null, TextSource.GetText("PLEASE_SELECT_COUNTRY")));
		}
		/// <summary>
		/// Shared by both address models and by this view model's own PropertyChanged.
		/// </summary>
		private void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (ValidationPropertyChanged(e.PropertyName))
			{
				ValidateEligibility(e.PropertyName);
			}
		}
		/// <summary>
		/// Address validation is skipped while a province list is being swapped. Any other property
		/// name, such as a model's error or validity flag, is ignored, so setting those does not
		/// feed back into validation.
		/// </summary>
		private bool ValidationPropertyChanged(string propertyName)
		{
			return !_updatingProvinceLookup &&
						(propertyName.Equals("SelectedCountry")
						|| propertyName.Equals("SelectedProvince")
						|| propertyName.Equals("PrincipalAddress")
						|| propertyName.Equals("City")
						|| propertyName.Equals("PostalCode"));
		}

		/// <summary>
		/// Loads provinces for the profile's residence country, or ProvinceCanadaId when none is
		/// stored. Only the dependant list is built from them, and only in the third-location case;
		/// it preselects the profile's province if the list contains that ID.
		/// </summary>
		private async Task InitializeOriginAndLocationOfDependantProvince()
		{
			var provinces = await _dictionaryService.Get("provinces",
				!string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId) ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId : ProvinceCanadaId);
			var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;
			if (ShowLocationOfDependant == true)
			{
				//Set location of dependant Provinces
				LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
				LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
			}
		}

		private async Task InitializeOriginProvince()
		{

			// The origin province list is filled from the profile only when the origin is the
			// profile's residence, as its country is: the flag is false or unset. With a third
			// location it starts with just a placeholder, and the list is filled once a country
			// is picked.
			if(ShowLocationOfDependant != true)
			{
				// Uses the profile's residence country, or ProvinceCanadaId when the profile holds
				// none.
				var provinces = await _dictionaryService.Get("provinces",
					ShowLocationOfDependant != true ? !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId) ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId : ProvinceCanadaId : ProvinceCanadaId);
				var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;
				//Set Origin Provinces 
				OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
				// Preselects the profile's province; with no match, Selected becomes null and the
				// province rule then fails if a country is chosen.
				OriginAddress.Provinces.Selected = OriginAddress.Provinces?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == provinceIdInProfile);
			}
			else
			{
				// The placeholder has the ID "Select", which OnOriginProvinceSelected ignores, so
				// choosing it never writes to the profile.
				OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(new List<DictionaryItemStringModel>(), OnOriginProvinceSelected);
				OriginAddress.Provinces.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
			}
		}

		/// <summary>
		/// One countries fetch feeds both lists. In the third-location case the origin list gets a
		/// "Select" placeholder at index 0, and the always-true predicate selects it, so the user
		/// must pick a country. Otherwise the profile's country is selected.
		/// </summary>
		private async Task InitializeOriginAndLocationOfDependantCountry()
		{
			try
			{
				_initializingCountryLookup = true;

				var countries = await _dictionaryService.Get("countries");
				var countryIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;
				if (ShowLocationOfDependant == true)
				{
					//Set location of dependant Countries
					LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(countries.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantCountrySelected);
					LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
				}
				//Set Origin Countries
				OriginAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(countries.Select(x => new DictionaryItemStringModel(x)), OnOriginCountrySelected);
				if(ShowLocationOfDependant == true)
				{
					OriginAddress.Countries.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
				}
				OriginAddress.Countries.Selected = OriginAddress.Countries?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == countryIdInProfile);
			}
			finally
			{
				// Reset in finally so a failed fetch does not leave province reloads blocked for
				// later selections.
				_initializingCountryLookup = false;
			}
		}

		#region Selections
		/// <summary>
		/// Writes into the profile's residence unconditionally, so MoveDetails and
		/// PrincipalResidence must be non-null by the time a province is picked.
		/// </summary>
		private void OnLocationOfDependantProvinceSelected(DictionaryItemStringModel item)
		{
			LocationOfDependant.SelectedProvince = item;
			_moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
		}
		private void OnLocationOfDependantCountrySelected(DictionaryItemStringModel item)
		{
			LocationOfDependant.SelectedCountry = item;
			_moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;

			// During list building or draft restore the reload is skipped; otherwise the reload is
			// started without being awaited, so the handler returns before the new list is in
			// place.
			if (!_initializingCountryLookup)
			{
				UpdateLocationOfDependantProvinces(item.Id);
			}
		}

		private void OnOriginProvinceSelected(DictionaryItemStringModel item)
		{
			// Null and the placeholder are ignored. A real province also drops the country
			// placeholder, which is assumed to sit at index 0 as it is inserted there.
			if (item != null && item.Id != "Select")
			{
				if (OriginAddress.Countries.Any(x => x.Id == "Select"))
				{
					OriginAddress.Countries.RemoveAt(0);
				}
				OriginAddress.SelectedProvince = item;
				// Only an explicit false writes to the profile, so with a null flag the origin
				// choice stays out of the move profile.
				if (ShowLocationOfDependant == false)
				{
					_moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
					// ProvinceOther carries the display title next to the ID.
					_moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
				}
			}
		}
		private void OnOriginCountrySelected(DictionaryItemStringModel item)
		{
			// Picking the placeholder changes nothing. A real country removes the placeholder so
			// it cannot be chosen again.
			if (item.Id != "Select")
			{
				if (OriginAddress.Countries.Any(x => x.Id == "Select"))
				{
					OriginAddress.Countries.RemoveAt(0);
				}
				OriginAddress.SelectedCountry = item;
				if (ShowLocationOfDependant == false)
				{
					_moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;
				}

				// As for the dependant, the province reload is started without awaiting and
				// skipped while lists are being built or restored.
				if (!_initializingCountryLookup)
				{
					UpdateOriginProvinces(item.Id);
				}
			}
		}

		#endregion

		/// <summary>
		/// The new list preselects its first entry, so a country change also resets the province.
		/// With no provinces returned, Selected becomes null and the province rule fails.
		/// </summary>
		private async Task UpdateLocationOfDependantProvinces(string SelectedCountryId)
		{
			try
			{
				_updatingProvinceLookup = true;

				var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
				LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
				LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces.FirstOrDefault();
			}
			finally
			{
				_updatingProvinceLookup = false;
			}
		}
		private async Task UpdateOriginProvinces(string SelectedCountryId)
		{
			try
			{
				_updatingProvinceLookup = true;

				// The "Select" placeholder is not re-added here, so a reloaded origin list starts
				// on its first real province.
				var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
				OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
				OriginAddress.Provinces.Selected = OriginAddress.Provinces.FirstOrDefault();
			}
			finally
			{
				_updatingProvinceLookup = false;
			}
		}

		/// <summary>
		/// Each field is copied only when the draft holds a value, so profile prefill survives an
		/// empty draft. A zero appraised value counts as empty, e.g. a draft value of 0 keeps the
		/// profile's figure on screen.
		/// </summary>
		protected override EligibilityModel RefreshEligibilityFromDraft()
		{
			var model = base.RefreshEligibilityFromDraft();

			if (model.ListAgreementDate is not null)
			{
				ListingDate.Date = model.ListAgreementDate;
			}

			if (model.AppraisedValue != 0)
			{
				AppraisedValue.StringAmount = model.AppraisedValue.ToString();
			}

			if (model.PosessionDate is not null)
			{
				PossessionDate.Date = model.PosessionDate;
			}

			if (model.LoadDate is not null)
			{
				LoadDate.Date = model.LoadDate;
			}

			if (model.PackDate is not null)
			{
				PackDate.Date = model.PackDate;
			}

			if (model.CleanDate is not null)
			{
				CleanDate.Date = model.CleanDate;
			}

			if (model.AppraisalDate is not null)
			{
				AppraisalDate.Date = model.AppraisalDate;
			}

			// The draft's origin address replaces whatever the profile put in the text fields.
			if (model.OriginAddressDetails is not null)
			{
				OriginAddress.PrincipalAddress = model.OriginAddressDetails.Address;
				OriginAddress.City = model.OriginAddressDetails.City;
				OriginAddress.PostalCode = model.OriginAddressDetails.PostalCode;

				if (!string.IsNullOrWhiteSpace(model.OriginAddressDetails.CountryId))
				{
					// The handler's own reload is held back, so the reload below is the only one
					// and no later list replaces the draft's province with its first entry.
					_initializingCountryLookup = true;
					OriginAddress.Countries.Selected = OriginAddress.Countries.FirstOrDefault(c => c.Id == model.OriginAddressDetails.CountryId);
					_initializingCountryLookup = false;
				}

				// Provinces are reloaded for the draft's country before the draft's province can
				// be matched against the list. The reload starts on this (UI) thread and goes on
				// there, so the lists and their validation change on one thread only.
				new Func<Task>(async () =>
				{
					await UpdateOriginProvinces(model.OriginAddressDetails?.CountryId);
					OriginAddress.Provinces.Selected = OriginAddress.Provinces.FirstOrDefault(c => c.Id == model.OriginAddressDetails.ProvinceId);
				})();
			}



			if (model.AddressDetails is not null)
			{
				LocationOfDependant.PrincipalAddress = model.AddressDetails.Address;
				LocationOfDependant.City = model.AddressDetails.City;
				LocationOfDependant.PostalCode = model.AddressDetails.PostalCode;

				// Dependant countries exist only when the third-location flag was true at refresh,
				// so for other moves the draft's dependant country and province are not restored.
				if (LocationOfDependant.Countries is not null)
				{
					// As for the origin, only the reload below, on this thread, loads the draft
					// country's provinces.
					_initializingCountryLookup = true;
					LocationOfDependant.Countries.Selected = LocationOfDependant.Countries.FirstOrDefault(c => c.Id == model.AddressDetails.CountryId);
					_initializingCountryLookup = false;
					new Func<Task>(async () =>
			{
						await UpdateLocationOfDependantProvinces(model.AddressDetails?.CountryId);
					LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces.FirstOrDefault(c => c.Id == model.AddressDetails.ProvinceId);
				})();
				}
			}			

			return model;
		}

		/// <summary>
		/// Builds a fresh EligibilityModel from the screen, hands it to the draft state, then
		/// pushes address and appraisal changes to the move profile.
		/// </summary>
		protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
		{
			// Dates left empty are stored in the draft as DateTimeOffset.MinValue.
			var model = new EligibilityModel
			{
				ListAgreementDate = ListingDate?.Date ?? DateTimeOffset.MinValue,
				AppraisalDate = AppraisalDate?.Date ?? DateTimeOffset.MinValue,
				PosessionDate = PossessionDate?.Date ?? DateTimeOffset.MinValue,
				LoadDate = LoadDate?.Date ?? DateTimeOffset.MinValue,
				PackDate = PackDate?.Date ?? DateTimeOffset.MinValue,
				CleanDate = CleanDate?.Date ?? DateTimeOffset.MinValue,
				Receipts = Form.AttachedReceipts?.Select(x=>new ClaimReceipt { fileName = x.Filename, receiptId = x.ReceiptId })?.ToList()
			};

			// If the amount does not parse, the model keeps its default appraised value rather
			// than the previous draft value.
			if (AppraisedValue != null) 
			{ 
				if (decimal.TryParse(AppraisedValue.StringAmount, out decimal value))
				{
					model.AppraisedValue = value;
				}
			}

			// The dependant address is saved only in the third-location case; the origin address
			// is always saved, even when partly empty.
			if (ShowLocationOfDependant == true)
			{
				model.AddressDetails = new AddressDetails
				{
					Address = LocationOfDependant.PrincipalAddress,
					City = LocationOfDependant.City,
					PostalCode = LocationOfDependant.PostalCode,
					ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
					CountryId = LocationOfDependant.SelectedCountry?.Id,
					ProvinceId = LocationOfDependant.SelectedProvince?.Id
				};
			}
			

			model.OriginAddressDetails = new AddressDetails
			{
				Address = OriginAddress.PrincipalAddress,
				City = OriginAddress.City,
				PostalCode = OriginAddress.PostalCode,
				ProvinceOther = OriginAddress.SelectedProvince?.Title,
				CountryId = OriginAddress.SelectedCountry?.Id,
				ProvinceId = OriginAddress.SelectedProvince?.Id
			};

			TravelDraftState.UpdateEligibility(model);

			//Save Locations
			await UpdateMoveProfileIfNeeded();
		}

		public override void Prepare(ClaimFlowParameter parameter)
		{
			_parameter = parameter;
			// Gives a title such as "LongName (short)", with the short name localised; a missing
			// draft state leaves just " ()".
			Title = _parameter?.DraftState?.LongName + " (" + _parameter?.DraftState?.ShortName?.ShortNameToLocalizedString(TextSource) + ")";
			FormHeader = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE");
		}

		/// <summary>
		/// Validates every field before saving, so an invalid form stays on screen with all
		/// messages shown. Then it saves the draft, sends the profile (also sent inside
		/// UpdateDraftEligibility) and moves on.
		/// </summary>
		protected override async Task OnNext()
		{
			try
			{
				IsBusy = true;

				ValidateEligibility(string.Empty);

				if (!IsValid)
				{
					return;
				}

				// Called before the draft is written so the international setting is in place for
				// the saved draft and the next step.
				SetIsInternational();

				await UpdateDraftEligibility(_pageNodeManager.NextStep);

				await UpdateMoveProfileIfNeeded();

				await SaveDraft();

				await _pageNodeManager.Next(this, _parameter, true);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Back skips validation, so partly filled fields are still written to the draft and the
		/// profile before navigating away.
		/// </summary>
		protected override async Task OnBack()
		{
			try
			{
				IsBusy = true;

				await UpdateDraftEligibility();

				//Save Locations
				await UpdateMoveProfileIfNeeded();

				await SaveDraft();

				await _pageNodeManager.Back(this, _parameter);
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
