using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Carries a comment written for an advance; IsAdvanceComment tells the advance's own comment
    /// from a category's.
    /// </summary>
    public class AdvancesAddCommentMessage : MvxMessage
    {
        public AdvancesAddCommentMessage(object sender) : base(sender)
        {
        }

        public string Comment { get; set; }

        public bool IsAdvanceComment { get; set; }
    }
}
