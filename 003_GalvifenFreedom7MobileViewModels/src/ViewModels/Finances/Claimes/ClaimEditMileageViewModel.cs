/*
 * Edits the mileage part of an expense claim in one of two forms: commercial-carrier travel or
 * per-vehicle PMV travel. Prepare stores the incoming parameter, and Initialize subscribes to
 * add-vehicle messages before RefreshData runs. RefreshData loads the move profile, gets both
 * allowance kinds from the claim service, reads the provinces and rate settings, and picks the
 * form. The screen binds to a flat Items list that CreateItems rebuilds from the current state.
 * Edits in a row write into the allowance objects and call OnPropertyChangedAsync, which sends
 * both objects back to the service and rebuilds the rows. Save publishes a ClaimMileageMessage
 * holding only the shown form's allowances and closes the screen.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
	/// <summary>
	/// View model for the mileage screen. Its nested Item rows keep a reference back to it and
	/// write their edits through it.
	/// </summary>
	public class ClaimEditMileageViewModel : BaseViewModel<ClaimEditMileageTransferModel>
	{
		/// <summary>
		/// Tags each row. The tag chooses the row's layout and decides which branch runs in
		/// Item.DecimalString, Item.Clear and the row commands.
		/// </summary>
		public enum PropertyType
		{
			VInfo,
			PMVProvince,
			Distance,
			Title,
			Total,
			TotalDistance,
			EditableTitle,
			AddVehicle,
			ReadOnly,
			CarType,
			ComDistance,
			ComProvince,
			Link,
            CustomRate
		}

        /// <summary>
        /// RefreshData sets exactly one of these two flags to true, and no shown code sets either
        /// back to false. If both are ever true, CreateItems gives the commercial rows precedence.
        /// </summary>
        private bool _showCommercialTravelAllowances;
        private bool _showPMVTravelAllowances;

        /// <summary>
        /// OnPropertyChangedAsync writes these fields directly and then assigns them through the
        /// properties, so that change notifications are raised.
        /// </summary>
        private ClaimCommercialTravelAllowances _commercialTravelAllowances;
        private ClaimPMVTravelAllowances _PMVTravelAllowances;

        /// <summary>
        /// These request models are built once in RefreshData and reused for every recalculation.
        /// They must exist before OnPropertyChangedAsync runs, because it attaches the current
        /// allowances to them before each service call.
        /// </summary>
        private CalculateCommercialTravelAllowances _calculateCommercialModel;
        private CalculatePMVTravelAllowances _calculatePMVModel;

        /// <summary>
        /// Province list from the claim service, used to build CommercialProvinces.
        /// </summary>
        private IEnumerable<DictionaryItem> _provinces;

        /// <summary>
        /// Set to the highest Id handed out when the vehicles were last numbered, which equals the
        /// vehicle count.
        /// </summary>
        private int _currentVehicleCount;

        private List<Item> _items;

        /// <summary>
        /// CreateItems replaces this list with a new one each time. The new reference always
        /// differs from the old one, so SetProperty notifies the view on every rebuild.
        /// </summary>
        public List<Item> Items {
            get => _items;
            set {
                SetProperty(ref _items, value); }
        }

        /// <summary>
        /// Kept from Prepare. RefreshData reads the category, mode of travel, start date and any
        /// allowances passed in from it.
        /// </summary>
        private ClaimEditMileageTransferModel _parameter;
        private MoveChooserItem _currentMove;
        /// <summary>
        /// Kept so that ViewDestroy can unsubscribe the add-vehicle handler.
        /// </summary>
        private MvxSubscriptionToken _token;
        private ClaimAddVehicleParameter _addVehicleParameters;

        public const string EmptyValueKey = "";
        public string OtherProvinceKey = "Other";
        /// <summary>
        /// Localized hint used as the title of the placeholder entry at the top of the province
        /// list.
        /// </summary>
        public string EmptyValue {
            get {
                   return TextSource.GetText("COMMON_DROPDOWNHINT");
            }
        }

        /// <summary>
        /// OnMessage raises this with true once the new vehicles have been recalculated. The view
        /// listens through Interaction.
        /// </summary>
        private MvxInteraction<bool> _interaction = new MvxInteraction<bool>();

        /// <summary>
        /// Id of the province entry that is forced as the selection for international moves. It
        /// starts with an underscore, so selecting it also shows the custom-rate row.
        /// </summary>
        private const string InternationProvincesID = "_INT";

        /// <summary>
        /// Builds an HTML anchor whose address ends with the current language name in lower case.
        /// </summary>
        public string RatesLookupLink
        {
            get { return $"<a href=\"http://www.njc-cnm.gc.ca/s3/d692/{AppSettings.CurrentLanguage.ToString().ToLower()}\">Kilometre rates lookup</a>"; }
        }

        /// <summary>
        /// Copied from the parameter in Prepare. It is passed to the editable rows and adds a
        /// spacer row under each vehicle in the PMV form.
        /// </summary>
        public bool IsEditable { get; set; }

        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private IClaimService _claimService;
        private IMvxWebBrowserTask _webBrowser;
        protected IMoveProfileService _moveProfileService;

        /// <summary>
        /// Each service is resolved from the IoC container on first use and then cached in its
        /// field.
        /// </summary>
        public IClaimService ClaimService =>
            _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        public IMvxWebBrowserTask WebBrowser =>
            _webBrowser ?? (_webBrowser = Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>());

        public IMoveProfileService MoveProfileService =>
            _moveProfileService ?? (_moveProfileService = Mvx.IoCProvider.Resolve<IMoveProfileService>());

        /// <summary>
        /// MvvmCross calls this before Initialize, so _parameter is set by the time RefreshData
        /// reads it.
        /// </summary>
        public override void Prepare(ClaimEditMileageTransferModel parameter)
        {
            _parameter = parameter;
            IsEditable = parameter.IsEditable;
        }

        public override async Task Initialize()
        {
            // Vehicles chosen on the add-vehicle screen arrive as messages and are added through
            // OnMessage.
            _token = Messenger.Subscribe<ClaimAddVehicleMessage>(async message => await OnMessage(message));

            await MonitorAppSettings(true);
            await RefreshData();
        }

        /// <summary>
        /// Unsubscribing here stops OnMessage from running for this view model once its view is
        /// gone.
        /// </summary>
        public override void ViewDestroy()
        {
            base.ViewDestroy();
            if (_token != null)
            {
                Messenger.Unsubscribe<ClaimAddVehicleMessage>(_token);
            }
        }

        #region Price

        /// <summary>
        /// Loads the move profile and lookup data, then picks the form to show. Allowances passed
        /// in the parameter take priority over the ones just fetched from the service (PMV ones
        /// when they hold a vehicle). The PMV form
        /// is used only when there is at least one vehicle; in every other case the commercial form
        /// is used.
        /// </summary>
        public async Task RefreshData()
        {
            
            // Every service call below uses this move's id, so it is read first.
            _currentMove = AppSettings.CurrentMove;
            _moveProfile = await MoveProfileService.GetMoveProfile(_currentMove.MoveId);
            // Both request models carry the same category, mode of travel and start date. No
            // allowances are attached to them on this first call.
            _calculateCommercialModel = new CalculateCommercialTravelAllowances
            {
                ExpenseCategoryId = _parameter.ExpenseCategoryId,
                ModeOfTravelId = _parameter.ModeOfTravelId,
                StartDate = _parameter.StartDate
            };
            _calculatePMVModel = new CalculatePMVTravelAllowances
            {
                ExpenseCategoryId = _parameter.ExpenseCategoryId,
                ModeOfTravelId = _parameter.ModeOfTravelId,
                StartDate = _parameter.StartDate
            };
            // The two calculations run one after the other. Their results go into the backing
            // fields without raising notifications, and the property setters further down raise
            // them.
            var commercialTravelAllowances = await ClaimService.CalculateCommercialTravel(_currentMove.MoveId, _calculateCommercialModel);
            _commercialTravelAllowances = commercialTravelAllowances;

            var pmvTravelAllowances = await ClaimService.CalculatePMVTravel(_currentMove.MoveId, _calculatePMVModel);
            _PMVTravelAllowances = pmvTravelAllowances;

            _provinces = await ClaimService.GetVehicleRegistrationProvinces(_currentMove.MoveId);

            IEnumerable<DictionaryItem> dictionaryItems = await ClaimService.GetModeOfTravelSettings();


            // A setting that is missing gives a null title through ?. , so TryParse fails and the
            // value stays 0.
            int mileageRate = 0;

            decimal.TryParse(dictionaryItems.FirstOrDefault(v => v.Id == "MileageRate")?.Title, out decimal mileage);
            // int.TryParse accepts only whole numbers. A title such as "0.61" fails here and
            // leaves mileageRate at 0.
            int.TryParse(dictionaryItems.FirstOrDefault(v => v.Id == "CommercialTravelAllowanceMileageRate")?.Title, out mileageRate);

            // Commercial allowances passed in replace the ones just calculated.
            if (_parameter.CommercialTravelAllowances != null)
            {
                CommercialTravelAllowances = _parameter.CommercialTravelAllowances;
            }

            // Reached only when both the service result and the parameter are null. The new
            // allowances start from the move's origin province and the decimal MileageRate
            // setting.
            if (CommercialTravelAllowances == null)
            {
                CommercialTravelAllowances = new ClaimCommercialTravelAllowances()
                {
                    ProvinceOfVehicleRegistrationId = _moveProfile.MoveDetails.OriginProvince,
                    MileageRate = mileage
                };
            }
            else
            {
                // True only when the stored rate equals the whole-number setting. For example, a
                // rate of 0 with the setting missing gives 0 == 0, which is true.
                CustomRateVisible = CommercialTravelAllowances.MileageRate == mileageRate; 
            }

            // PMV allowances passed in are used only if they hold at least one vehicle. Otherwise
            // the service result stays.
            if (_parameter.PMVTravelAllowances?.Vehicles?.Any() == true)
            {
                PMVTravelAllowances = _parameter.PMVTravelAllowances;
            }

            // check PMV
            if (PMVTravelAllowances == null || !PMVTravelAllowances.Vehicles.Any())
            {
                // The commercial branch calls no CreateItems itself. Its rows are built when
                // InitializeCommercialTravelAllowances assigns CustomMileageRateVisible, whose
                // setter rebuilds Items.
                IsEligibleForMileage = false;
                ShowCommercialTravelAllowances = true;
                InitializeCommercialTravelAllowances(_provinces);
            }
            else
            {
                // In the PMV branch the vehicles must be numbered and wrapped before CreateItems
                // reads Vehicles.
                IsEligibleForMileage = true;
                ShowPMVTravelAllowances = true;
                InitializePMVTravelAllowances();
                CreateItems();
            }           
        }

        #endregion

        #region Overrides of BaseViewModel

        /// <summary>
        /// Called through the base class when the current-move setting is initialised. It only
        /// refreshes the cached move.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return Task.CompletedTask;
        }

        #endregion

        #region Tooltip

        /// <summary>
        /// Shows the tow-or-trailer tooltip titled with the vehicle-type label.
        /// </summary>
        public async Task ViewTypeOfVehicleTooltip()
        {
            var dialogParams = new TooltipParameter(TextSource.GetText("CLAIMS_IFTOWTRAILERTOOLTIP"), TextSource.GetText("CLAIMS_VEHICLETYPE"));
            await Navigator.Navigate<TooltipViewModel, TooltipParameter>(dialogParams);
        }
        #endregion

        #region Commands

        /// <summary>
        /// The dialog opens empty when the rate is 0 and otherwise shows the current rate. On OK, a
        /// null value is stored as 0, and then both allowance kinds are recalculated and the rows
        /// rebuilt.
        /// </summary>
        public IMvxCommand SetMileageRateCommand
        {
            get
            {
                return _setMileageRateCommand ?? (_setMileageRateCommand = new MvxCommand(
                            () =>
                            {
                                var dialogParams = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MILEAGERATE"),
                                    CommercialTravelAllowances.MileageRate == default(decimal) 
                                    ? default(decimal?) 
                                    : CommercialTravelAllowances.MileageRate); 

                                    DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                TextSource.GetText("SUPPLIER_OKBTN"),
                                TextSource.GetText("SUPPLIER_CANCELBTN"),
                                        async value => {

                                            CommercialTravelAllowances.MileageRate = value.HasValue ? value.Value : default(decimal);
                                            await OnPropertyChangedAsync();
                                        },
                                        dialogParams);
                            }));
            }
        }

        /// <summary>
        /// The message carries the result of Validate and only the allowances of the form being
        /// shown. It is published before the screen closes, so subscribers get it while this view
        /// model still exists. The screen closes whether or not validation passed.
        /// </summary>
        public IMvxCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
                {
                    var messageResult = new ClaimMileageMessage(this)
                        {IsValid = Validate(), ShowPMVTravelAllowances = ShowPMVTravelAllowances};

                        if (ShowPMVTravelAllowances)
                        {
                            messageResult.PMVTravelAllowances = PMVTravelAllowances;
                        }
                        else
                        {
                            messageResult.CommercialTravelAllowances = CommercialTravelAllowances;
                        }

                        Messenger.Publish(messageResult);
                        await Navigator.Close(this);
                }));
            }
        }

        /// <summary>
        /// Drops each vehicle type already used by a vehicle, matching on Id against VehicleType,
        /// before offering the list. The choice comes back as a ClaimAddVehicleMessage handled by
        /// OnMessage.
        /// </summary>
        public IMvxCommand AddVehicleCommand
        {
            get
            {
                return _addVehicleCommand ?? (_addVehicleCommand = new MvxAsyncCommand(async () =>
                {
                    var vehicles = PMVTravelAllowances.AvailableVehicleTypes;
                    foreach (var vehicle in PMVTravelAllowances.Vehicles)
                    {
                        var typeVehicle =
                            vehicles.FirstOrDefault(v => v.Id == vehicle.VehicleType);
                        if (typeVehicle != null)
                        {
                            vehicles.Remove(typeVehicle);
                        }
                    }
                    ClaimAddVehicleParameter param = new ClaimAddVehicleParameter()
                    {
                        AvailableVehicleTypes = vehicles
                    };
                    await Navigator.Navigate<ClaimAddVehicleViewModel, ClaimAddVehicleParameter>(param);
                }));
            }
        }

        /// <summary>
        /// Closes without publishing anything, so unsaved edits are not passed back. A new command
        /// is created on every read.
        /// </summary>
        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Navigator.Close(this);
                });
            }
        }
        public IDialogService DialogService =>
            _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        /// <summary>
        /// Called by a vehicle header row with that vehicle's Id. Delete runs only if the user
        /// confirms.
        /// </summary>
        public void ConfirmDelete(int vehicleId)
        {
            DialogService.ShowConfirmationDialog(
                TextSource.GetText("_MOBILE_DELETEVEHICLE"),
                TextSource.GetText("_MOBILE_DELETEVEHICLECONFIRMMESSAGE"),
                "Ok", "Cancel", async () =>
                {
                    await Delete(vehicleId);
                });
        }

        /// <summary>
        /// Ids are 1-based list positions assigned in InitializePMVTravelAllowances. An unknown id
        /// removes nothing, but the recalculation still runs. The vehicles are numbered again
        /// afterwards, so an id taken before a delete can point to a different vehicle once it
        /// finishes.
        /// </summary>
        private async Task Delete(int vehicleId)
        {
            var model = PMVTravelAllowances.Vehicles.FirstOrDefault(v => v.Id == vehicleId);
            if (model != null)
            {
                PMVTravelAllowances.Vehicles.Remove(model);
            }

            await OnPropertyChangedAsync();
            CreateItems();
        }

        /// <summary>
        /// Same flow as the rate dialog: 0 shows as an empty field, and a null result is stored as
        /// 0 before recalculation.
        /// </summary>
        public IMvxCommand SetDistanceCommand
        {
            get
            {
                return _setDistanceCommand ?? (_setDistanceCommand = new MvxCommand(
                            () =>
                            {
                                var dialogParams = new DialogValueViewModel<decimal?>(DistanceToCommercialLabel,
                                    DistanceToCommercialCarrier == default(decimal) 
                                    ? default(decimal?)  
                                    : DistanceToCommercialCarrier);

                                DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                        TextSource.GetText("SUPPLIER_OKBTN"),
                                        TextSource.GetText("SUPPLIER_CANCELBTN"),
                                        async value => {
                                            DistanceToCommercialCarrier = value.HasValue ? value.Value : default(decimal);
                                            await OnPropertyChangedAsync();
                                        },
                                        dialogParams);
                            }));
            }
        }

        /// <summary>
        /// On iOS a row selection reaches this command. Only a CustomRate row reacts, by opening
        /// the mileage-rate dialog. The argument passed to Execute is ignored by the parameterless
        /// command.
        /// </summary>
        public IMvxCommand<Item> SelectionChangedCommandiOS
        {
            get
            {
                return _selectionChangedCommandiOS ?? (_selectionChangedCommandiOS = new MvxCommand<Item>(item =>
                        {
                            if (item.PType == PropertyType.CustomRate)
                            {
                                SetMileageRateCommand.Execute(this);
                            }
                        }));
            }
        }
        #endregion

        #region Properties

        public string Title
        {
            get { return TextSource.GetText("MOBILE_CLAIMS_MILEAGE"); }
        }

        public string TitleVehicle
        {
            get { return TextSource.GetText("CLAIMS_ADDVEHICLEBTN"); }
        }

        public string MileageTotalLabel
        {
            get { return TextSource.GetText("_MOBILE_MILEAGETOTAL"); }
        }

        public string VehicleLabel
        {
            get { return TextSource.GetText("CLAIMS_ADDVEHICLEBTN"); }
        }

        public string KilometreRatesLookUP
        {
            get { return TextSource.GetText("MOBILE_CLAIMS_KILOMETRERATESLOOKUP"); }
        }

        /// <summary>
        /// The setter does not compare old and new values. It always raises both itself and its
        /// inverse, so bindings to either stay in step.
        /// </summary>
        public bool IsEligibleForMileage
        {
            get { return _isEligibleForMIleage; }
            set
            {
                _isEligibleForMIleage = value;
                RaisePropertyChanged(() => IsEligibleForMileage);
                RaisePropertyChanged(() => IsNotEligibleForMileage);
            }
        }

        private bool _isEligibleForMIleage;

        public bool IsNotEligibleForMileage
        {
            get { return !IsEligibleForMileage; }
        }

        /// <summary>
        /// True for the PMV form, or for the commercial form while the carrier choice keeps mileage
        /// eligible.
        /// </summary>
        public bool ShowMileageTotal
        {
            get { return ShowPMVTravelAllowances || IsEligibleForMileage; }
        }

        /// <summary>
        /// Comes from the latest service calculation of the commercial allowances.
        /// </summary>
        public string WarningMessage
        {
            get { return CommercialTravelAllowances.WarningMessage; }
        }

        public bool ShowCommercialTravelAllowances
        {
            get { return _showCommercialTravelAllowances; }
            set
            {
                _showCommercialTravelAllowances = value;
                RaisePropertyChanged(() => ShowCommercialTravelAllowances);
            }
        }

        public bool ShowPMVTravelAllowances
        {
            get { return _showPMVTravelAllowances; }
            set
            {
                _showPMVTravelAllowances = value;
                RaisePropertyChanged(() => ShowPMVTravelAllowances);
            }
        }

        /// <summary>
        /// The setter raises a change only for this property. MileageTotal, MileageRate and the
        /// other values derived from it are raised explicitly where needed.
        /// </summary>
        public ClaimCommercialTravelAllowances CommercialTravelAllowances
        {
            get { return _commercialTravelAllowances; }
            set
            {
                _commercialTravelAllowances = value;
                RaisePropertyChanged(() => CommercialTravelAllowances);
            }
        }

        public ClaimPMVTravelAllowances PMVTravelAllowances
        {
            get { return _PMVTravelAllowances; }
            set
            {
                _PMVTravelAllowances = value;
                RaisePropertyChanged(() => PMVTravelAllowances);
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _commercialProvinces;

        /// <summary>
        /// Built in InitializeCommercialTravelAllowances, with a placeholder entry inserted at
        /// index 0.
        /// </summary>
        public SelectableListModel<DictionaryItemStringModel> CommercialProvinces
        {
            get
            {
                return _commercialProvinces;
            }
            set
            {
                _commercialProvinces = value;
                RaisePropertyChanged(() => CommercialProvinces);
            }
        }

        private SelectableListModel<DictionaryItemModel> _commercialCarrierType;

        public SelectableListModel<DictionaryItemModel> CommercialCarrierTypes
        {
            get
            {
                return _commercialCarrierType;
            }
            set
            {
                _commercialCarrierType = value;
                RaisePropertyChanged(() => CommercialCarrierTypes);
            }
        }

        private bool _customMileageRateVisible;
        private bool _customRateVisible;

        /// <summary>
        /// Every assignment also rebuilds Items, so switching to or from a custom province
        /// refreshes the rows immediately.
        /// </summary>
        public bool CustomMileageRateVisible
        {
            get
            {
                return _customMileageRateVisible;
            }
            set
            {
                _customMileageRateVisible = value;
                RaisePropertyChanged(() => CustomMileageRateVisible);
                RaisePropertyChanged(() => MileageCustomRate);

                CreateItems();
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Writes straight into the commercial allowances without recalculating. Callers run
        /// OnPropertyChangedAsync afterwards when a new total is needed.
        /// </summary>
        public decimal MileageCustomRate
        {
            get
            {
                return CommercialTravelAllowances.MileageRate;
            }
            set
            {
                CommercialTravelAllowances.MileageRate = value;
                RaisePropertyChanged(() => MileageCustomRate);
            }
        }

        public bool CustomRateVisible {
            get {
                return _customRateVisible; 
            }
            set {
                _customRateVisible = value; 
                RaisePropertyChanged(() => CustomRateVisible);
            }
        }

        /// <summary>
        /// "C4" formats as currency with four decimals in the current culture. For example, 0.5
        /// under en-US gives "&lt;label&gt;: $0.5000/km".
        /// </summary>
        public string MileageRate
        {
            get
            {
                var rate = CommercialTravelAllowances.MileageRate;
                return string.Concat(TextSource.GetText("CLAIMS_MILEAGERATE"), ": ", rate.ToString("C4"),"/km");
            }
        }

        /// <summary>
        /// The commercial total is used while the commercial form is shown, and the PMV total
        /// otherwise.
        /// </summary>
        public decimal MileageTotal
        {
            get
            {
                return ShowCommercialTravelAllowances ? CommercialTravelAllowances.MileageTotal : PMVTravelAllowances.MileageTotal;
            }
        }

        public decimal DistanceToCommercialCarrier
        {
            get { return CommercialTravelAllowances.DistanceToCommercialCarrier; }
            set
            {
                CommercialTravelAllowances.DistanceToCommercialCarrier = value;
                RaisePropertyChanged(() => DistanceToCommercialCarrier);
            }
        }

        /// <summary>
        /// Used as the dialog title for entering the carrier distance.
        /// </summary>
        public string DistanceToCommercialLabel
        {
            get { return TextSource.GetText("CLAIMS_COMCARRIERDISTANCE") +", Km."; }
        }

        /// <summary>
        /// A distance of 120 gives "120 " followed by the localized km text. With no PMV allowances
        /// the label is empty.
        /// </summary>
        public string TotalTravelDistanceLabel
        {
            get {
                if (PMVTravelAllowances == null)
                {
                    return string.Empty;
                }
                return string.Format("{0} {1}", PMVTravelAllowances?.TotalTravelDistance,
                    TextSource.GetText("_MOBILE_KM"));
            }
        }

        public string DescriptionOfDistance
        {
            get {
                if (PMVTravelAllowances == null)
                {
                    return string.Empty;
                }
                return PMVTravelAllowances.DescriptionOfDistance;
            }
        }

        /// <summary>
        /// Rebuilt in InitializePMVTravelAllowances after each recalculation. Each wrapper gets
        /// this view model, the available types and its vehicle's Id.
        /// </summary>
        private ObservableCollection<ClaimPMVTravelVehicleWrapper> _vehicles;

        public ObservableCollection<ClaimPMVTravelVehicleWrapper> Vehicles
        {
            get { return _vehicles; }
            set
            {
                _vehicles = value;
                RaisePropertyChanged(() => Vehicles);
            }
        }

        private bool _showVehicleButton;

        /// <summary>
        /// Reads the flag on the PMV allowances. InitializePMVTravelAllowances clears it once every
        /// available type is used.
        /// </summary>
        public bool ShowAddVehicleButton
        {
            get { return PMVTravelAllowances.ShowAddVehicleButton; }
        }

        /// <summary>
        /// Opens the lookup page at the constant base address followed by the current language name
        /// in lower case. A new command is created on every read.
        /// </summary>
        public IMvxCommand ShowKilometreRatesLookupLink
        {
            get
            {
                return new MvxCommand(
                    () =>
                    {
                        WebBrowser.ShowWebPage($"{UrlConstants.KilometreRatesLookUp}{AppSettings.CurrentLanguage.ToString().ToLower()}");
                    });
            }
        }

        public IMvxInteraction<bool> Interaction => _interaction;

        #endregion

        /// <summary>
        /// The single recalculation path. It attaches the current allowances to the request models
        /// and calls the service for both kinds, whichever form is shown. It then replaces both
        /// allowance objects with the results, so later edits go to the new objects read through
        /// the properties.
        /// </summary>
        public async Task OnPropertyChangedAsync()
        {
            
            _calculateCommercialModel.CommercialTravelAllowances = CommercialTravelAllowances;
            ClaimCommercialTravelAllowances commercialTravelAllowances = await ClaimService.CalculateCommercialTravel(_currentMove.MoveId, _calculateCommercialModel);
            _commercialTravelAllowances = commercialTravelAllowances;
            CommercialTravelAllowances = _commercialTravelAllowances;

            _calculatePMVModel.PMVTravelAllowances = PMVTravelAllowances;
            ClaimPMVTravelAllowances pmvTravelAllowances = await ClaimService.CalculatePMVTravel(_currentMove.MoveId, _calculatePMVModel);
           _PMVTravelAllowances = pmvTravelAllowances;
           PMVTravelAllowances = _PMVTravelAllowances;

            // These values only appear on the PMV form, so they are raised only when that form is
            // shown; its vehicle rows are rebuilt on the recalculated vehicles.
            if (ShowPMVTravelAllowances)
            {
                InitializePMVTravelAllowances();
                RaisePropertyChanged(() => MileageTotal);
                RaisePropertyChanged(() => TotalTravelDistanceLabel);
                RaisePropertyChanged(() => DescriptionOfDistance);
            }

            CreateItems();
        }

        #region Private

        /// <summary>
        /// Compares the move type with a fixed string. A missing profile or basic info gives false.
        /// </summary>
        private bool IsMoveInternational()
        {
            return _moveProfile?.BasicInfo?.MoveType == "International Move";
        }

        /// <summary>
        /// Builds the province and carrier-type lists, restores their selections from the stored
        /// allowances, and installs the handlers that write each new choice back and recalculate.
        /// </summary>
        private void InitializeCommercialTravelAllowances(IEnumerable<DictionaryItem> provinces)
        {
            var selectDefaultHint = new DictionaryItemStringModel("", EmptyValue);
            // Entries with a null or empty id are left out of the list before the placeholder is
            // inserted.
            CommercialProvinces = new SelectableListModel<DictionaryItemStringModel>(
                provinces.Where(pr => !string.IsNullOrEmpty(pr.Id)).Select(s => new DictionaryItemStringModel(s.Id, s.Title)),
                    p => { CommercialTravelAllowances.ProvinceOfVehicleRegistrationId = p.Id.ToString(); });

            CommercialProvinces.Insert(0, selectDefaultHint);
            // A null id selects the placeholder. An id that is not in the list leaves Selected
            // null, which the province row shows as no zone.
            var provinceId = CommercialTravelAllowances.ProvinceOfVehicleRegistrationId;

            CommercialProvinces.Selected = provinceId != null
                ? CommercialProvinces.FirstOrDefault(p => p.Id == provinceId)
                : CommercialProvinces.FirstOrDefault();

            CommercialProvinces.SetAction(async (d) =>
            { 
                   CommercialTravelAllowances.ProvinceOfVehicleRegistrationId = CommercialProvinces.Selected.Id;
                   // Province ids that start with an underscore take a hand-entered rate. Choosing
                   // one resets the rate to 0, so the previous province's rate is not carried into
                   // the recalculation.
                   CustomMileageRateVisible = d.Id.StartsWith("_");
                    if (CustomMileageRateVisible)
                    {
                        MileageCustomRate = default;
                    }
                    await OnPropertyChangedAsync();
            });
            // The same underscore rule is applied to the stored province when the form loads.
            CustomMileageRateVisible = provinceId != null && provinceId.StartsWith("_");

            // An international move forces the _INT entry. If the list has no such entry, Selected
            // becomes null.
            if (IsMoveInternational())
            {
                CommercialProvinces.Selected = CommercialProvinces.FirstOrDefault(p => p.Id == InternationProvincesID);
            }

            // Each enum member becomes an item whose Id is its numeric value and whose Title is
            // its name. The change handler turns the Title back into the member with Enum.Parse.
            var commercialCarrierTypesList = Enum.GetValues(typeof(TransportToCommercialCarrierType)).Cast<TransportToCommercialCarrierType>().Select(t => new DictionaryItemModel((int)t, t.ToString())).ToList();
            CommercialCarrierTypes = new SelectableListModel<DictionaryItemModel>(commercialCarrierTypesList);

            var commercialTypeId = (int?)CommercialTravelAllowances?.TransportToCommercialCarrier;
            CommercialCarrierTypes.Selected = commercialTypeId != null
               ? CommercialCarrierTypes.FirstOrDefault(p => p.Id == commercialTypeId)
               : CommercialCarrierTypes.FirstOrDefault();

            IsEligibleForMileage =  CommercialCarrierTypes.Selected.Id != 1;

            // Choosing Other clears the distance and total before recalculation, so the values
            // from the previous choice do not remain.
            CommercialCarrierTypes.SetAction(async (d) =>
            {
                IsEligibleForMileage = d.Id != (int)TransportToCommercialCarrierType.Other;
                // The member is taken from the current selection's Title, so the titles must stay
                // equal to the enum names.
                CommercialTravelAllowances.TransportToCommercialCarrier =
                    (TransportToCommercialCarrierType)Enum.Parse(typeof(TransportToCommercialCarrierType), CommercialCarrierTypes.Selected.Title);
                
                if (CommercialTravelAllowances.TransportToCommercialCarrier == TransportToCommercialCarrierType.Other)
                {
                    CommercialTravelAllowances.MileageTotal = default;
                    CommercialTravelAllowances.DistanceToCommercialCarrier = default;
                }
                
                await OnPropertyChangedAsync();
            });

            // Raised after both lists are built, so bindings read values that match the restored
            // selections.
            RaisePropertyChanged(() => ShowMileageTotal);
            RaisePropertyChanged(() => MileageTotal);
            RaisePropertyChanged(() => MileageRate);
            RaisePropertyChanged(() => WarningMessage);
        }

        /// <summary>
        /// Numbers the vehicles 1..n in list order and wraps each one for display. After a delete
        /// the ids shift: removing vehicle 2 of 3 turns the old vehicle 3 into vehicle 2.
        /// </summary>
        private void InitializePMVTravelAllowances()
        {
            int id = 0;

            // The service result may have no vehicle list. An empty one lets the numbering, the
            // wrapping and OnMessage's Add work.
            if (PMVTravelAllowances.Vehicles == null)
            {
                PMVTravelAllowances.Vehicles = new List<ClaimPMVTravelVehicle>();
            }

            foreach (var vehicle in PMVTravelAllowances.Vehicles)
            {
                vehicle.Id = ++id;
            }

            var vehicles = PMVTravelAllowances.Vehicles
                .Select(p => new ClaimPMVTravelVehicleWrapper(p, this, PMVTravelAllowances.AvailableVehicleTypes, p.Id));
            Vehicles = new ObservableCollection<ClaimPMVTravelVehicleWrapper>(vehicles);

            _currentVehicleCount = id;

            // The add button is hidden once the vehicle count equals the number of available
            // types. This method never sets it back to true.
            if (PMVTravelAllowances.AvailableVehicleTypes.Count == PMVTravelAllowances.Vehicles.Count)
            {
                PMVTravelAllowances.ShowAddVehicleButton = false;
            }

            RaisePropertyChanged(() => ShowAddVehicleButton);
            RaisePropertyChanged(() => ShowMileageTotal);
        }

        /// <summary>
        /// Adds one vehicle for each selected type, each holding only its type. The recalculation
        /// fills in the rest, and on the PMV form it numbers and wraps the new vehicles before the
        /// view is signalled.
        /// </summary>
        private async Task OnMessage(ClaimAddVehicleMessage message)
        {
            foreach (var parameterSelectedVehicleType in message.Parameters.SelectedVehicleTypes)
            {
                var vehicle = new ClaimPMVTravelVehicle()
                {
                    VehicleType = parameterSelectedVehicleType.Id
                };

                PMVTravelAllowances.Vehicles.Add(vehicle);
            }
            await OnPropertyChangedAsync();

            _interaction.Raise(true);
        }

        /// <summary>
        /// Replaces the rows with the commercial form's rows, without checking the form flags.
        /// </summary>
        private void UpdateCommercialInfo()
        {
            Items = CreateCommercialItems();
        }

        /// <summary>
        /// Replaces the rows with the PMV form's rows, without checking the form flags.
        /// </summary>
        private void UpdatePMVInfo()
        {
            Items = CreatePMVItems();
        }

        #region Items
        /// <summary>
        /// The link row is always first. An Other carrier type gets only the carrier-type row plus any
        /// warning, with no distance or totals. PMV also gets the province or custom
        /// rate row, the distance row and the totals.
        /// </summary>
        private List<Item> CreateCommercialItems()
        {
            var items = new List<Item>();

            items.Add(new Item(this, null)
            {
                Title = KilometreRatesLookUP,
                PType = PropertyType.Link,
                Command = ShowKilometreRatesLookupLink
            });

            if (ShowCommercialTravelAllowances)
            {                

                // The carrier-type row stays for Other, so the user can switch back to a carrier
                // that uses mileage.
                if (CommercialTravelAllowances.TransportToCommercialCarrier == TransportToCommercialCarrierType.Other)
                {
                    items.Add(new Item(this, null, isEditable: IsEditable)
                    {
                        Title = TextSource.GetText("CLAIMS_COMTRAVELERQ"),
                        PType = PropertyType.CarType,
                        GetDicts = () => CommercialCarrierTypes
                    });

                    if (!string.IsNullOrEmpty(CommercialTravelAllowances.WarningMessage))
                    {
                        items.Add(new Item(this, null)
                        {
                            Title = CommercialTravelAllowances.WarningMessage,
                            PType = PropertyType.Title,
                            Text = string.Empty
                        });
                    }
                }
                else
                {
                    items.Add(new Item(this, null, isEditable: IsEditable)
                    {
                        Title = TextSource.GetText("CLAIMS_COMTRAVELERQ"),
                        PType = PropertyType.CarType,
                        GetDicts = () => CommercialCarrierTypes
                    });

                    // This row is added even when a custom rate applies. It is then only marked
                    // invisible, and its text shows the formatted current rate.
                    items.Add(new Item(this, null, isEditable: IsEditable)
                    {
                        Title = TextSource.GetText("CLAIMS_VEHICLEPROVINCE"),
                        PType = PropertyType.ComProvince,
                        Text = MileageRate,
                        Zone = CommercialProvinces.Selected?.Title,
                        GetStringDicts = () => CommercialProvinces,
                        IsVisible = !CustomMileageRateVisible
                    });

                    if (CustomMileageRateVisible)
                    {
                        // Selecting this row on iOS opens the mileage-rate dialog through
                        // SelectionChangedCommandiOS.
                        items.Add(new Item(this, null)
                        {
                            Title = TextSource.GetText("CLAIMS_MILEAGERATE"),
                            PType = PropertyType.CustomRate,
                            Text = MileageCustomRate.ToString()
                        });
                    }

                    // Initializer order matters here. DecimalString is set after PType, so its
                    // setter writes the distance back to the right place. It is also set before
                    // OnDropDownChanged, so the setter finds no callback. Listing the callback
                    // first would start a recalculation on every build, which would rebuild the
                    // rows again.
                    items.Add(new Item(this, null, isEditable: IsEditable)
                    {
                        Title = TextSource.GetText("CLAIMS_COMCARRIERDISTANCE"),
                        PType = PropertyType.ComDistance,
                        DecimalString = DistanceToCommercialCarrier.ToString(),
                        Text = DistanceToCommercialCarrier == default(decimal) ? EmptyValueKey : DistanceToCommercialCarrier.ToString(),
                        OnDropDownChanged = OnPropertyChangedAsync
                    });

                    // The totals come last in the commercial form.
                    items.AddRange(CreateTotal());

                }
            }

            return items;
        }

        /// <summary>
        /// The PMV form gets a spacer and a total-distance row first. Both forms then get a spacer
        /// and the mileage total.
        /// </summary>
        private List<Item> CreateTotal()
        {
            var items = new List<Item>();

            if (ShowPMVTravelAllowances)
            {
                items.Add(new Item(this, null)
                {
                    Title = string.Empty,
                    PType = PropertyType.Title,
                    Text = string.Empty
                });

                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("_MOBILE_TOTALTRAVELDISTANCE"),
                    PType = PropertyType.TotalDistance,
                    Zone = string.IsNullOrEmpty(TotalTravelDistanceLabel) ? string.Empty : TotalTravelDistanceLabel,
                    Text = string.IsNullOrEmpty(DescriptionOfDistance) ? string.Empty : DescriptionOfDistance
                });
            }

            items.Add(new Item(this, null)
            {
                Title = string.Empty,
                PType = PropertyType.Title,
                Text = string.Empty
            });

            items.Add(new Item(this, null)
            {
                Title = TextSource.GetText("_MOBILE_TOTALMILEAGE"),
                PType = PropertyType.Total,
                Text = string.Format(@"$ {0:#,#.##}", MileageTotal)
            });

            return items;
        }

        /// <summary>
        /// Lists the link row, then the add-vehicle row when allowed, then a block of rows for each
        /// vehicle, then the totals. The header and province rows carry the vehicle's Id.
        /// </summary>
        private List<Item> CreatePMVItems()
        {
            var items = new List<Item>();

            items.Add(new Item(this, null)
            {
                Title = KilometreRatesLookUP,
                PType = PropertyType.Link,
                Command = ShowKilometreRatesLookupLink
            });

            if (ShowPMVTravelAllowances)
            {
                if (PMVTravelAllowances.ShowAddVehicleButton)
                {
                    items.Add(new Item(this, null)
                    {
                        Title = TitleVehicle,
                        PType = PropertyType.AddVehicle
                    });
                }

                foreach (var car in Vehicles)
                {
                    items.Add(new Item(this, null)
                    {
                        Id = car.Id,
                        Title = car.VehicleLabel.ToUpper(),
                        PType = car.ShowDeleteButton ? PropertyType.EditableTitle : PropertyType.Title,
                        Text = string.Empty,

                    });

                    items.Add(new Item(this, null)
                    {
                        Title = car.TypeOfVehicleLabel,
                        PType = PropertyType.ReadOnly,
                        Text = car.VehicleTypes.Selected.Title,
                    });

                    if (IsEditable)
                    {
                        items.Add(new Item(this, null)
                        {
                            Title = string.Empty,
                            PType = PropertyType.Title,
                            Text = string.Empty
                        });
                    }
                   

                    items.Add(new Item(this, null, isEditable: IsEditable)
                    {
                        Title = TextSource.GetText("CLAIMS_VEHICLEPROVINCE"),
                        Id = car.Id,
                        PType = PropertyType.PMVProvince,
                        Text = car.MileageRate,
                        Zone = car.Provinces.Selected?.Title,
                        GetStringDicts = () => car.Provinces
                    });

                    if (car.ShowOnSiteDistance)
                    {
                        // Vehicle is assigned before DecimalString, because the setter writes the
                        // parsed value into Vehicle.OnSiteDistance. DecimalString also comes
                        // before OnDropDownChanged, so building the row does not recalculate.
                        items.Add(new Item(this, null, isEditable: IsEditable)
                        {
                            Title = $"{TextSource.GetText("CLAIMS_ONSITEDISTANCE")}, {TextSource.GetText("_MOBILE_KM")}.",
                            PType = PropertyType.Distance,
                            Vehicle = car,
                            DecimalString = car.OnSiteDistance.ToString(),
                            OnDropDownChanged = OnPropertyChangedAsync,
                            Text = car.OnSiteDistance == default(decimal) ? EmptyValueKey : car.OnSiteDistance.ToString()
                        });
                    }
                }
            }

            items.AddRange(CreateTotal());

            return items;
        }

        /// <summary>
        /// If neither flag is set, the screen gets an empty list.
        /// </summary>
        private void CreateItems()
        {
            var items = new List<Item>();

            if (ShowPMVTravelAllowances)
            {
                items = CreatePMVItems();
            }

            if (ShowCommercialTravelAllowances)
            {
                items = CreateCommercialItems();
            }

            Items = items;
        }

        /// <summary>
        /// One screen row. It reads and writes the parent's state through Model. DropDownValues and
        /// DropDownStringValues call their delegate on each read. Only CarType rows set GetDicts
        /// and only province rows set GetStringDicts, so those properties are meant to be read on
        /// those rows alone.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Func<SelectableListModel<DictionaryItemStringModel>> GetStringDicts;

            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;

            public Func<Task> OnDropDownChanged;
            public int Id { get; set; }
            public string Title { get; set; }
            public bool IsVisible { get; set; }
            public string Text { get; set; }
            public string Zone { get; set; }
            public PropertyType PType { get; set; }

            public bool IsEditable { get; }
            public ICommand Command { get; set; }
            public ClaimEditMileageViewModel Model { get; set; }
            public ClaimPMVTravelVehicleWrapper Vehicle { get; set; }

            public SelectableListModel<DictionaryItemStringModel> DropDownStringValues
            {
                get
                {
                    return GetStringDicts.Invoke();
                }
            }

            public SelectableListModel<DictionaryItemModel> DropDownValues
            {
                get
                {
                    return GetDicts.Invoke();
                }
            }

            /// <summary>
            /// Keeps the parent as Model. Editability is fixed at construction and has no setter.
            /// </summary>
            public Item(ClaimEditMileageViewModel parent, string key, bool isEditable = false) : base(parent, key)
            {
                Model = parent;
                IsEditable = isEditable;
            }

            private string _decimalString;
            /// <summary>
            /// An empty value counts as "0". A successful parse writes the number to the vehicle or
            /// to the commercial allowances, depending on PType, and triggers the recalculation.
            /// The text is then read back from the stored value. For example, "12.50" shows as
            /// "12.50", "abc" changes nothing and shows the stored value, and a stored 0 shows as
            /// empty.
            /// </summary>
            public string DecimalString
            {
                get => _decimalString;
                set
                {
                    bool res = decimal.TryParse((string.IsNullOrEmpty(value)) ? "0" : value, out decimal val);
                    if (res)
                    {
                        if (PType == PropertyType.Distance)
                        {
                            Vehicle.OnSiteDistance = val;
                        }

                        if (PType == PropertyType.ComDistance)
                        {
                            Model.DistanceToCommercialCarrier = val;
                        }

                        if (OnDropDownChanged != null)
                        {
                            // The returned task is not awaited, so the setter finishes before the
                            // recalculation does.
                            OnDropDownChanged?.Invoke();
                        }
                    }

                    if (PType == PropertyType.Distance)
                    {
                        _decimalString = Vehicle.OnSiteDistance.ToString();
                    }

                    if (PType == PropertyType.ComDistance)
                    {
                        _decimalString = Model.DistanceToCommercialCarrier.ToString();                 
                    }

                    if (_decimalString == "0")
                    {
                        _decimalString = string.Empty;
                    }

                    RaisePropertyChanged(() => DecimalString);
                }
            }

            /// <summary>
            /// Resets the row's value by type. The dropdown rows return to their list's default
            /// selection, and the distance rows are set to 0. The distance resets go through
            /// DecimalString, so they also recalculate once the row has a callback.
            /// </summary>
            public void Clear()
            {
                if (PType == PropertyType.CarType)
                {
                    Model.CommercialCarrierTypes.SelectDefault();
                    DropDownValues.Selected = Model.CommercialCarrierTypes.Selected;
                }

                if (PType == PropertyType.ComProvince)
                {
                    Model.CommercialProvinces.SelectDefault();
                    DropDownStringValues.Selected = Model.CommercialProvinces.Selected;
                }

                if (PType == PropertyType.Distance)
                {
                    Vehicle.OnSiteDistance = default;
                    DecimalString = Vehicle.OnSiteDistance.ToString();
                }

                if (PType == PropertyType.ComDistance)
                {
                    Model.DistanceToCommercialCarrier = default;
                    DecimalString = Model.DistanceToCommercialCarrier.ToString();
                }
            }

            /// <summary>
            /// Pushes the row's text through the DecimalString setter, so it is parsed, stored and
            /// recalculated in the same way.
            /// </summary>
            public IMvxCommand SetNumberClaimCommand => new MvxCommand(() =>
            {
                DecimalString = Text;
            });

            /// <summary>
            /// Only a vehicle header row tagged EditableTitle starts a delete. It passes its
            /// vehicle's position Id.
            /// </summary>
            public IMvxCommand DeleteClaimCommand => new MvxCommand(() =>
            {
                if (PType == PropertyType.EditableTitle)
                {
                    Model.ConfirmDelete(Id);
                }
            });

            /// <summary>
            /// Lets the add-vehicle row reuse the parent's command, which filters out the types
            /// already in use.
            /// </summary>
            public IMvxCommand AddVehicleCommand => new MvxCommand(() =>
            {
                if (PType == PropertyType.AddVehicle)
                {
                    Model.AddVehicleCommand.Execute();
                }
            });

            /// <summary>
            /// A new command is built on every read. It shows the tow-or-trailer tooltip text with
            /// no title.
            /// </summary>
            public IMvxCommand ShowInfoCommand
            {
                get
                {
                    var param = new TooltipParameter(Model.TextSource.GetText("CLAIMS_IFTOWTRAILERTOOLTIP"));
                    return new MvxAsyncCommand(() =>
                    {
                        return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                    });
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Backing fields for the commands and the dialog service that are created once and cached.
        /// The back, link and row commands are not cached.
        /// </summary>
        private IMvxCommand _setMileageRateCommand;
        private IMvxCommand _saveCommand;
        private IMvxCommand _addVehicleCommand;
        private IDialogService _dialogService;
        private IMvxCommand _setDistanceCommand;
        private IMvxCommand<Item> _selectionChangedCommandiOS;
    }
}
