/*
 * Shows a view for any expense whose status is not Claimed. A Claimed expense gets Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ExpenseDeleteVisibilityValueConverter : MvxValueConverter<ExpenseStatus, ViewStates>
    {
        protected override ViewStates Convert(ExpenseStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // The test is negative, so every ExpenseStatus value other than Claimed leaves the
            // view visible.
            if (value != ExpenseStatus.Claimed)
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
