/*
 * Messenger message that carries an integer CategoryId. It reads zero unless it is assigned after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimSelectCategoriesMessage : MvxMessage
    {
        public ClaimSelectCategoriesMessage(object sender) : base(sender)
        {
        }

        public int CategoryId { get; set; }
    }
}
