/*
 * Messenger message that carries a SearchParameter in the singular Parameter property. It is null
 * until assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class SearchFilterMessage : MvxMessage
    {
        public SearchFilterMessage(object sender) : base(sender)
        {
        }

        public SearchParameter Parameter { get; set; }
    }
}
