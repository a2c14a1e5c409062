/*
 * Shows the values of an enum as selectable pills backed by a RadioGroup, and tracks the last
 * value clicked and whether the page is valid. It listens to the group's ButtonClicked only
 * between ViewAppearing and ViewDisappearing, so clicks made while the page is hidden change
 * nothing here.
 */
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class PillsViewModel<TItem> : ClaimBaseViewModel, IRadioGroup<TItem>
        where TItem : Enum
    {
        private RadioGroup<TItem> _items;

        public RadioGroup<TItem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private TItem _selectedItem;

        public TItem SelectedItem
        {
            get => _selectedItem;
            private set => SetProperty(ref _selectedItem, value);
        }

        public PillsViewModel(bool isMultiSelect = false)
        {
            Items = new RadioGroup<TItem>()
            {
                IsMultiSelect = isMultiSelect
            };
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }

        private void OnItemSelected(object sender, TItem e)
        {
            // In multi-select mode this is the value just clicked, even when that click turned it
            // off.
            SelectedItem = e;
            // SetProperty only raises when the value changes, so this explicit raise also notifies
            // when the same value is clicked again.
            RaisePropertyChanged(nameof(SelectedItem));
            // In single-select mode a click always leaves the clicked button selected, so any
            // click makes the page valid. In multi-select mode the page is valid only while at
            // least one button stays selected.
            if (!Items.IsMultiSelect) IsValid = true;
            else IsValid = Items?.Buttons?.Any(x => x.IsSelected) ?? false;
        }

        public override void ViewAppearing()
        {
            if (Items != null)
            {
                Items.ButtonClicked += OnItemSelected;
            }

            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            if (Items != null)
            {
                Items.ButtonClicked -= OnItemSelected;
            }

            base.ViewDisappearing();
        }
    }
}
