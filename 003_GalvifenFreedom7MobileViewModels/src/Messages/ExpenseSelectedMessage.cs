/*
 * Public messenger message that carries a selected DictionaryItemModel. Selected is null until it
 * is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ExpenseSelectedMessage : MvxMessage
    {
        public ExpenseSelectedMessage(object sender) : base(sender)
        {
        }

        public DictionaryItemModel Selected { get; set; }
    }
}
