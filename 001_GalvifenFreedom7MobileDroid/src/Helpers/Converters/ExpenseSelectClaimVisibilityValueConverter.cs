/*
 * Shows a view for an expense that is Validated and has no claim, meaning its ClaimId is null or
 * 0. Any other expense gives Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ExpenseSelectClaimVisibilityValueConverter : MvxValueConverter<ExpenseModel, ViewStates>
    {
        protected override ViewStates Convert(ExpenseModel expense, Type targetType, object parameter, CultureInfo culture)
        {
            // Status is read with no null check, so the bound expense is expected to be non-null.
            if (expense.Status == ExpenseStatus.Validated && (!expense.ClaimId.HasValue || expense.ClaimId.Value == 0))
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
