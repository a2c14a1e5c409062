/*
 * One-way converter joining a move's origin city, province and country with ", " separators.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using MvvmCross.Converters;
using MvvmCross.Localization;
using System.Globalization;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class OriginFormatValueConverter : MvxValueConverter<MoveInfoModel, string>
    {
        protected override string Convert(MoveInfoModel value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null field concatenates as empty, so a missing city gives ", Province, Country"; a
            // null model throws NullReferenceException.
            return value.OriginCity + ", " + value.OriginProvince + ", " + value.OriginCountry;
        }
    }
}
