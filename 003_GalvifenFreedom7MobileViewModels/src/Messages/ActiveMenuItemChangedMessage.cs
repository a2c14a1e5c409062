using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Tells the menu which section is now shown, so it marks that entry active.
    /// </summary>
    public class ActiveMenuItemChangedMessage : MvxMessage
    {
        public ActiveMenuItemChangedMessage(object sender) : base(sender)
        {
        }

        public MenuType MenuType { get; set; }
    }
}
