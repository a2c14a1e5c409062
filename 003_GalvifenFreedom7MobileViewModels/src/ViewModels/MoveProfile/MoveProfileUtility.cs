/*
 * Provides helper types for the move profile screens: a parameter for the country picker, three
 * list sections that build vehicle rows, and the country picker view model itself. Each section
 * decides in its constructor whether to build read rows or edit rows and fills itself once. The
 * rows read their values lazily through lambdas over the vehicle, but which rows exist is fixed
 * when the section is built. The country picker loads the country dictionary and preselects the
 * entry whose Id matches the parameter. On save it publishes one message for each flag set in the
 * parameter, then closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// Passed to SelectCountryViewModel. Id chooses the preselected country, and each flag that is
    /// true makes save publish its matching message. The flags are independent, so more than one
    /// message can be sent.
    /// </summary>
    public class MoveProfileSelectedParameter
    {
        public string Id { get; set; }
        public bool IsHomeOwnerCountry { get; set; } = false;
        public bool IsRenterCountry { get; set; } = false;
        public bool IsMailingAddressCountry { get; set; } = false;
        public bool IsDestinationDetailsCountry { get; set; } = false;
    }

    public class MoveProfileVehicleSection : List<IEditableTableViewItem>, ITitledList, IHasTitleAndCommandList
    {
        private string _listTitle;
        private IMvxCommand _command;

        public string ListTitle => _listTitle;

        public MvvmCross.Commands.IMvxCommand Command => _command;

        public bool HasPagePreviewTitle => false;

        /// <summary>
        /// Fills the rows first, then builds the title from the localized label and the vehicle
        /// number; for example, number 2 yields the label, a space and "2". Command exposes the
        /// vehicle's own RemoveVehicleCommand, so the section header can remove this vehicle.
        /// </summary>
        public MoveProfileVehicleSection(bool isReadMode, VehicleInfoViewModel vehicle, int number)
        {
            if (isReadMode)
                AddRange(CreateItemsRead(vehicle));
            else
                AddRange(CreateItemsEdit(vehicle));

            _listTitle = string.Format("{0} {1}", vehicle.TextSource.GetText("MOVEPROFILE_ADDVEHICLEBTN"), number);
            _command = vehicle.RemoveVehicleCommand;
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsRead(VehicleInfoViewModel vehicle)
        {
            return new IEditableTableViewItem[]
            {
                new ItemReadSimple(rowType: 0,
                                    title: vehicle.TextSource.GetText("MOVEPROFILE_DESTINTENTION"),
                                    value: () =>
                                    {
                                        // Evaluated when the row is displayed, so the row shows
                                        // whichever intention is selected at that time.
                                        return vehicle.Intentions.Selected.Title;
                                    }
                )
            };
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsEdit(VehicleInfoViewModel vehicle)
        {
            var ts = vehicle.TextSource;

            // Edit mode shows the same intention field as a required dictionary picker bound to
            // vehicle.Intentions.
            return new IEditableTableViewItem[]
            {
                new ItemEditDicts<DictionaryItemStringModel>(
                    rowType: 0,
                    isRequred: true,
                    selectableFunc: () => vehicle.Intentions,
                    propertyedItem: vehicle,
                    propertyName: nameof(VehicleInfoViewModel.Intentions),
                    commandFunc: null,
                    title: ts.GetText("MOVEPROFILE_DESTINTENTION")
                )
            };
        }
    }

    /// <summary>
    /// Holds the single registration question for a vehicle and has no title or command of its own.
    /// </summary>
    public class MoveProfileQuestionVehicleSection : List<IEditableTableViewItem>
    {
        public MoveProfileQuestionVehicleSection(bool isReadMode, VehicleInfoViewModel vehicle)
        {
            if (isReadMode)
                AddRange(CreateItemsRead(vehicle));
            else
                AddRange(CreateItemsEdit(vehicle));
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsRead(VehicleInfoViewModel vehicle)
        {
            var ts = vehicle.TextSource;
            return new IEditableTableViewItem[]
            {
                new ItemReadSimple(
                    rowType: 1,
                    title: ts.GetText("PRA_VEHICLEREGISTERED"),
                    value: () => vehicle.IsRegistered
                                                            ? ts.GetText("MOVEPROFILE_YESLBL")
                                                            : ts.GetText("MOVEPROFILE_NOLBL")
                )
            };
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsEdit(VehicleInfoViewModel vehicle)
        {
            var ts = vehicle.TextSource;
            return new IEditableTableViewItem[]
            {
                new ItemEditSimple<bool>(
                    rowType: 1,
                    title: ts.GetText("PRA_VEHICLEREGISTERED"),
                    isRequred: false,
                    valueFunc: () => vehicle.IsRegistered,
                    valueAction: s => vehicle.IsRegistered = s,
                    propertyedItem: vehicle,
                    commandFunc: null,
                    keyboardType: null,
                    numberOfLine: null,
                    showErrors: false,
                    isEditable: false,
                    valueToString: null,
                    valueFromString: null)
            };
        }
    }

    /// <summary>
    /// Holds the vehicle detail rows. The province row depends on IsRegistered in both modes, and
    /// in edit mode the VIN row depends on ShowVIN.
    /// </summary>
    public class MoveProfileVehicleAboutSection : List<IEditableTableViewItem>
    {
        public MoveProfileVehicleAboutSection(bool isReadMode, VehicleInfoViewModel vehicle)
        {
            if (isReadMode)
                AddRange(CreateItemsRead(vehicle));
            else
                AddRange(CreateItemsEdit(vehicle));
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsRead(VehicleInfoViewModel vehicle)
        {
            var ts = vehicle.TextSource;

            var list = new List<IEditableTableViewItem>();

            // Checked only while the section is built. Changing IsRegistered later neither adds
            // nor removes the province row; only a newly built section reflects the change.
            if (vehicle.IsRegistered)
            {
                list.Add(new ItemReadSimple(
                    rowType: 2,
                    title: ts.GetText("MOVEPROFILE_VEHICLEPROVINCE"),
                    value: () =>
                    {
                        return vehicle.Provincies.Selected.Title;
                    }));
            }

            // These four rows always appear in read mode, in the order model, plate, type and VIN.
            // VIN is shown here whatever ShowVIN is.
            list.AddRange(
                new ItemBase[]
                {
                    new ItemReadSimple(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VEHICLEMODEL"),
                        value: () => vehicle.MakeModel
                    ),
                    new ItemReadSimple(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VEHICLEPLATENUMBER"),
                        value: () => vehicle.PlateNumber
                    ),
                    new ItemReadSimple(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VEHICLETYPE"),
                        value: () => vehicle.Types.Selected.Title
                    ),
                    new ItemReadSimple(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VIN"),
                        value: () => vehicle.VIN
                    )
                });

            return list;
        }

        private IEnumerable<IEditableTableViewItem> CreateItemsEdit(VehicleInfoViewModel vehicle)
        {
            var ts = vehicle.TextSource;

            var list = new List<IEditableTableViewItem>();

            // The province row comes first when the vehicle is registered, matching the read
            // layout.
            if (vehicle.IsRegistered)
            {
                list.Add(new ItemEditDicts<DictionaryItemStringModel>(
                        rowType: 2,
                        isRequred: true,
                        selectableFunc: () => vehicle.Provincies,
                        propertyedItem: vehicle,
                        propertyName: nameof(VehicleInfoViewModel.Provincies),
                        commandFunc: null,
                        title: ts.GetText("MOVEPROFILE_VEHICLEPROVINCE")
                    )
                );
            }

            // All three fields are marked required. Each setter lambda writes back to the vehicle
            // property named in propertyName.
            list.AddRange(
                new ItemBase[]
                {
                    new ItemEditSimple<string>(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VEHICLEMODEL"),
                        isRequred: true,
                        valueFunc: () => vehicle.MakeModel,
                        valueAction: (string s) => vehicle.MakeModel = s,
                        propertyedItem: vehicle,
                        propertyName: nameof(VehicleInfoViewModel.MakeModel),
                        commandFunc: null,
                        keyboardType: null, 
                        numberOfLine: null, 
                        showErrors: false),
                    new ItemEditSimple<string>(
                        rowType: 2,
                        title: ts.GetText("MOVEPROFILE_VEHICLEPLATENUMBER"),
                        isRequred: true,
                        valueFunc: () => vehicle.PlateNumber,
                        valueAction: (string s) => vehicle.PlateNumber = s,
                        propertyedItem: vehicle,
                        propertyName: nameof(VehicleInfoViewModel.PlateNumber),
                        commandFunc: null,
                        keyboardType: null, 
                        numberOfLine: null,
                        showErrors: false),
                    new ItemEditDicts<DictionaryItemStringModel>(
                        rowType: 2,
                        isRequred: true,
                        selectableFunc: () => vehicle.Types,
                        propertyedItem: vehicle,
                        propertyName: nameof(VehicleInfoViewModel.Types),
                        commandFunc: null,
                        title: ts.GetText("MOVEPROFILE_VEHICLETYPE")
                    )
                });

            // VIN is offered in edit mode only when ShowVIN is set at build time. A registered
            // vehicle with ShowVIN therefore gets five rows, and an unregistered one without it
            // gets three.
            if (vehicle.ShowVIN)
            {
                list.Add(new ItemEditSimple<string>(rowType: 2,
                                                 title: ts.GetText("MOVEPROFILE_VIN"),
                                                 isRequred: true,
                                                 valueFunc: () => vehicle.VIN,
                                                 valueAction: (string s) => vehicle.VIN = s,
                                                 propertyedItem: vehicle,
                                                 propertyName: nameof(VehicleInfoViewModel.VIN), 
                                                 commandFunc: null,
                                                 keyboardType: null, 
                                                 numberOfLine: null,
                                                 showErrors: false));
            }

            return list;
        }
    }

    /// <summary>
    /// Country picker opened with a MoveProfileSelectedParameter. It reports the chosen country
    /// back through messenger messages, not through a return value.
    /// </summary>
    public class SelectCountryViewModel : BaseViewModel<MoveProfileSelectedParameter>
    {
        public string Title => TextSource.GetText("MOVEPROFILE_COUNTRY");

        private SelectableListModel<DictionaryItemStringModel> _countries;
        private IMvxCommand<DictionaryItemStringModel> _selectCommand;

        public SelectableListModel<DictionaryItemStringModel> Countries
        {
            get { return _countries; }
            set { _countries = value; RaisePropertyChanged(() => Countries); }
        }

        /// <summary>
        /// Marks the tapped item as selected and enables saving. CanSave starts false, so saving
        /// stays disabled until the user picks a country.
        /// </summary>
        public IMvxCommand<DictionaryItemStringModel> SelectCommand => _selectCommand ??
                       (_selectCommand = new MvxCommand<DictionaryItemStringModel>((DictionaryItemStringModel item) =>
                       {
                           this.Countries.Select(item);

                           CanSave = true;
                       }));

        private bool _canSave;
        public bool CanSave
        {
            get { return _canSave; }
            set { _canSave = value; RaisePropertyChanged(() => CanSave); }
        }

        public System.Threading.Tasks.Task Initialization { get; }
        /// <summary>
        /// Resolved from the IoC container on every access, not cached.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        /// <summary>
        /// MvvmCross calls Prepare before Initialize, so selectedParamameter is already set when
        /// RefreshData reads it.
        /// </summary>
        public override async Task Initialize()
        {
            await RefreshData();
        }

        private async Task RefreshData()
        {
            // Wraps each entry of the "countries" dictionary in a DictionaryItemStringModel and
            // replaces the whole Countries list, which raises a change notification.
            var counties = (await this.DictionaryService.Get("countries")).Select(d => new DictionaryItemStringModel(d)).ToList();
            this.Countries = new SelectableListModel<DictionaryItemStringModel>(counties);

            // A null Id leaves nothing preselected. Otherwise First needs a country with that
            // exact Id and throws InvalidOperationException when there is none.
            if (selectedParamameter.Id != null)
            {
                this.Countries.Selected = this.Countries.First(c=>c.Id == selectedParamameter.Id);
            }
        }

        /// <summary>
        /// Set by Prepare, then read by RefreshData for the preselection and by the save command
        /// for the message flags.
        /// </summary>
        private MoveProfileSelectedParameter selectedParamameter;

        public override void Prepare(MoveProfileSelectedParameter parameter)
        {
            selectedParamameter = parameter;
        }

        private IMvxCommand _saveBtnClickCommand;
        public IMvxCommand SaveBtnClickCommand
        {
            get
            {
                return _saveBtnClickCommand
                    ?? (_saveBtnClickCommand = new MvxAsyncCommand(async () =>
                    {
                        // Each flag is checked separately, so one save can publish several
                        // messages, all carrying the same selected country Id.
                        if (selectedParamameter.IsHomeOwnerCountry)
                        {
                            Messenger.Publish(new MoveProfileHomeOwnerSelectedCountryIdMessage(this) { CountryId = this.Countries.Selected.Id });
                        }

                        if (selectedParamameter.IsRenterCountry)
                        {
                            Messenger.Publish(new MoveProfileRenterSelectedCountryIdMessage(this) { CountryId = this.Countries.Selected.Id });
                        }

                        if (selectedParamameter.IsMailingAddressCountry)
                        {
                            Messenger.Publish(new MoveProfileMailingAddressSelectedCountryIdMessage(this) { CountryId = this.Countries.Selected.Id });
                        }

                        if (selectedParamameter.IsDestinationDetailsCountry)
                        {
                            Messenger.Publish(new MoveProfileDestinationDetailsSelectedCountryIdMessage(this) { CountryId = this.Countries.Selected.Id });
                        }

                        // Closes only after all the selected messages have been published.
                        await Navigator.Close(this);
                    }));
            }
        }

        private IMvxCommand _cancelCommand;
        public IMvxCommand CancelCommand
        {
            get
            {
                return _cancelCommand
                    ?? (_cancelCommand = new MvxCommand(async () =>
                    {
                        // Closes without publishing anything, so the caller's country stays
                        // unchanged.
                        await Navigator.Close(this);
                    }));
            }
        }
    }
}
