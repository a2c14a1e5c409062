/*
 * Groups checklist items under a name for a collapsible list; DisplayName joins Name and
 * Categories, and IsExpanded notifies bindings when a group opens or closes.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class CheckListGroupWrapper : ListModel<CheckListItem>
    {
        public string Name { get; set; }
        public string Categories { get; set; }


        public CheckListGroupWrapper(string name, IEnumerable<CheckListItem> collection) : base(collection)
        {
            Name = name;
        }

        public string DisplayName
        {
            get
            {
                // With Name "Safety" and Categories unset, this gives "Safety: ", since string
                // concatenation treats null as empty.
                return Name + ": " + Categories;
            }
        }

        bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

    }
}
