/*
 * Holds one date's notifications for a list view, with an expanded flag that the view binds to;
 * the base ListModel holds the items.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{

    public class NotificationListGroup : ListModel<NotificationListItem>
    {
        /// <summary>
        /// Starts false, so a new group shows collapsed until it is set.
        /// </summary>
        bool _isExpanded;

        /// <summary>
        /// The setter always raises a change, even when the value is unchanged.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// The date the group is filed under, as given to the constructor.
        /// </summary>
        public DateTimeOffset Date { get; set; }

        public NotificationListGroup(IEnumerable<NotificationListItem> collection, DateTimeOffset date) : base(collection)
        {
            Date = date;
        }

        /// <summary>
        /// An empty group that the caller fills.
        /// </summary>
        public NotificationListGroup()
        {
        }

        /// <summary>
        /// Set by the caller: the group's notifications not yet viewed.
        /// </summary>
        public int UnreadCount { get; set; }
    }
}
