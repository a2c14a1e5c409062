using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// Commercial storage of the vehicle: the date it went into storage and the dates paid for.
    /// </summary>
    public class PmvCommStorageExpenseModel : ExpenseDetailsModel
    {
        public DateModel DateIntoStorage { get; } = new DateModel(Mvx.IoCProvider.Resolve<IDialogService>());
    }
}
