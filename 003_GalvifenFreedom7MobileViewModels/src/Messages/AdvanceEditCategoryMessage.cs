using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Carries an advance category edited on another screen, with its documents, back to the
    /// screens that show it.
    /// </summary>
    public class AdvanceEditCategoryMessage : MvxMessage
    {
        public AdvanceEditCategoryMessage(object sender) : base(sender)
        {
        }

        public AdvanceExpenseCategoryModel ExpenseCategory { get; set; }
    }
}
