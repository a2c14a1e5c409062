/*
 * Holds a titled list of attribute entries for binding: only Title raises change notification when
 * it changes, while Attributes is a plain List, so adding to it or replacing it notifies no bound
 * view.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class AttributeListModel : MvxNotifyPropertyChanged
    {
        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public List<AttributeModel> Attributes { get; set; } = new List<AttributeModel>();
    }
}
