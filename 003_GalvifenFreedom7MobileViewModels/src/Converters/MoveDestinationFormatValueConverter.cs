/*
 * Joins a move-chooser item's destination city, province and country with commas, or returns an
 * empty string for a null item.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class MoveDestinationFormatValueConverter : MvxValueConverter<MoveChooserItem, string>
    {
        protected override string Convert(MoveChooserItem value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null part interpolates as empty, so a missing province gives "CityA, , CountryA".
            return value == null ? "" : $"{value.DestinationCity}, {value.DestinationProvince}, {value.DestinationCountry}";
        }
    }
}
