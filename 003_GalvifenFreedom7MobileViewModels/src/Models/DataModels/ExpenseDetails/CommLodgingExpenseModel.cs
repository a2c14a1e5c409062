/*
 * Sets up a lodging expense whose date range is labeled Check-In and Check-Out.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class CommLodgingExpenseModel : ExpenseDetailsModel
    {
        IDialogService _dialogService => Mvx.IoCProvider.Resolve<IDialogService>();
        public StartEndDateModel ValidDateRange { get; private set; }

        public CommLodgingExpenseModel()
        {
            // The base class constructor runs before this body, so these titles land on the date
            // range of the ExpenseModel the base class provides.
            ExpenseModel.ValidDateRange.StartTitle = "Check-In";
            ExpenseModel.ValidDateRange.EndTitle = "Check-Out";
        }
    }
}
