using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Carries the expense categories picked for an existing advance back to its editor.
    /// </summary>
    public class AdvancesSelectCategoriesMessage : MvxMessage
    {
        public AdvancesSelectCategoriesMessage(object sender) : base(sender)
        {
        }

        public List<ExpenseCategoryModel> CategoryIds { get; set; }
    }
}
