/*
 * Shows a view only for an advance in Draft status. Draft returns Visible, and every other
 * AdvanceStatus value returns Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class AdvanceDeleteVisibilityValueConverter : MvxValueConverter<AdvanceStatus, ViewStates>
    {
        protected override ViewStates Convert(AdvanceStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // Gone rather than Invisible, so the hidden view also gives up its space in the
            // layout.
            if (value == AdvanceStatus.Draft)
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
