/*
 * Groups claim expenses under one status with localized requested and approved labels. Enumerating
 * the group yields its Expenses collection, so a grouped list can bind to it directly.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Localization;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseStatusGroupModel : IEnumerable<ClaimExpenseModel>
    {
        /// <summary>
        /// Creates a new binder on every access.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder();
        public string RequestedText { get; set; }
        public string ApprovedText { get; set; }
        public ExpenseStatus Status { get; set; }
        public ObservableCollection<ClaimExpenseModel> Expenses { get; set; }

        public ExpenseStatusGroupModel()
        {
            RequestedText = TextSource.GetText("CLAIMS_REQUESTEDLABEL");
            ApprovedText = TextSource.GetText("CLAIMS_APPROVEDLABEL");
        }

        public IEnumerator<ClaimExpenseModel> GetEnumerator()
        {
            // Expenses must be assigned before enumeration; a null collection throws here.
            return Expenses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
