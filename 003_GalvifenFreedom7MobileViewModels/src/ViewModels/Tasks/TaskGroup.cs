/*
 * Holds one week's task rows under a localized "week of" header, using the week's start date as
 * the key. It also tracks whether the group is expanded, notifying bindings whenever that changes.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskGroup : ListModel<TaskListModelWrapper>
    {
        private IMvxLanguageBinder _textSource;
        /// <summary>
        /// Created on first use, with null passed for both constructor strings.
        /// </summary>
        public IMvxLanguageBinder TextSource => _textSource ?? (_textSource = new MvxLanguageBinder((string)null, (string)null));

        public DateTimeOffset StartWeek { get; set; }
        /// <summary>
        /// Appends StartWeek, formatted as a two-digit day, the full month name and a four-digit
        /// year, to the TASK_WEEKOF text.
        /// </summary>
        public String Header => TextSource.GetText("TASK_WEEKOF") + " " + StartWeek.ToString("dd MMMM, yyyy");

        public TaskGroup(DateTimeOffset date, IEnumerable<TaskListModelWrapper> collection) : base(collection)
        {
            StartWeek = date;
        }

        /// <summary>
        /// One week's tasks keyed by its start; the list's item click command goes with them.
        /// </summary>
        public TaskGroup(IGrouping<DateTimeOffset, TaskListModelWrapper> week, bool isExpanded, IMvxCommand<TaskListModelWrapper> itemClickCommand) : this(week.Key, week)
        {
            IsExpanded = isExpanded;
            ItemClickCommand = itemClickCommand;
        }

        /// <summary>
        /// Stays null when the group is built with the date-and-collection constructor.
        /// </summary>
        public IMvxCommand<TaskListModelWrapper> ItemClickCommand { get; }

        private bool _isExpanded;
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
