using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// What a screen does after a call: Back closes it, Validate keeps it open and shows its
    /// errors; as a previous action, Task has the screens behind reload their tasks.
    /// </summary>
    public enum Routings
    {
        None,
        Back,
        Validate,
        Task
    }

    /// <summary>
    /// The route a screen sets before a call; the route of a failed call is merged into it.
    /// </summary>
    public class NextRouting
    {
        public Routings Action { get; set; }

        public List<Routings> PrevActions { get; set; } = new List<Routings>();

        /// <summary>
        /// A failure that no field shows, for the screen's error popup.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// The other route takes over: its action, its previous actions and its error.
        /// </summary>
        public void Merge(NextRouting other)
        {
            Action = other.Action;
            PrevActions = other.PrevActions;
            Error = other.Error;
        }
    }

    public static class Router
    {
        public static async Task Route(NextRouting route, BaseViewModel viewModel)
        {
            if (route.Error != null)
                viewModel.ServiceError = new KeyValuePair<string, string>(string.Empty, route.Error);
            if (route.Action == Routings.Validate)
                viewModel.Validate();
            if (route.PrevActions.Contains(Routings.Task))
                BaseViewModel.Messenger.Publish(new TaskChangedMessage(viewModel));
            if (route.Action == Routings.Back)
                await BaseViewModel.Navigator.Close(viewModel);
        }
    }
}
