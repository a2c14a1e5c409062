/*
 * Carries the optional task filter values (due-date range, category and completion) passed into
 * the filter screen and published back from it.
 */
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskFilterParameters
    {
        public DateTimeOffset? FromDueDate { get; set; }

        public DateTimeOffset? ToDueDate { get; set; }

        public string CategoryId { get; set; }

        public bool? IsCompleted { get; set; }
    }
}
