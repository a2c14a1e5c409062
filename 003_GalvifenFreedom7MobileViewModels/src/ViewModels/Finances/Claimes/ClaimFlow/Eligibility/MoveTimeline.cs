/*
 * Holds the text for a move timeline screen, an instruction with bold spans, plus an observable
 * list of timeline entries. The constructor reads the instruction and two localized phrases, then
 * locates each phrase inside the instruction to build the bold ranges.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class MoveTimeline : MvxNotifyPropertyChanged
    {
        private string _instruction;

        private PartialBoldModel _partialBoldInstruction;

        /// <summary>
        /// A new binder is created on every access, so each localized property builds its own
        /// binder.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public string Title => TextSource.GetText("TEXT_MOVE_TIMELINE");

        public string BoldedText1 => TextSource.GetText("INTERIM_MEAL_LOGIN_MISCELLANEOUS");

        public string BoldedText2 => TextSource.GetText("TEXT_TRAVEL_NEW_LOCATION");

        public string Instruction
        {
            get => _instruction;
            set => SetProperty(ref _instruction, value);
        }

        public PartialBoldModel PartialBoldInstruction
        {
            get => _partialBoldInstruction;
            set => SetProperty(ref _partialBoldInstruction, value);
        }

        /// <summary>
        /// Callers fill this list. The constructor leaves it empty.
        /// </summary>
        public MvxObservableCollection<MoveTimelineItem> MoveTimelineItems { get; set; } = new MvxObservableCollection<MoveTimelineItem>();
        #region Constructors

        public MoveTimeline()
        {
            string interimMealLoggingText = TextSource.GetText("TEXT_INTERIM_MEAL_LOGGING");
            string travelNewLocationText = TextSource.GetText("TEXT_TRAVEL_NEW_LOCATION");
            Instruction = TextSource.GetText("INSTR_BUILD_MOVE_TIMELINE");
            // Each span runs from the phrase's first index to that index plus the phrase length.
            // For example, a phrase found at 10 with length 8 gives Start 10 and End 18. A phrase
            // missing from the instruction gives Start -1 and End length-1.
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>()
                {
                    new BoldSpan{Start = Instruction.IndexOf(interimMealLoggingText), End = Instruction.IndexOf(interimMealLoggingText) + interimMealLoggingText.Length },
                    new BoldSpan{Start = Instruction.IndexOf(travelNewLocationText), End = Instruction.IndexOf(travelNewLocationText) + travelNewLocationText.Length }
                }
            };
        }

        #endregion
    }
}
