using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Represents a message indicating that activity 
    /// for entering special instructions regarding a trip completed
    /// and a userb wants to see an updated trip in the edit trip screen.
    /// </summary>
    public class TripsEditCarRentalMessage : MvxMessage
    {
        /// <summary>
        /// The sender is passed to the base message so subscribers can see who published it.
        /// </summary>
        public TripsEditCarRentalMessage(object sender) : base(sender)
        {
        }

        /// <summary>
        /// Gets or sets the special instruction.
        /// </summary>
        /// <value>
        /// The special instruction.
        /// </value>
        public string SpecialInstruction { get; set; }
    }
}
