/*
 * Messenger message that carries TaskFilterParameters from the tasks view models. Parameters is
 * null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class TaskFilterMessage : MvxMessage
    {
        public TaskFilterMessage(object sender) : base(sender)
        {
        }

        public TaskFilterParameters Parameters { get; set; }
    }
}
