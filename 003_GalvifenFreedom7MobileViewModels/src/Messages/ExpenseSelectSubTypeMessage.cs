/*
 * Internal messenger message, visible only within this assembly. It carries the selected
 * DictionaryItemModel in Selected.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    class ExpenseSelectSubTypeMessage : MvxMessage
    {
        public ExpenseSelectSubTypeMessage(object sender) : base(sender)
        {
        }

        public DictionaryItemModel Selected { get; set; }
    }
}
