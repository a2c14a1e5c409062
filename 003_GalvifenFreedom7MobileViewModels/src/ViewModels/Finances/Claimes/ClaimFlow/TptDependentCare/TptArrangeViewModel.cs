/*
 * Shows a yes/no pill question, restores its answer from the claim draft and writes it back. On
 * refresh, the flag from GetIsDepCareTransport is replayed by clicking the matching pill. On Next,
 * a Yes inserts the TptDependentCareViewModel step after the current page; then the answer is
 * stored with the next step, the draft is saved and navigation moves on. Back stores the answer
 * with the previous step before leaving.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare
{
    public class TptArrangeViewModel : PillsViewModel<YesNoEnum>
    {
        public TptArrangeViewModel() : base(false)
        {
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();
            Title = TextSource.GetText("TITLE_AGREE_TRANSPORTATOIN");

            // Buttons are later found by this Data value with First, so both enum values must be
            // added here before OnRefresh runs, or the lookup throws.
            Items.Add(TextSource.GetText("CLAIMS_YESBTN"), YesNoEnum.Yes);
            Items.Add(TextSource.GetText("CLAIMS_NOBUTTON"), YesNoEnum.No);
        }

        protected override Task OnRefresh()
        {
            _pageNodeManager.ClearPagesAtCurrentPage();
            UpdateProgressModel();

            if (_parameter.DraftState.GetIsDepCareTransport())
            {
                // Executing the click command selects the pill as a tap would, so SelectedItem
                // matches the draft afterwards.
                Items.Buttons.First(x => x.Data == YesNoEnum.Yes).ClickCommand.Execute();
            }
            else
            {
                Items.Buttons.First(x => x.Data == YesNoEnum.No).ClickCommand.Execute();
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Outside navigation the answer is stored with a null step; OnNext and OnBack pass the
            // step they are moving to.
            _parameter.DraftState.UpdateCareTransport(SelectedItem == YesNoEnum.Yes, null);
        }

        protected override async Task OnNext()
        {
            _pageNodeManager.ClearPagesAtCurrentPage();
            var nextSteps = new System.Collections.Generic.List<ClaimStep>();

            // A No inserts nothing, so navigation continues to whatever step already follows this
            // page.
            if (SelectedItem == YesNoEnum.Yes)
            {
                nextSteps.Add(_parameter.DraftState.GetClaimStep(typeof(TptDependentCareViewModel)));
                _pageNodeManager.AddPagesInCurrentPage(nextSteps);
            }
           
            try
            {
                IsBusy = true;

                // NextStep is read only after the page list has been changed above.
                _parameter.DraftState.UpdateCareTransport(SelectedItem == YesNoEnum.Yes, _pageNodeManager.NextStep);


                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, enableDraft:true);
            }
            finally
            {
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                _parameter.DraftState.UpdateCareTransport(SelectedItem == YesNoEnum.Yes, _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
