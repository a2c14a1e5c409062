/*
 * Holds one timeline entry: a title, a date and a flag for entries that show only their title.
 * Title and IsTitleOnly raise change notifications.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class MoveTimelineItem : MvxNotifyPropertyChanged
    {
        private string _title;

        private bool _isTitleOnly;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Date is a plain auto-property, so replacing it raises no change notification.
        /// </summary>
        public DateModel Date { get; set; }

        public bool IsTitleOnly
        {
            get => _isTitleOnly;
            set => SetProperty(ref _isTitleOnly, value);
        }
    }
}
