/*
 * Holds the bindable state for one address form in a claim eligibility flow: country and province
 * lists with their selections, the address text fields, a validity flag and error message per
 * field, and localized field titles. The address, city and postal code setters also write their
 * value into the move profile given to the constructor, choosing the principal residence or the
 * destination property address from IsDestinationAddress. Because that flag is read at each write,
 * it has to be set before those fields are assigned. Every other member only stores its value and
 * raises a property change for bound views.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class LocationOfDependantModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Profile that the address, city and postal code setters write into; when it or any object
        /// along the path is null, those setters only update their local field.
        /// </summary>
        private readonly Services.DTO.MoveProfile.MoveProfile _moveProfile;
        SelectableListModel<DictionaryItemStringModel> _provinces;
        private DictionaryItemStringModel _selectedProvince;
        SelectableListModel<DictionaryItemStringModel> _countries;
        /// <summary>
        /// These untyped lists are stored apart from Provinces and Countries; nothing in this class
        /// fills either kind from the other.
        /// </summary>
        private SelectableList _countriesWithDefault;
        private SelectableList _provincesWithDefault;
        DictionaryItemStringModel _selectedCountry;
        string _moveType;
        string _originLocation;
        string _destinationLocation;
        bool _originEnabled;
        bool _destinationEnabled;
        bool _moveTypeEnabled;
        string _principalAddress;
        string _city;
        string _postalCode;
        string _postalCodeError;
        string _cityError;
        string _addressError;
        string _provinceError;
        string _countryError;
        string _locationOfDependantsTitle;
        string _destinationAddressTitle;
        string _countryTitle;
        string _provinceStateTitle;
        string _cityTitle;
        string _postalZipCodeTitle;
        /// <summary>
        /// Auto-property with no change notification; it picks the profile target inside the
        /// address setters, and changing it later does not move values that were already written.
        /// </summary>
        public bool IsDestinationAddress { get; set; }
        /// <summary>
        /// Each read builds a new binder, so the constructor's four title lookups use four separate
        /// instances.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);
        /// <summary>
        /// All validation flags start true, so a new form shows no field as invalid until
        /// validating code clears a flag.
        /// </summary>
        private bool _isValidPostalCode = true;
        private bool _isValidCity = true;
        private bool _isAddressValid = true;
        private bool _isValidProvince = true;
        private bool _isValidCountry = true;

        /// <summary>
        /// Only four titles are resolved here, once; LocationOfDependantsTitle and
        /// DestinationAddressTitle stay null until a caller assigns them.
        /// </summary>
        public LocationOfDependantModel(Services.DTO.MoveProfile.MoveProfile moveProfile)
        {
            _moveProfile = moveProfile;
            CountryTitle = TextSource.GetText("MOVEPROFILE_COUNTRY");
            ProvinceStateTitle = TextSource.GetText("MOVEPROFILE_PROVINCE");
            CityTitle = TextSource.GetText("MOVEPROFILE_CITY");
            PostalZipCodeTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_POSTAL_ZIP_CODE");
        }

        /// <summary>
        /// The setter raises the change event on every assignment, even the same instance, unlike
        /// the SetProperty-based members that stay silent when the value is equal.
        /// </summary>
        public SelectableListModel<DictionaryItemStringModel> Provinces
        {
            get { return _provinces; }
            set
            {
                _provinces = value;
                RaisePropertyChanged(() => Provinces);
            }
        }
        /// <summary>
        /// The selected province stays in this model only; unlike the text fields, its setter does
        /// not copy it into the move profile.
        /// </summary>
        public DictionaryItemStringModel SelectedProvince
        {
            get { return _selectedProvince; }
            set
            {
                SetProperty(ref _selectedProvince, value);
            }
        }
        public SelectableListModel<DictionaryItemStringModel> Countries
        {
            get { return _countries; }
            set
            {
                _countries = value;
                RaisePropertyChanged(() => Countries);
            }
        }

        public SelectableList CountriesWithDefault
        {
            get { return _countriesWithDefault; }
            set
            {
                _countriesWithDefault = value;
                RaisePropertyChanged(() => CountriesWithDefault);
            }
        }
        public SelectableList ProvincesWithDefault
        {
            get { return _provincesWithDefault; }
            set
            {
                _provincesWithDefault = value;
                RaisePropertyChanged(() => ProvincesWithDefault);
            }
        }
        /// <summary>
        /// As with the province, the selected country is not written to the move profile here.
        /// </summary>
        public DictionaryItemStringModel SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                SetProperty(ref _selectedCountry, value);
            }
        }
        /// <summary>
        /// MoveType, the origin and destination texts and the three Enabled flags are plain
        /// bindable values with no link to the profile or to one another.
        /// </summary>
        public string MoveType
        {
            get { return _moveType; }
            set { SetProperty(ref _moveType, value); }
        }
        public string OriginLocation
        {
            get { return _originLocation; }
            set { SetProperty(ref _originLocation, value); }
        }
        public string DestinationLocation
        {
            get { return _destinationLocation; }
            set { SetProperty(ref _destinationLocation, value); }
        }
        public bool OriginEnabled
        {
            get { return _originEnabled; }
            set { SetProperty(ref _originEnabled, value); }
        }
        public bool DestinationEnabled
        {
            get { return _destinationEnabled; }
            set { SetProperty(ref _destinationEnabled, value); }
        }
        public bool MoveTypeEnabled
        {
            get { return _moveTypeEnabled; }
            set { SetProperty(ref _moveTypeEnabled, value); }
        }

        /// <summary>
        /// The getter returns the local copy, not the profile value, so an address already in the
        /// profile appears here only after it has been assigned.
        /// </summary>
        public string PrincipalAddress
        {
            get
            {
                return _principalAddress;
            }
            set
            {
                // The local field and notification come first; the profile write below runs on
                // every assignment, even when SetProperty found the value unchanged.
                SetProperty(ref _principalAddress, value);
                // With IsDestinationAddress false and a non-null PrincipalResidence, setting "12
                // Main St" stores it in both the field and PrincipalResidence.Address; if
                // PrincipalResidence is null, only the field changes.
                if (!IsDestinationAddress)
                {
                    if (_moveProfile?.MoveDetails?.PrincipalResidence != null)
                        _moveProfile.MoveDetails.PrincipalResidence.Address = value;

                }
                if (IsDestinationAddress)
                {
                    // The whole chain down to PropertyAddress must already exist; this model never
                    // creates missing profile objects.
                    if (_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress != null)
                        _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.Address = value;
                }
            }
        }

        /// <summary>
        /// Same write-through as PrincipalAddress, aimed at the City of the chosen target.
        /// </summary>
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                SetProperty(ref _city, value);
                // The two checks on IsDestinationAddress are opposites, so each assignment updates
                // at most one profile address.
                if (!IsDestinationAddress)
                {
                    if (_moveProfile?.MoveDetails?.PrincipalResidence != null)
                        _moveProfile.MoveDetails.PrincipalResidence.City = value;
                }
                if (IsDestinationAddress)
                {
                    if (_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress != null)
                        _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.City = value;
                }
            }
        }
        /// <summary>
        /// Same write-through, aimed at PostalCode; no format check is done here, and
        /// PostalCodeError and IsValidPostalCode are set separately.
        /// </summary>
        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                SetProperty(ref _postalCode, value);
                if (!IsDestinationAddress)
                {
                    if (_moveProfile?.MoveDetails?.PrincipalResidence != null)
                        _moveProfile.MoveDetails.PrincipalResidence.PostalCode = value;

                }
                if (IsDestinationAddress)
                {
                    if (_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress != null)
                        _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.PostalCode = value;
                }
            }
        }
        /// <summary>
        /// Each error text is independent of its IsValid flag; nothing in this class keeps the pair
        /// in step, so validating code must set both.
        /// </summary>
        public string PostalCodeError
        {
            get
            {
                return _postalCodeError;
            }
            set
            {
                SetProperty(ref _postalCodeError, value);
            }
        }
        public bool IsValidPostalCode
        {
            get
            {
                return _isValidPostalCode;
            }
            set
            {
                SetProperty(ref _isValidPostalCode, value);
            }
        }
        public string CityError
        {
            get
            {
                return _cityError;
            }
            set
            {
                SetProperty(ref _cityError, value);
            }
        }
        public bool IsValidCity
        {
            get
            {
                return _isValidCity;
            }
            set
            {
                SetProperty(ref _isValidCity, value);
            }
        }
        public string AddressError
        {
            get
            {
                return _addressError;
            }
            set
            {
                SetProperty(ref _addressError, value);
            }
        }
        /// <summary>
        /// The property name differs from its backing field, _isAddressValid; bindings must use
        /// IsValidAddress.
        /// </summary>
        public bool IsValidAddress
        {
            get
            {
                return _isAddressValid;
            }
            set
            {
                SetProperty(ref _isAddressValid, value);
            }
        }
        public string ProvinceError
        {
            get
            {
                return _provinceError;
            }
            set
            {
                SetProperty(ref _provinceError, value);
            }
        }

        public bool IsValidProvince
        {
            get
            {
                return _isValidProvince;
            }
            set
            {
                SetProperty(ref _isValidProvince, value);
            }
        }

        public bool IsValidCountry
        {
            get
            {
                return _isValidCountry;
            }
            set
            {
                SetProperty(ref _isValidCountry, value);
            }
        }
        public string CountryError
        {
            get
            {
                return _countryError;
            }
            set
            {
                SetProperty(ref _countryError, value);
            }
        }
        /// <summary>
        /// Section heading with no default; the constructor leaves it null.
        /// </summary>
        public string LocationOfDependantsTitle
        {
            get
            {
                return _locationOfDependantsTitle;
            }
            set
            {
                SetProperty(ref _locationOfDependantsTitle, value);
            }
        }
        public string DestinationAddressTitle
        {
            get
            {
                return _destinationAddressTitle;
            }
            set
            {
                SetProperty(ref _destinationAddressTitle, value);
            }
        }
        /// <summary>
        /// Filled in the constructor from the MOVEPROFILE_COUNTRY key, and can be replaced later
        /// through this setter.
        /// </summary>
        public string CountryTitle
        {
            get
            {
                return _countryTitle;
            }
            set
            {
                SetProperty(ref _countryTitle, value);
            }
        }
        public string ProvinceStateTitle
        {
            get
            {
                return _provinceStateTitle;
            }
            set
            {
                SetProperty(ref _provinceStateTitle, value);
            }
        }
        public string CityTitle
        {
            get
            {
                return _cityTitle;
            }
            set
            {
                SetProperty(ref _cityTitle, value);
            }
        }
        /// <summary>
        /// Its constructor key comes from the home purchase resources, not the MOVEPROFILE group
        /// the other three titles use.
        /// </summary>
        public string PostalZipCodeTitle
        {
            get
            {
                return _postalZipCodeTitle;
            }
            set
            {
                SetProperty(ref _postalZipCodeTitle, value);
            }
        }
    }
}
