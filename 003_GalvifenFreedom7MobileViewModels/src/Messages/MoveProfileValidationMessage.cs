/*
 * Messenger message that carries one boolean, IsRemovedIcon. It is false unless set after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileValidationMessage : MvxMessage
    {
        public MoveProfileValidationMessage(object sender) : base(sender)
        {
        }

        public bool IsRemovedIcon { get; set; }
    }
}
