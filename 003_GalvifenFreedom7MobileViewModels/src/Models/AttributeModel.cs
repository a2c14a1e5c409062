/*
 * Pairs an attribute label with its value for data binding. Each setter compares the new string
 * with the stored one and raises PropertyChanged only when they differ, so assigning the same text
 * again stays silent.
 */
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class AttributeModel : MvxNotifyPropertyChanged
    {
        private string _attribute;
        private string _value;

        public string Attribute
        {
            get
            {
                return _attribute;
            }
            set
            {
                // The string != operator is ordinal and case-sensitive, so changing "a" to "A"
                // still counts as a change and notifies.
                if (value != _attribute)
                {
                    _attribute = value;
                    RaisePropertyChanged(() => Attribute);
                }
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    RaisePropertyChanged(() => Value);
                }
            }
        }
    }
}
