using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Asks the presenter to close every view it shows as a dialog.
    /// </summary>
    public class CloseAllDialogsPresentationHint : MvxPresentationHint
    {
    }

    public static class NavigationExtensions
    {
        public static Task<bool> CloseAllDialogsAsync(this IMvxNavigationService navigator)
        {
            return navigator.ChangePresentation(new CloseAllDialogsPresentationHint());
        }

        /// <summary>
        /// Lets the task run on unawaited; a failure is logged instead of lost.
        /// </summary>
        public static async void ToBackground(this Task task)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                Services.Logger.Instance.Error(ex);
            }
        }
    }
}
