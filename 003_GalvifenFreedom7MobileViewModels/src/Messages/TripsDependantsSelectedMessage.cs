/*
 * Messenger message that carries a list of TripEditDependantWrapper items in Dependants. The list
 * is null until assigned after the sender-only constructor.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class TripsDependantsSelectedMessage : MvxMessage
    {
        public TripsDependantsSelectedMessage(object sender) : base(sender)
        {
        }

        public List<TripEditDependantWrapper> Dependants { get; set; }
    }
}
