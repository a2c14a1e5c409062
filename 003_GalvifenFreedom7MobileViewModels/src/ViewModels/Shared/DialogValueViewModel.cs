/*
 * Holds a title and an editable value of type T for a value-entry dialog. It also derives, from T
 * alone, which InputType the view should offer.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared
{
    public class DialogValueViewModel<T> : BaseViewModel
    {
        private T _value;

        public string Title { get; set; }

        public T Value
        {
            get => _value;
            set
            {
                // Raises change notification so that bound views refresh when Value is replaced,
                // including when the constructor sets it.
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        public DialogValueViewModel(string title, T value)
        {
            Title = title;
            Value = value;
        }

        public InputType CurrentType
        {
            get
            {
                // The check compares exact types: int gives Number, decimal and decimal? give
                // Decimal, and every other type, including int? and string, gives Text.
                if (typeof(T) == typeof(int))
                {
                    return InputType.Number;
                }
                else if (typeof(T) == typeof(decimal))
                {
                    return InputType.Decimal;
                }
                else if (typeof(T) == typeof(decimal?))
                {
                    return InputType.Decimal;
                }
                else
                {
                    return InputType.Text;
                }
            }
        }
    }
}
