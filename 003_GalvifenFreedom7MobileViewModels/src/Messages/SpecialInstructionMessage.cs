/*
 * Messenger message that carries a SpecialInstruction string. It is null until assigned after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class SpecialInstructionMessage : MvxMessage
    {
        public SpecialInstructionMessage(object sender) : base(sender)
        {
        }

        public string SpecialInstruction { get; set; }
    }
}
