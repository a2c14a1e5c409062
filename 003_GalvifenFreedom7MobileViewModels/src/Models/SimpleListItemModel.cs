/*
 * Title/subtitle items, and groups of them for grouped lists, where a group takes its header from
 * its first item.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class SimpleListItem
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }

        public SimpleListItem(string title, string subtitle)
        {
            Title = title;
            SubTitle = subtitle;
        }

        public SimpleListItem() { }
    }
    public class SimpleListItemGroup : ListModel<SimpleListItemInfo>
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }

        public SimpleListItemGroup()
        {

        }

        public SimpleListItemGroup(IEnumerable<SimpleListItemInfo> collection) : base(collection)
        {
            // The collection must hold at least one item, because Title and SubTitle are copied
            // from the first one. For example, from ["09:00", "09:30"] the header is "09:00".
            var first = collection.ToList().FirstOrDefault();
            Title = first.Title;
            SubTitle = first.Subtitle;
        }

        /// <summary>
        /// A group of texts; its header is the first text (a time slot's time), with no subtitle.
        /// </summary>
        public SimpleListItemGroup(IEnumerable<string> titles) : this(titles.Select(title => new SimpleListItemInfo { Title = title }))
        {
        }
    }

    public class SimpleListItemInfo : MvxNotifyPropertyChanged
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public SimpleListItemInfo()
        {
        }

        public SimpleListItemInfo(AvailableTimesResponse model)
        {
            // The subtitle holds the inventory id as text and the title holds the available time,
            // so the id can be read back from a selected item.
            Subtitle = model.InventoryID.ToString();
            Title = model.AvailableTime;
        }
    }
}
