/*
 * Groups correspondence list items under one date, passing the item sequence to the ListModel
 * base, with an expansion flag that raises change notification while Date does not.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceListGroup : ListModel<CorrespondenceListItem>
    {
        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set { _isExpanded = value; RaisePropertyChanged(() => IsExpanded); }
        }
        public DateTimeOffset Date { get; set; }
        public CorrespondenceListGroup(IEnumerable<CorrespondenceListItem> collection, DateTimeOffset date) : base(collection)
        {
            Date = date;
        }
    }
}
