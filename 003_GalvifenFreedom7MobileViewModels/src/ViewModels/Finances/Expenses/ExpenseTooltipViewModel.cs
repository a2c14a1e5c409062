/*
 * Shows an info screen whose body text comes from the navigation parameter and whose title is a
 * fixed localized label. The back command closes it.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseTooltipViewModel : BaseViewModel<PageInfoParameter>
    {
        public string TooltipText { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Reads parameter.Text directly, so a null parameter throws.
        /// </summary>
        public override void Prepare(PageInfoParameter parameter)
        {
            TooltipText = parameter.Text;
            Title = TextSource.GetText("_MOBILE_INFO");
        }

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
    }
}
