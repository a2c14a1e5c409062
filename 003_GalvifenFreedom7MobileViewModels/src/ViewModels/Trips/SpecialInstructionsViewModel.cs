/*
 * Lets the user edit the special instructions text passed in through PageInfoParameter and hands
 * the result back by message. Prepare seeds SpecialInstructions from the parameter. SaveCommand
 * publishes a SpecialInstructionMessage carrying this view model and the edited text, then closes.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips.Tooltip;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public class SpecialInstructionsViewModel : BaseViewModel<PageInfoParameter>
    {
        private string _specialInstructions;
     
        public string Title
        {
            get
            {
                return TextSource.GetText("TRIP_INSTRUCTIONS");
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // A new command is built on each read. Closing here publishes no message, so the
                // edit is dropped.
                return new MvxAsyncCommand(()=> Navigator.Close(this));
            }
        }

        public string SpecialInstructions
        {
            get { return _specialInstructions; }
            set
            {
                _specialInstructions = value;
                RaisePropertyChanged(() => SpecialInstructions);
            }
        }

        private IMvxCommand _saveCommand;

        public IMvxCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new MvxCommand(
                    async () =>
                    {
                        // The message is published before the close, so subscribers get the text
                        // while this view model is still open.
                        var specialInstructionMessage = new SpecialInstructionMessage(this) { SpecialInstruction = SpecialInstructions };
                        Messenger.Publish(specialInstructionMessage);

                        await Navigator.Close(this);
                    })); ;
            }
        }
        public override void Prepare(PageInfoParameter parameter)
        {
            SpecialInstructions = parameter.Text;
        }
    }
}
