/*
 * Adapts one vehicle entry of a mileage claim for data binding, reading and writing the
 * ClaimPMVTravelVehicle fields directly instead of keeping copies. The constructor builds two
 * selectable lists and selects the items that match the stored ids. Vehicle types come from the
 * supplied dictionary. Provinces come from the entry's own available provinces, with a blank
 * placeholder first. Province choices and on-site distance edits are passed to the owning
 * ClaimEditMileageViewModel through OnPropertyChangedAsync, and deletion goes to its ConfirmDelete
 * by vehicle number. Display labels combine localized text with the vehicle number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Обертка для доступа клиенсткой части к полям модели ввода типа транспортного 
    /// средства и расчетной вместительности. В модели свойства имеют тип string
    /// этой же моделью удобно пользоваться из клиентской части
    /// </summary>
    public class ClaimPMVTravelVehicleWrapper: MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Ключ для справочного значения, которое можно подставить в диалог выбора
        /// </summary>
        public const string EmptyValueKey = null;

        /// <summary>
        /// Every property below reads or writes this object's fields directly, so edits made
        /// through the wrapper land in the model itself.
        /// </summary>
        private readonly ClaimPMVTravelVehicle _dto;
        private readonly ClaimEditMileageViewModel _viewModel;
        private int _vehicleNumber;

        /// <summary>
        /// Надпись для значения по умолчанию
        /// </summary>
        public string EmptyValue => _viewModel.TextSource.GetText("COMMON_DROPDOWNHINT");

        /// <summary>
        /// Оболочка для модели ввода
        /// </summary>
        public ClaimPMVTravelVehicleWrapper(ClaimPMVTravelVehicle dto, 
            ClaimEditMileageViewModel viewModel, 
            IEnumerable<DictionaryItem> vehicleTypes,
            int vehicleNumber)
        {
            _dto = dto;
            _viewModel = viewModel;
            _vehicleNumber = vehicleNumber;
            // Runs last because the lists read _dto and the placeholder text reads
            // _viewModel.TextSource, so both fields must already be set.
            RefreshData(vehicleTypes);
        }

        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        /// <summary>
        /// Идентификатор транспортного средства
        /// </summary>
        public int Id => _dto.Id;

        public int VehicleNumber => _vehicleNumber;

        /// <summary>
        /// With vehicle number 2 this yields the localized add-vehicle text followed by " 2".
        /// </summary>
        public string VehicleLabel => $"{TextSource.GetText("CLAIMS_ADDVEHICLEBTN")} {_vehicleNumber}";

        public string TypeOfVehicleLabel => $"{TextSource.GetText("CLAIMS_VEHICLETYPE")} {_vehicleNumber}";

        /// <summary>
        /// Типы транспортного средства
        /// </summary>
        public SelectableListModel<DictionaryItemStringModel> VehicleTypes
        {
            get => _vehicleTypes;
            set
            {
                _vehicleTypes = value;
                RaisePropertyChanged(() => VehicleTypes);
            }
        }
        private SelectableListModel<DictionaryItemStringModel> _vehicleTypes;

        /// <summary>
        /// Регионы
        /// </summary>
        public SelectableListModel<DictionaryItemStringModel> Provinces
        {
            get => _provinces;
            set
            {
                _provinces = value;
                RaisePropertyChanged(() => Provinces);
            }
        }
        private SelectableListModel<DictionaryItemStringModel> _provinces;


        /// <summary>
        /// Регион
        /// </summary>
        public string ProvinceOfVehicleRegistrationId
        {
            get { return _dto.ProvinceOfVehicleRegistrationId; }
            // Writes only the id; neither Provinces.Selected nor MileageRate raises a change
            // notification here.
            set { _dto.ProvinceOfVehicleRegistrationId = value; }
        }

        /// <summary>
        /// C4 formats the rate as currency with four decimals in the current culture, so 0.58 shows
        /// as 0.5800 with that culture's currency symbol.
        /// </summary>
        public string MileageRate =>
            $"{TextSource.GetText("CLAIMS_MILEAGERATE")}: {_dto.MileageRate:C4}/{TextSource.GetText("_MOBILE_KM")}";

        public bool ShowOnSiteDistance
        {
            get => _dto.ShowOnSiteDistance;
            // Unlike OnSiteDistance, this setter raises no change notification.
            set => _dto.ShowOnSiteDistance = value;
        }

        public decimal OnSiteDistance
        {
            get => _dto.OnSiteDistance;
            set
            {
                _dto.OnSiteDistance = value;
                RaisePropertyChanged(() => OnSiteDistance);
            }
        }

        public string OnSiteDistanceLabel => TextSource.GetText("CLAIMS_ONSITEDISTANCE") + ", Km.";


        public bool ShowDeleteButton => _dto.ShowDeleteButton;
        public bool IsReadonly => _dto.IsVehicleTypeReadonly;
        /// <summary>
        /// Same flag as IsReadonly, negated.
        /// </summary>
        public bool IsNotReadonly => !_dto.IsVehicleTypeReadonly;

        /// <summary>
        /// Обновить данные
        /// </summary>
        private void RefreshData(IEnumerable<DictionaryItem> vehicleTypes)
        {

            // Placeholder whose id is the null EmptyValueKey, so selecting it makes the handler
            // below store a null province id.
            var emptyProvince = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);

            VehicleTypes = new SelectableListModel<DictionaryItemStringModel>(
                enumerable: vehicleTypes.Select(s => new DictionaryItemStringModel(s.Id, s.Title)),
                action: p => _dto.VehicleType = p.Id);
            // A null stored type falls back to the first dictionary item, since this list has no
            // placeholder; an id missing from the list leaves Selected null.
            var typeId = _dto.VehicleType;
            VehicleTypes.Selected = typeId != null
                ? VehicleTypes.FirstOrDefault(p => p.Id == typeId)
                : VehicleTypes.FirstOrDefault();

            Provinces = new SelectableListModel<DictionaryItemStringModel>(
                enumerable: _dto.AvailableProvinces.Select(s => new DictionaryItemStringModel(s.Id, s.Title)),
                action: p =>
                {
                    _dto.ProvinceOfVehicleRegistrationId = p.Id;
                    RaisePropertyChanged(() => MileageRate);
                });
            // Inserted before selection so that a null stored province resolves through
            // FirstOrDefault to this placeholder at index 0.
            Provinces.Insert(0, emptyProvince);
            var provinceId = _dto.ProvinceOfVehicleRegistrationId;
            Provinces.Selected = provinceId != null
                ? Provinces.FirstOrDefault(p => p.Id == provinceId)
                : Provinces.FirstOrDefault();
            // This handler reads Provinces.Selected rather than its argument, then awaits the
            // parent's OnPropertyChangedAsync.
            Provinces.SetAction(async d =>
            {
                _dto.ProvinceOfVehicleRegistrationId = Provinces.Selected.Id;
                await _viewModel.OnPropertyChangedAsync();
            });
        }

        private IMvxCommand _removeVehicleCommand;
        /// <summary>
        /// Commands are created on first access and cached in their backing fields.
        /// </summary>
        public IMvxCommand RemoveVehicleCommand => _removeVehicleCommand ?? (_removeVehicleCommand = new MvxCommand(() =>
        {
            // The parent identifies the entry by its vehicle number, not by Id.
            _viewModel.ConfirmDelete(_vehicleNumber);
        }));

        private IMvxCommand _setOnSiteDistanceCommand;
        public IMvxCommand SetOnSiteDistanceCommand => _setOnSiteDistanceCommand ?? (_setOnSiteDistanceCommand = new MvxCommand(() =>
        {
            // The dialog starts from the current distance; the callback stores the new value,
            // which raises the OnSiteDistance change, then awaits the parent's
            // OnPropertyChangedAsync.
            var propertyValue = new DialogValueViewModel<decimal>(OnSiteDistanceLabel, OnSiteDistance);
            _viewModel.DialogService
                .ShowEditTextDialog("",
                    TextSource.GetText("SUPPLIER_OKBTN"),
                    TextSource.GetText("SUPPLIER_CANCELBTN"),
                    async value => {
                        OnSiteDistance = value;
                        await _viewModel.OnPropertyChangedAsync();
                    }, propertyValue);
        }));
        
        private IMvxAsyncCommand _viewTypeOfVehicleTooltipCommand;
        public IMvxAsyncCommand ViewTypeOfVehicleTooltipCommand => _viewTypeOfVehicleTooltipCommand
                                                                   ?? (_viewTypeOfVehicleTooltipCommand = new MvxAsyncCommand(async () =>
                                                                   {
                                                                       // Showing the tooltip is left entirely to the parent
                                                                       // view model.
                                                                       await _viewModel.ViewTypeOfVehicleTooltip();
                                                                   }));
    }
}
