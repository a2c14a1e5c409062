using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// A message whose handler answers it: Completion gets true to go ahead, false to stop.
    /// </summary>
    public abstract class MvxTaskMessage : MvxMessage
    {
        protected MvxTaskMessage(object sender) : base(sender)
        {
        }

        public TaskCompletionSource<bool> Completion { get; } = new TaskCompletionSource<bool>();
    }

    /// <summary>
    /// The member's suppliers that match the one about to be created; its handler decides
    /// whether that one is saved.
    /// </summary>
    public class DuplicateSuppliersMessage : MvxTaskMessage
    {
        public DuplicateSuppliersMessage(object sender) : base(sender)
        {
        }

        public IEnumerable<SupplierModel> Suppliers { get; set; }
    }

    public static class MessengerExtensions
    {
        /// <summary>
        /// Publishes the message and waits for its handler's answer; with no handler to answer,
        /// the task is cancelled and the answer is false.
        /// </summary>
        public static Task<bool> PublishOfTaskWithCancellation<TMessage>(this IMvxMessenger messenger, TMessage message) where TMessage : MvxTaskMessage
        {
            if (!messenger.HasSubscriptionsFor<TMessage>())
                message.Completion.TrySetResult(false);
            else
                messenger.Publish(message);
            return message.Completion.Task;
        }
    }
}
