/*
 * Messenger message that carries an ExpensesFilterParameters object. The constructor sets only the
 * sender, which leaves Parameters null until it is assigned.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ExpensesFilterMessage : MvxMessage
    {
        public ExpensesFilterMessage(object sender) : base(sender)
        {
        }
        public ExpensesFilterParameters Parameters { get; set; }
    }
}
