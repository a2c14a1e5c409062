/*
 * Pairs one budget item DTO with its owning MyBudgetExpenseCategoryViewModel and turns the item's
 * funding envelope into a localized label once, at construction. Text lookups go through the
 * owning view model's TextSource.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

#endregion
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class MyBudgetItemModelWrapper : MvxNotifyPropertyChanged
    {

        public MyBudgetItemModelWrapper(Services.DTO.Finance.Budget.MyBudgetItemModel model, MyBudgetExpenseCategoryViewModel viewModel)
        {
            this.Item = model;
            // Must be set before the next line, because GetLocalizedValue reads TextSource, which
            // goes through BaseViewModel.
            this.BaseViewModel = viewModel;
            // Computed once, so later changes to Item do not update Funding.
            this.Funding = GetLocalizedValue(Item.FundingEnvelope.ToString());

        }

        /// <summary>
        /// Known envelope names map to localized text; any other name is returned unchanged.
        /// </summary>
        private string GetLocalizedValue(string text)
        {
            switch (text)
            {
                case "Core":
                    return TextSource.GetText("MYBUDGET_CORE");

                case "Custom":
                    return TextSource.GetText("MYBUDGET_CUSTOM");

                case "Personalized":
                    return TextSource.GetText("MYBUDGET_PERSONALIZED");

                default:
                    return text;
            }
        }

        public string Funding { get; set; }

        public Services.DTO.Finance.Budget.MyBudgetItemModel Item { get; set; }

        public MyBudgetExpenseCategoryViewModel BaseViewModel { get; set; }

        public IMvxLanguageBinder TextSource => this.BaseViewModel.TextSource;

    }
}
