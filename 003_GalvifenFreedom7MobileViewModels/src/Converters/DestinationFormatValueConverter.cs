/*
 * Joins a move's destination city, province and country into one comma-separated line; a null
 * model gives an empty string.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DestinationFormatValueConverter: MvxValueConverter<MoveInfoModel, string>
    {
        protected override string Convert(MoveInfoModel value, Type targetType, object parameter, CultureInfo culture)
        {
           if (value == null)
           {
               // Only the model itself is checked; a null part interpolates as empty, leaving ",
               // ," gaps.
               return "";
           }
           return $"{value.DestinationCity}, {value.DestinationProvince}, {value.DestinationCountry}";
        }
    }
}
