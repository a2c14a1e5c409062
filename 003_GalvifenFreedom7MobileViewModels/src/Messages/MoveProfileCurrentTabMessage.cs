/*
 * Messenger message that carries an integer CurrentTab. It is zero by default until set after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileCurrentTabMessage : MvxMessage
    {
        public MoveProfileCurrentTabMessage(object sender) : base(sender)
        {
        }

        public int CurrentTab { get; set; }
    }
}
