/*
 * Messenger message that carries a SearchAreaParameter from the supplier view models. It is null
 * until assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class SearchAreaMessage : MvxMessage
    {
        public SearchAreaMessage(object sender) : base(sender)
        {
        }

        public SearchAreaParameter Parameters { get; set; }
    }
}
