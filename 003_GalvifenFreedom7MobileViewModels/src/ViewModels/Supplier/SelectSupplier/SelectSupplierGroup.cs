/*
 * Groups supplier item wrappers into one section of the supplier picker list. The section has a
 * display name, an expanded flag that notifies bound views when it changes, and an optional
 * command for sections that act as an add button.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier
{
    public class SelectSupplierGroup : ListModel<SelectSupplierItemWrapper>
    {
        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public string Name { get; set; }

        public bool IsAddButton { get; set; }

        public IMvxCommand Command { get; set; }

        /// <summary>
        /// isAddButton and command default to false and null, so plain groups need only their items
        /// and a name.
        /// </summary>
        public SelectSupplierGroup(
            IEnumerable<SelectSupplierItemWrapper> collection, 
            string name, 
            bool isAddButton = false,
            IMvxCommand command = null
        ) : base(collection)
        {
            Name = name;
            IsAddButton = isAddButton;
            Command = command;
        }
    }
}
