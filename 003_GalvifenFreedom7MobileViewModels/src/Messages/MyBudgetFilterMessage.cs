/*
 * Messenger message that carries a MyBudgetFilterParameter from the budget view models. Parameters
 * is null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MyBudgetFilterMessage : MvxMessage
    {
        public MyBudgetFilterMessage(object sender) : base(sender)
        {
        }

        public MyBudgetFilterParameter Parameters { get; set; }

    }
}
