using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Carries the claim picked on a selection screen to the screen that asked for it.
    /// </summary>
    public class ClaimModifyMessage<T> : MvxMessage
    {
        public ClaimModifyMessage(object sender) : base(sender)
        {
        }

        public T Selected { get; set; }
    }
}
