/*
 * Groups expense details under one status string and offers a localization binder.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    using System.Collections.Generic;
    using Galvifen.Freedom7.Mobile.ViewModels.Localization;
    using MvvmCross.Localization;

    public class ExpenseByStatus
    {
        public string Status { get; set; }

        public List<ExpenseDetail> Expenses { get; set; }

        /// <summary>
        /// Builds a fresh binder on every read, keyed by the runtime type name.
        /// </summary>
        public IMvxLanguageBinder TextSource =>
            new MvxLanguageBinder(FreedomConstants.VMNameSpace, GetType().Name);
    }
}
