/*
 * Picks a drawable resource id for a search category. Photo gets the photo drawable, and every
 * other SearchCategory value falls back to header_diogenes.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class CategoryToImageValueConverter : MvxValueConverter<SearchCategory, int>
    {
        protected override int Convert(SearchCategory value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == SearchCategory.Photo)
            {
                return Resource.Drawable.photo;
            }
            return Resource.Drawable.header_diogenes;
        }
    }
}
