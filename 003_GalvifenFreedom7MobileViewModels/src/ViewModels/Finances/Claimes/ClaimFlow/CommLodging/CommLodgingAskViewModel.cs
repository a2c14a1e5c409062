/*
 * Yes/no page that asks whether a dependant used a separate room and shapes the rest of the
 * commercial lodging flow from the answer. On refresh it restores the answer from the draft's
 * separateRoom flag. On Next it inserts the lodging expense page after the current one, plus the
 * dependant lodging page when the answer is Yes. It then records the answer with the next step,
 * saves the draft and moves on. The footer instruction is shown only while Yes is selected.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging {
    public class CommLodgingAskViewModel : PillsViewModel<YesNoEnum> {
        public CommLodgingAskViewModel() : base(false)
        {
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Subscribed on appear and removed on disappear, so repeated appearances never attach
            // the handler twice.
            PropertyChanged += CommLodgingAskViewModel_PropertyChanged;
        }

        public override void ViewDisappeared()
        {
            PropertyChanged -= CommLodgingAskViewModel_PropertyChanged;

            base.ViewDisappeared();
        }

        void CommLodgingAskViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName.Equals(nameof(SelectedItem)))
            {
                // Shows the footer instruction only while the selected pill is Yes.
                FooterInstructionVisible = (SelectedItem == YesNoEnum.Yes);
            }
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("TITLE_DEPENTANT_SEPARATE_ROOM");
            FooterInstruction = TextSource.GetText("INSTR_TWO_PAGE_COMMING_UP");

            // OnRefresh looks up these two buttons by their data, so they must be added before a
            // refresh runs.
            Items.Add(TextSource.GetText("_MOBILE_YES"), YesNoEnum.Yes);
            Items.Add(TextSource.GetText("PRA_NOLBL"), YesNoEnum.No);
        }

        protected override Task OnRefresh()
        {
            // Removes pages that an earlier Next inserted after this page, so the pages match the
            // answer chosen again.
            _pageNodeManager.ClearPagesAtCurrentPage();
            UpdateProgressModel();
            if (_parameter.DraftState.UserFlowState.details.separateRoom)
            {
                // Selecting through the button's ClickCommand goes through the same path as a tap;
                // First throws if no button carries that value.
                Items.Buttons.First(x => x.Data == YesNoEnum.Yes).ClickCommand.Execute();
                // Set directly because the PropertyChanged handler may not be attached yet during
                // refresh.
                FooterInstructionVisible = true;
            }
            else
            {
                Items.Buttons.First(x => x.Data == YesNoEnum.No).ClickCommand.Execute();
                FooterInstructionVisible = false;
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores only the answer; no step is passed here.
            _parameter.DraftState.CommLodgingAsk(SelectedItem == YesNoEnum.Yes, null);
        }

        protected override async Task OnNext()
        {
            try {
                IsBusy = true;

                // Clearing before adding keeps repeated Next presses from stacking duplicate
                // pages.
                _pageNodeManager.ClearPagesAtCurrentPage();
                var availablePages = new System.Collections.Generic.List<ClaimStep>();

                if (SelectedItem == YesNoEnum.Yes)
                {
                    availablePages.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                    availablePages.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingDepExpenseViewModel)));
                    _pageNodeManager.AddPagesInCurrentPage(availablePages);
                }
                else
                {
                    // A No answer inserts only the lodging expense page, so the dependant lodging
                    // page is skipped.
                    availablePages.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                    _pageNodeManager.AddPagesInCurrentPage(availablePages);
                }

                // Runs after the pages are inserted, so NextStep reflects the updated page
                // sequence.
                _parameter.DraftState.CommLodgingAsk(SelectedItem == YesNoEnum.Yes, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try {
                IsBusy = true;

                // Back changes no pages and only stores the answer with the previous step.
                _parameter.DraftState.CommLodgingAsk(SelectedItem == YesNoEnum.Yes, _pageNodeManager.PreviousStep);

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally {
                IsBusy = false;
            }
        }
    }
}
