/*
 * Wraps an AddressInfo DTO for an address form, exposing its fields, a country dropdown and a
 * province dropdown, and writing every edit straight back into the DTO. Initialize builds the
 * country list with a hint entry first, then selects the saved country or Canada. It then loads
 * the provinces for that country. Picking another country later reloads the province list through
 * the service owner, and picking "Other" shows a free-text province field. The required rules are
 * added only when the address is not optional, while the length limits always apply. Initialize
 * reads the country list, which only the four-argument constructor sets, and only that constructor
 * adds validation rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AddressInfoViewModel : BaseViewModel
    {
        private AddressInfo _addressInfoDto;
        private List<DictionaryItemStringModel> _countryList;
        private SelectableListModel<DictionaryItemStringModel> _countries;
        private SelectableListModel<DictionaryItemStringModel> _provincies;
        private bool _showProvinceOther;
        private IServicesOwner _serviceOwner;
        private bool _isOptional;
        private bool _initializing;
        
        /// <summary>
        /// Province id that turns on the free-text ProvinceOther field and its rules.
        /// </summary>
        private const string OtherProvince = "Other";
        /// <summary>
        /// Id of the hint entry placed first in both the country and the province dropdowns;
        /// OnCountryChangedAsync selects that entry before it restores a saved province.
        /// </summary>
        private const string DropdownHintId = "";
        private const string CanadaCountryId = "CAN";
        /// <summary>
        /// Builds a new hint item with the localized text on each read, so each list gets its own
        /// instance.
        /// </summary>
        private DictionaryItemStringModel DropdownTitle
        {
            get => new DictionaryItemStringModel(DropdownHintId, TextSource.GetText("COMMON_DROPDOWNHINT"));
        }

        /// <summary>
        /// Items whose validation properties are raised again after each Validate call, so their
        /// shown error state follows the new result.
        /// </summary>
        public IEnumerable<IValidatedItemModel> AttachedValidatedItems { get; set; } = 
            new List<IValidatedItemModel>();

        /// <summary>
        /// Sets no country list and adds no validation rules.
        /// </summary>
        public AddressInfoViewModel(AddressInfo address, IServicesOwner serviceOwner)
        {
            _addressInfoDto = address;
            _serviceOwner = serviceOwner;
        }
        /// <summary>
        /// With isOptional true, an empty form passes validation, but a filled field still has to
        /// keep within the length limits.
        /// </summary>
        public AddressInfoViewModel(AddressInfo address, List<DictionaryItemStringModel> countries, IServicesOwner serviceOwner, bool isOptional = false)
        {
            _countryList = countries;
            _addressInfoDto = address;
            _serviceOwner = serviceOwner;
            _isOptional = isOptional;
            
            InitializeValidationRules();
        }

        /// <summary>
        /// Resolved from the IoC container on each access rather than stored.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        public Task Initialization { get; }

        public AddressInfo AddressInfoDto
        {
            get => _addressInfoDto;
            set
            {
                _addressInfoDto = value; 
                RaisePropertyChanged(() => AddressInfoDto);
            }
        }
        public string Address
        {
            get => _addressInfoDto.Address;
            set
            {
                _addressInfoDto.Address = value;
                RemoveValidationError(value, nameof(Address));
                RaisePropertyChanged(() => Address);
            }
        }
        public string City
        {
            get => _addressInfoDto.City;
            set
            {
                _addressInfoDto.City = value;
                RemoveValidationError(value, nameof(City));
                RaisePropertyChanged(() => City);
            }
        }
        public string ProvinceOther
        {
            get => _addressInfoDto.ProvinceOther;
            set
            {
                _addressInfoDto.ProvinceOther = value;
                RemoveValidationError(value, nameof(ProvinceOther));
                RaisePropertyChanged(() => ProvinceOther);
            }
        }

        public bool ShowProvinceOther
        {
            get => _showProvinceOther; 
            set
            {
                _showProvinceOther = value;
                // Hiding the field clears its text, so no stale other-province value stays in the
                // DTO.
                if (!value)
                    ProvinceOther = null;
                RaisePropertyChanged(() => ShowProvinceOther);
            }
        }

        public string PostalCode
        {
            get => _addressInfoDto.PostalCode;
            set
            {
                _addressInfoDto.PostalCode = value;
                RemoveValidationError(value, nameof(PostalCode));
                RaisePropertyChanged(() => PostalCode);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Provincies
        {
            get => _provincies;
            set
            {
                _provincies = value; 
                RaisePropertyChanged(() => Provincies);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Countries
        {
            get => _countries; 
            set
            {
                _countries = value; 
                RaisePropertyChanged(() => Countries);
            }
        }

        private void InitializeValidationRules()
        {
            if (_isOptional == false)
            {
                Validator.AddRule(() => Countries, () => RuleResult.Assert(!string.IsNullOrEmpty(_addressInfoDto.CountryId), TextSource.GetText("MOVEPROFILE_COUNTRYREQUIRED")));
                Validator.AddRule(() => Provincies, () => RuleResult.Assert(!string.IsNullOrEmpty(_addressInfoDto.ProvinceId), TextSource.GetText("PRAVALIDATION_PROVINCEREQUIRED")));
                Validator.AddRequiredRule(() => Address, TextSource.GetText("PRAVALIDATION_ADDRESSREQUIRED"));
                Validator.AddRequiredRule(() => City, TextSource.GetText("PRAVALIDATION_CITYREQUIRED"));
                Validator.AddRequiredRule(() => PostalCode, TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
                // The other-province text is required only while that field is shown.
                Validator.AddRule(() => ProvinceOther, () => RuleResult.Assert(ShowProvinceOther == false || !string.IsNullOrEmpty(ProvinceOther), TextSource.GetText("_MOBILE_ENTERPROVINCE")));
            }
            // An empty value passes this rule, so only text that is present is limited; for
            // example, a 41-character address fails with the 40-character message.
            Validator.AddRule(() => Address, () => RuleResult.Assert(string.IsNullOrEmpty(Address) || Address.Length <= 40, TextSource.GetText("PRAVALIDATION_MAXLENGTH40")));
            Validator.AddRule(() => City, () => RuleResult.Assert(string.IsNullOrEmpty(City) || City.Length <= 40, TextSource.GetText("PRAVALIDATION_MAXLENGTH40")));
            Validator.AddRule(() => PostalCode, () => RuleResult.Assert(string.IsNullOrEmpty(PostalCode) || PostalCode.Length <= 20, TextSource.GetText("PRAVALIDATION_MAXLENGTH20")));
            Validator.AddRule(() => ProvinceOther, () =>
                {
                    // The length check runs only while the field is shown; a hidden field is valid
                    // whatever it holds.
                    RuleResult rslt = ShowProvinceOther == false || string.IsNullOrEmpty(ProvinceOther) || ProvinceOther.Length <= 40 ? 
                        RuleResult.Valid() : RuleResult.Assert(false, TextSource.GetText("PRAVALIDATION_MAXLENGTH40"));
                    return rslt;
                });
        }

        /// <summary>
        /// The result is the base validation result alone; the attached items are refreshed
        /// afterwards without changing it.
        /// </summary>
        public override bool Validate()
        {
            var retVal = base.Validate();
            foreach (var item in AttachedValidatedItems)
            {
                item.RaiseValidationProperties();
            }

            return retVal;
        }

        public override async Task Initialize()
        {
            // The hint entry comes first so the dropdown can show it when no country is chosen.
            var items = new DictionaryItemStringModel[] { DropdownTitle }.Concat(_countryList);
            Countries = new SelectableListModel<DictionaryItemStringModel>(items,
                async country =>
                {
                    // Picking the country the DTO already holds does nothing, so no province
                    // reload starts.
                    if (_addressInfoDto.CountryId == country.Id)
                        return;
                    _addressInfoDto.CountryId = country.Id;
                    RemoveValidationError(country.Id, nameof(Countries));
                    // The last argument of LaunchServAction is true only while Initialize makes
                    // the first selection, because _initializing is set just around that step.
                    if (_initializing == false)
                    {
                        await _serviceOwner.LaunchServAction(OnCountryChangedAsync, country.Id, false);
                    }
                    else
                        await _serviceOwner.LaunchServAction(OnCountryChangedAsync, country.Id, true);
                });

            _initializing = true;

            // A saved country id wins; otherwise Canada is picked. If no item has the wanted id,
            // FirstOrDefault gives null.
            Countries.Selected = string.IsNullOrEmpty(_addressInfoDto.CountryId) == false ?
                Countries.FirstOrDefault(c => c.Id == _addressInfoDto.CountryId) :
                Countries.FirstOrDefault(c => c.Id == CanadaCountryId);
            _initializing = false;
            // When the saved id equals the picked country, the selection callback returns early,
            // so the provinces are loaded here directly.
            await OnCountryChangedAsync(Countries.Selected.Id);
        }

        /// <summary>
        /// Fetches the provinces for the country, rebuilds the province dropdown with the hint
        /// first, and then restores the saved province if the new list has it.
        /// </summary>
        private async Task OnCountryChangedAsync(string countryId)
        {
            // Dictionaries set up
            var provinces = await DictionaryService.Get(DictionaryConstants.Provincies, countryId);
            // A null dictionary result leaves only the hint entry in the list.
            var provinceList = new List<DictionaryItemStringModel> { DropdownTitle };

            if (provinces != null)
                provinceList.AddRange(provinces.Select(d => new DictionaryItemStringModel(d)));

            Provincies = new SelectableListModel<DictionaryItemStringModel>(provinceList,
                prov =>
                {
                    // Reselecting the current province is ignored, so ShowProvinceOther and its
                    // text stay as they are.
                    if (_addressInfoDto.ProvinceId == prov.Id)
                        return;

                    _addressInfoDto.ProvinceId = prov.Id;
                    // Any id other than "Other" hides the free-text field, and that also clears
                    // its text.
                    ShowProvinceOther = prov.Id == OtherProvince;
                    RemoveValidationError(prov.Id, nameof(Provincies));
                });

            // Starts from the hint and then moves to the saved province if it is in the new list;
            // if it is not found the hint stays.
            var savedProvinceId = AddressInfoDto?.ProvinceId;
            // Both values are read before Selected changes, because selecting the hint can run the
            // callback, which overwrites ProvinceId and clears ProvinceOther.
            var savedProvinceOther = AddressInfoDto?.ProvinceOther;
            Provincies.Selected = provinceList.FirstOrDefault(p => p.Id == DropdownHintId);

            if (string.IsNullOrEmpty(savedProvinceId) == false)
            {
                Provincies.Selected = provinceList.FirstOrDefault(p => p.Id == savedProvinceId) ?? Provincies.Selected;
                // Example: with "Other" and the text "X" saved, selecting the hint clears the
                // text, and selecting "Other" again shows the field empty, so "X" is written back
                // here.
                if (ShowProvinceOther)
                    ProvinceOther = savedProvinceOther;
            }
        }

    }

}
