/*
 * Holds one day's recordings as a bindable group, pairing the listed items with the date they
 * share and an expand flag the view can observe.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public  class RecordingListGroup : ListModel<RecordingListItem>
    {
        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Notifies even when set to the same value, since it raises without comparing
                // first.
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public DateTimeOffset Date { get; set; }

        public RecordingListGroup(IEnumerable<RecordingListItem> collection, DateTimeOffset date) : base(collection)
        {
            Date = date;
        }
    }
}
