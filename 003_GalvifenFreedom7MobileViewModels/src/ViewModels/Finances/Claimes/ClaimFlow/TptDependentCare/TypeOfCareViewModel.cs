/*
 * Asks whether the dependent care was commercial or private and plans the pages that follow. The
 * pill value (DependentCareType) is mapped to the draft's DependantCareType: co for Commercial and
 * pr otherwise, in UpdateDraft, OnNext and OnBack alike. OnRefresh restores the pill from the
 * draft. OnNext rebuilds the following pages from the choice and the AskForArrageTpt flag, stores
 * the type with the next step, saves the draft and navigates.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare
{
    public class TypeOfCareViewModel : PillsViewModel<DependentCareType>
    {
        public TypeOfCareViewModel() : base(false)
        {
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();
            Title = TextSource.GetText("TITLE_WHAT_TYPE_DEPEND");

            Items.Add(TextSource.GetText("TEXT_COMMERCIAL"), DependentCareType.Commercial);
            Items.Add(TextSource.GetText("TITLE_NON_COMMERCIAL"), DependentCareType.Private);
        }

        protected override Task OnRefresh()
        {
            // This runs before the _blockRefresh check, so it happens even when the selection is
            // not restored.
            _pageNodeManager.ClearPagesAtCurrentPage();


            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var typeOfCare = _parameter.DraftState.GetTypeOfCare();
            // Any draft value other than co or pr matches no case, so no pill is clicked and the
            // current selection stays.
            switch (typeOfCare)
            {
                case DependantCareType.co:
                    Items.Buttons.First(x => x.Data == DependentCareType.Commercial).ClickCommand.Execute();
                    break;
                case DependantCareType.pr:
                    Items.Buttons.First(x => x.Data == DependentCareType.Private).ClickCommand.Execute();
                    break;
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Everything that is not Commercial is stored as private (pr), including the case
            // where nothing is selected.
            var commercial = SelectedItem == DependentCareType.Commercial ? DependantCareType.co : DependantCareType.pr;
            _parameter.DraftState.UpdateTypeOfCare(commercial, null);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // Pages inserted on an earlier pass are cleared before the new list is built, so a
                // changed choice is not added on top of the old one.
                _pageNodeManager.ClearPagesAtCurrentPage();

                var nextSteps = new System.Collections.Generic.List<ClaimStep>();

                // For example, Commercial with AskForArrageTpt true gives CommDepCareViewModel
                // then TptArrangeViewModel, while Private with it false gives only
                // PrivateDependentCareViewModel.
                if (SelectedItem == DependentCareType.Commercial)
                {
                    nextSteps.Add(_parameter.DraftState.GetClaimStep(typeof(CommDepCareViewModel)));

                    if (_parameter.DraftState.AskForArrageTpt)
                    {
                        nextSteps.Add(_parameter.DraftState.GetClaimStep(typeof(TptArrangeViewModel)));
                    }
                }
                else if (SelectedItem == DependentCareType.Private)
                {
                    nextSteps.Add(_parameter.DraftState.GetClaimStep(typeof(PrivateDependentCareViewModel)));

                    if (_parameter.DraftState.AskForArrageTpt)
                    {
                        nextSteps.Add(_parameter.DraftState.GetClaimStep(typeof(TptArrangeViewModel)));
                    }
                }

                // With nothing selected the list is empty and no page is added, yet the type is
                // still saved as pr below.
                if (nextSteps.Any())
                {
                    _pageNodeManager.AddPagesInCurrentPage(nextSteps);
                }

                var commercial = SelectedItem == DependentCareType.Commercial ? DependantCareType.co : DependantCareType.pr;
                // NextStep is read only after the page list has been rebuilt above.
                _parameter.DraftState.UpdateTypeOfCare(commercial, _pageNodeManager.NextStep);


                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, enableDraft: true);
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

                // Going back stores the same mapping, paired with the previous step.
                var commercial = SelectedItem == DependentCareType.Commercial ? DependantCareType.co : DependantCareType.pr;
                _parameter.DraftState.UpdateTypeOfCare(commercial, _pageNodeManager.PreviousStep);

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
