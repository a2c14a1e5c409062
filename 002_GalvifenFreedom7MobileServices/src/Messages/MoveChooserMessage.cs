/*
 * Carries a chosen MoveChooserItem from a sender through the MvvmCross messenger, so subscribers
 * learn which move is now current.
 */
using MvvmCross.Plugin.Messenger;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.Services.Messages
{
    public class MoveChooserMessage : MvxMessage
    {
        public readonly MoveChooserItem CurrentMove = null;

        public MoveChooserMessage(object sender, MoveChooserItem move) : base(sender)
        {
            CurrentMove = move;
        }
    }
}
