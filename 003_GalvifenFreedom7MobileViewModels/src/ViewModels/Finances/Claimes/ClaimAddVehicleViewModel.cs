/*
 * Lets the user pick vehicle types from a list handed in by parameter. Prepare stores the
 * parameter and wraps each available type in an unselected VehicleWrapper. Each wrapper's Selected
 * setter calls back into SelectVehicle, so CanSave follows whether any row is selected. Save
 * publishes a ClaimAddVehicleMessage holding the available list and the selected types, then
 * closes; cancel only closes.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimAddVehicleViewModel : BaseViewModel<ClaimAddVehicleParameter>
    {
        private ClaimAddVehicleParameter _parameter;

        public override void Prepare(ClaimAddVehicleParameter parameter)
        {
            _parameter = parameter;
            // RefreshData runs synchronously and returns a completed task, so not awaiting it here
            // leaves nothing pending.
            RefreshData();
        }

        private List<VehicleWrapper> _vehicles;
        
        public Task RefreshData()
        {
           _vehicles = new List<VehicleWrapper>(_parameter.AvailableVehicleTypes.Select(x => new VehicleWrapper(x, this, false)));
           // Writes the field, not the property, so no CanSave change notification is raised here.
           _canSave = false;
           return CompletedTask;
        }

        public string Title => TextSource.GetText("CLAIMS_SELECTVEHICLE");
        public List<VehicleWrapper> Vehicles { get { return _vehicles; } set { _vehicles = value; RaisePropertyChanged(() => Vehicles); } }

        private bool _canSave;
        public bool CanSave { get { return _canSave; } set { _canSave = value; RaisePropertyChanged(() => CanSave); } }

        public Task SelectVehicle()
        {
            // True when at least one wrapper is selected; the Selected setter calls this on every
            // change.
            CanSave = Vehicles.FirstOrDefault(v => v.Selected) != null;
            return CompletedTask;
        }
        
        private IMvxCommand _saveCommand;
        public IMvxCommand SaveCommand => _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
                                                  {
                                                      // Selected types keep the order of the available
                                                      // list; with none selected the list is empty.
                                                      ClaimAddVehicleParameter parameter = new ClaimAddVehicleParameter()
                                                      {
                                                          AvailableVehicleTypes = _parameter.AvailableVehicleTypes,
                                                          SelectedVehicleTypes = _vehicles.Where(v => v.Selected)?.Select(v => v.VehicleDto)?.ToList()
                                                      };

                                                      ClaimAddVehicleMessage message = new ClaimAddVehicleMessage(this)
                                                      {
                                                          Parameters = parameter,
                                                      };
                                                      Messenger.Publish(message);
                                              
                                                      await Navigator.Close(this);

                                                  }));
        private IMvxCommand _cancelCommand;
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async() =>
                                                    {
                                                        await Navigator.Close(this);
                                            
                                                    }));

        /// <summary>
        /// Tapping a row toggles it, and the wrapper's setter then updates CanSave. A new command
        /// is built on every read of this property.
        /// </summary>
        public IMvxCommand<VehicleWrapper> SelectCommandItem => new MvxCommand<VehicleWrapper>((VehicleWrapper item) =>
                                                                {
                                                                    item.Selected = !item.Selected;
                                                                });
    }

    /// <summary>
    /// Wraps one vehicle type with a selection flag and a back reference to the picker.
    /// </summary>
    public class VehicleWrapper : MvxNotifyPropertyChanged, ISelectedListItem
    {
        private ClaimAddVehicleViewModel _viewModel;
        private bool _isSelected;
        public VehicleWrapper(DictionaryItem _dto, ClaimAddVehicleViewModel viewModel, bool isSelected = false)
        {
            VehicleDto = _dto;
            _viewModel = viewModel;
            // Assigns the field rather than the property so construction skips SelectVehicle,
            // which would read Vehicles before the new list is assigned.
            _isSelected = isSelected;
        }


        public bool Selected { get { return _isSelected; } set {
                _isSelected = value;
                // CanSave is recomputed before the Selected change notification is raised.
                _viewModel.SelectVehicle();
                RaisePropertyChanged(() => Selected);
            } }
        public DictionaryItem VehicleDto { get; set; }
    }
}
