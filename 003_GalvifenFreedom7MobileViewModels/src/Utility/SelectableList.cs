/*
 * Wraps a list of dictionary items as a selectable view-model list, and exposes the current choice
 * through SelectedItem and the ItemSelected event. The constructor builds a SelectableListModel of
 * DictionaryItemStringModel wrappers and passes OnSelected as its action, so every change to
 * Selectables.Selected runs OnSelected. An optional placeholder entry sits at index 0 until an
 * item with a non-empty Id is first picked. At that point the placeholder is dropped and the list
 * is rebuilt.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Linq.Expressions;
using System.Linq;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public class SelectableList : MvxNotifyPropertyChanged
    {
        DictionaryItemStringModel _selectedItem;
        private readonly List<DictionaryItem> _selectablesDictionary;
        SelectableListModel<DictionaryItemStringModel> _selectables;

        public event EventHandler ItemSelected;

        public DictionaryItemStringModel SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        public SelectableListModel<DictionaryItemStringModel> Selectables
        {
            get { return _selectables; }
            set
            {
                _selectables = value;
                RaisePropertyChanged(() => Selectables);
            }
        }

        /// <summary>
        /// The caller's list is changed in place and stays shared with _selectablesDictionary, so
        /// later removals also show up in the caller's list.
        /// </summary>
        public SelectableList(List<DictionaryItem> selectablesDictionary, bool addDefaultOption)
        {
            _selectablesDictionary = selectablesDictionary;
            if (addDefaultOption)
            {
                _selectablesDictionary.Insert(0, new DictionaryItem { Title = "Select an option" });
            }
            Selectables = new SelectableListModel<DictionaryItemStringModel>(_selectablesDictionary.Select(x =>
            {
                return new DictionaryItemStringModel(x);
            }), OnSelected);
        }

        /// <summary>
        /// Selects through Selectables.Selected, which runs OnSelected. An empty id picks the first
        /// item whose Id is empty, and an id with no match leaves the selection unchanged.
        /// </summary>
        public void SelectId(string id)
        {
            // If default (empty) Item is created but there is already an selectableItem selected and the developer want to select the default again. So we will search the correct Item
            if (string.IsNullOrEmpty(id))
            {
                var item = Selectables.FirstOrDefault(x => string.IsNullOrEmpty(x.Id));
                if (item != null)
                {
                    Selectables.Selected = item;
                    return;
                }
            }
            else
            {
                var match = Selectables.FirstOrDefault(x => x.Id == id);
                if (match != null)
                {
                    Selectables.Selected = match;
                }
            }
        }

        void OnSelected(DictionaryItemStringModel item)
        {
            bool hasRemovedDefaultItem = false;
            var selectedId = item.Id;

            // Runs only while the first entry has an empty Id and the picked item does not. For
            // example, choosing id "7" from [placeholder, "7"] removes the placeholder from both
            // lists.
            if (Selectables.Any() && string.IsNullOrEmpty(Selectables.First().Id) && !string.IsNullOrEmpty(selectedId))
            {
                hasRemovedDefaultItem = true;
                _selectablesDictionary.RemoveAll(x => string.IsNullOrEmpty(x.Id));
                Selectables.RemoveAt(0);
            }

            if (hasRemovedDefaultItem)
            {
                // To get rid of double tapping when removing defaultItem
                Selectables = new SelectableListModel<DictionaryItemStringModel>(_selectablesDictionary.Select(x =>
                {
                    return new DictionaryItemStringModel(x);
                }), OnSelected);
                // Selecting in the new model runs OnSelected again, and the first entry now has a
                // non-empty Id. So this second call skips the removal, sets SelectedItem and
                // raises ItemSelected with a null sender.
                Selectables.Select(Selectables.First(x => x.Id == selectedId));
                return;
            }

            SelectedItem = item;
            ItemSelected?.Invoke(null, EventArgs.Empty);
        }
    }
}
