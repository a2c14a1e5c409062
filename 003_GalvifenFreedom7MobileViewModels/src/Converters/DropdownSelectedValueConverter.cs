/*
 * Shows the title of a selected dictionary item in a dropdown, returning null for no selection and
 * an empty string when the item's id renders as empty text.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DropdownSelectedValueConverter : MvxValueConverter<DictionaryItemStringModel, string>
    {
        protected override string Convert(DictionaryItemStringModel value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value==null)
            {
                return null;
            }
            // The Title is used only when Id's string form is non-empty; otherwise the display is
            // blanked with "".
            if (!String.IsNullOrEmpty(value.Id.ToString()))
            {
                return value.Title;
            }
            else
                return string.Empty;
        }
    }
}
