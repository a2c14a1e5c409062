/*
 * Messenger message that carries a ClaimAllowancesExpensesFilterParameter in a settable property.
 * It is null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimAllowancesExpensesFilterMessage : MvxMessage
    {
        public ClaimAllowancesExpensesFilterMessage(object sender) : base(sender)
        {
        }

        public ClaimAllowancesExpensesFilterParameter Parameters { get; set; }
    }
}
