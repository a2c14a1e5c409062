/*
 * Shows a view only when the bound advance status is Approved. Any other status, Draft included,
 * maps to Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class AdvancesApprovedAmountVisibilityValueConverter : MvxValueConverter<AdvanceStatus, ViewStates>
    {
        protected override ViewStates Convert(AdvanceStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an exact match on a single value, so a view that is not Approved is taken
            // out of the layout rather than left blank.
            if (value == AdvanceStatus.Approved)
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
