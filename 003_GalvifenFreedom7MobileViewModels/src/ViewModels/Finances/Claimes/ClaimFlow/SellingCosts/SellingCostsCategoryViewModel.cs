/*
 * Lets the user tick which selling-cost categories apply to the claim: pse, rec, mi and hs. OnLoad
 * builds one button per category in a multi-select group and the progress list. OnRefresh then
 * copies the draft's SellingCosts flags onto those buttons, so loading must come first or there is
 * nothing to mark. Next and Back read the buttons back into a new SellingCosts object, store it in
 * the draft state with the step to resume at, save the draft and navigate.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    public class SellingCostsCategoryViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Each button carries its SellingCostsType as Data, which the refresh and export switches
        /// match on.
        /// </summary>
        RadioGroup<SellingCostsType> _claimCategoryList;
        RadioGroup<int> _progressStepList;

        public RadioGroup<SellingCostsType> ClaimCategoryList { get { return _claimCategoryList; } set { SetProperty(ref _claimCategoryList, value); } }
        public RadioGroup<int> ProgressStepList { get { return _progressStepList; } set => SetProperty(ref _progressStepList, value); }

        /// <summary>
        /// Null when the parameter's draft is another type; OnRefresh calls GetSellingCosts on it
        /// directly, so this page expects a HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        public SellingCostsCategoryViewModel()
        {
            ClaimCategoryList = new RadioGroup<SellingCostsType>();
            // Multi-select lets several categories be chosen at once, matching the separate bool
            // flag per category in SellingCosts.
            ClaimCategoryList.IsMultiSelect = true;
            ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
        }

        void ClaimCategoryList_ButtonClicked(object sender, SellingCostsType e)
        {

        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("SELLING_COSTS_TITLE");
            Instruction = TextSource.GetText("SELLING_COSTS_SUBTITLE");
            SetCategories();
            return base.OnLoad();
        }

        void SetCategories()
        {

            // Clearing first keeps repeated loads from adding duplicate buttons.
            ClaimCategoryList.ClearButtons();

            // Built from CreateProgressStepList(4, 5) and rebuilt on every load.
            ProgressStepList = CreateProgressStepList(4, 5);

            // Every button starts unselected; the actual selection comes from the draft in
            // OnRefresh.
            ClaimCategoryList.Add(TextSource.GetText("SELLING_COSTS_PRIVATE_EXPENSES_TITLE"), string.Empty, SellingCostsType.pse, false);
            ClaimCategoryList.Add(TextSource.GetText("SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE"), string.Empty, SellingCostsType.rec, false);
            ClaimCategoryList.Add(TextSource.GetText("SELLING_COSTS_MARKETING_INCENTIVE_TITLE"), string.Empty, SellingCostsType.mi, false);
            ClaimCategoryList.Add(TextSource.GetText("SELLING_COSTS_HOME_STAGING_TITLE"), string.Empty, SellingCostsType.hs, false);
        }

        protected override Task OnRefresh()
        {
            // Each button's Data is mapped to the matching flag; a button whose Data matches no
            // case keeps its current selection.
            var categories = HomeExpensesDraftState.GetSellingCosts();

            foreach (var category in ClaimCategoryList.Buttons)
            {
                switch (category.Data)
                {
                    case SellingCostsType.pse:
                        category.IsSelected = categories.pse;
                        break;
                    case SellingCostsType.rec:
                        category.IsSelected = categories.rec;
                        break;
                    case SellingCostsType.mi:
                        category.IsSelected = categories.mi;
                        break;
                    case SellingCostsType.hs:
                        category.IsSelected = categories.hs;
                        break;
                }
            }
            // The base refresh runs after the selections are restored.
            return base.OnRefresh();
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Taken from the buttons' current state, so it reflects what the user ticked on
                // this page.
                var categoryData = CreateSellingCostsData();

                // Stored with the next step before saving, so a resumed draft continues from
                // there.
                HomeExpensesDraftState?.UpdateSellingCosts(categoryData, _pageNodeManager.NextStep);

                await SaveDraft();

                // Navigation runs after the save completes; the finally block clears IsBusy even
                // if either call throws.
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a fresh object each time; a flag with no matching button keeps the type's default
        /// value.
        /// </summary>
        private Web.Finance1Models.SellingCosts CreateSellingCostsData()
        {
            var claimCategoryData = new Web.Finance1Models.SellingCosts();
           
            foreach (var category in ClaimCategoryList.Buttons)
            {
                switch (category.Data)
                {
                    case SellingCostsType.pse:
                        claimCategoryData.pse = category.IsSelected;
                        break;
                    case SellingCostsType.rec:
                        claimCategoryData.rec = category.IsSelected;
                        break;
                    case SellingCostsType.mi:
                        claimCategoryData.mi = category.IsSelected;
                        break;
                    case SellingCostsType.hs:
                        claimCategoryData.hs = category.IsSelected;
                        break;
                }
            }

            return claimCategoryData;
        }

        protected async override Task OnBack()
        {
            try
            {
                IsBusy = true;
                var categoryData = CreateSellingCostsData();
                // Back stores the current selection too, so ticks are not lost when returning to
                // the previous step.
                HomeExpensesDraftState?.UpdateSellingCosts(categoryData, _pageNodeManager.PreviousStep);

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
