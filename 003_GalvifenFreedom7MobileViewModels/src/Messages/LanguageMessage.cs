/*
 * Messenger message that carries the selected Language DTO. SelectedLanguage is null until it is
 * assigned after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class LanguageMessage : MvxMessage
    {
        public LanguageMessage(object sender) : base(sender)
        {
        }

        public Language SelectedLanguage { get; set; }
    }
}
