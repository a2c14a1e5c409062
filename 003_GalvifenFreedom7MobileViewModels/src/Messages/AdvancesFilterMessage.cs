using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Publishes advance list filter choices from the filter screen back to the list.
    /// </summary>
    public class AdvancesFilterMessage : MvxMessage
    {
        public AdvancesFilterMessage(object sender) : base(sender)
        {
        }

        public AdvanceFilterParameters Parameters { get; set; }
    }
}
