/*
 * Shows the title of a selected predefined answer in a dropdown: null for no selection, the title
 * when the answer id has text, otherwise an empty string.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DropdownSelectedAnswerValueConverter: MvxValueConverter<PredefinedAnswerModel, string>
    {
        protected override string Convert(PredefinedAnswerModel value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // The title is returned whenever the id's string form is non-empty; only an empty id
            // string yields "".
            if (!String.IsNullOrEmpty(value.AnswerId.ToString()))
            {
                return value.Title;
            }
            else
                return string.Empty;
        }
    }
}
