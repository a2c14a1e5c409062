/*
 * Shows a view only when the bool parameter is false and the bound nullable int is null or 0.
 * Every other combination gives Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ExpenseAddReceiptVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be null or a boxed int.
            var claimId = (int?)value;
            // The parameter must be a boxed bool; a null or any other type makes this cast throw.
            var isPhoto = (bool)parameter;
            if (!isPhoto && (!claimId.HasValue || claimId == 0))
            {
                return ViewStates.Visible;
            }
            else
            {
                return ViewStates.Gone;
            }
        }
    }
}
