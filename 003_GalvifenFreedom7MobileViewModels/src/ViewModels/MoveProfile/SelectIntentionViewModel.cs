/*
 * Presents a list of destination intentions from the dictionary service, lets the user pick one,
 * and hands the choice back to whoever listens for the selection message. Prepare stores the id to
 * preselect. Initialize starts app-settings monitoring, whose current-move hook loads the list and
 * marks the entry whose Id matches that id. Picking an item enables saving. Save publishes the
 * selected item and closes the view, while cancel just closes it. A small selectable item type
 * with a fixed title sits alongside.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    #region SelectIntentionViewModel
    public class SelectIntentionViewModel
        : BaseViewModel<MoveProfileSelectedParameter>
    {
        private IMvxCommand _cancelCommand;
        private MoveChooserItem _currentMove;
        private MoveProfileMoveDetails _dto;
        private SelectableListModel<DictionaryItemStringModel> _destinationIntentions;
        private IMvxCommand<DictionaryItemStringModel> _selectCommand;
        private IMvxCommand _saveBtnClickCommand;
        private bool _canSave;

        /// <summary>
        /// Set in Prepare and read in RefreshData; if no loaded item has this Id, the preselection
        /// ends up null.
        /// </summary>
        private string _id;

        public SelectableListModel<DictionaryItemStringModel> DestinationIntentions
        {
            get { return _destinationIntentions; }
            set { _destinationIntentions = value; RaisePropertyChanged(() => DestinationIntentions); }
        }

        public MoveProfileMoveDetails MoveDetailsDto
        {
            get { return _dto; }
            set { _dto = value; RaisePropertyChanged(() => MoveDetailsDto); }
        }

        public string Title => TextSource.GetText("MOVEPROFILE_DESTINTENTION");

        public bool CanSave
        {
            get { return _canSave; }
            set { _canSave = value; RaisePropertyChanged(() => CanSave); }
        }

        /// <summary>
        /// Each command is built on first access and cached in its field, so bindings always get
        /// the same instance.
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async  () =>               
        {
            await Navigator.Close(this);
        }));

        public IMvxCommand<DictionaryItemStringModel> SelectCommand => _selectCommand ?? (_selectCommand = new MvxCommand<DictionaryItemStringModel>((item)
            =>
        {
            DestinationIntentions.Select(item);
            // CanSave is only turned on here, so an item preselected from the id alone does not
            // enable saving until the user taps an entry.
            CanSave = true;            
        }));


        public IMvxCommand SaveBtnClickCommand => _saveBtnClickCommand ?? (_saveBtnClickCommand = new MvxCommand(async () =>
        {
            // The sender is passed as this view model, and the item is read from the list at the
            // moment of saving.
            Messenger.Publish(new MoveProfileSelectIntentionMessage(this) { SelectedItem = DestinationIntentions.Selected });
            await Navigator.Close(this);
        }));

        /// <summary>
        /// Resolved from the IoC container on every access rather than held in a field.
        /// </summary>
        public IDictionaryService DictionaryService => MvvmCross.Mvx.IoCProvider.Resolve<IDictionaryService>();

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        public async Task RefreshData()
        {
            var destinationTypeItems = await DictionaryService.Get(DictionaryConstants.DestionationIntensions);
            // Each refresh replaces the whole list model, so any earlier selection is dropped and
            // recomputed from the stored id on the next line.
            DestinationIntentions = new SelectableListModel<DictionaryItemStringModel>(destinationTypeItems.Select(d => new DictionaryItemStringModel(d)));
            DestinationIntentions.Selected = DestinationIntentions.FirstOrDefault(d => d.Id == _id);
        }
        
        public override void Prepare(MoveProfileSelectedParameter parameter)
        {
            _id = parameter.Id;
        }
    }
    #endregion

    #region SwitchItem
    /// <summary>
    /// Selectable, picker-compatible item whose title is fixed by the constructor and cannot change
    /// afterwards.
    /// </summary>
    public class SwitchItemModel : SelectableItemModel, IPickerViewItem
    {
        private string _title;

        public override string Title => _title;

        public SwitchItemModel(string title)
        {
            _title = title;
        }
    }
    #endregion
}
