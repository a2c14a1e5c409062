/*
 * Lets the user tick which other services apply to a home-expense claim. The draft state's type
 * picks the options: an HP draft offers four services and an HS draft offers two. OnRefresh copies
 * the draft's flags onto the buttons. OnNext and OnBack turn the buttons back into a flags object,
 * store it in the draft with the next or previous step, save the draft and navigate.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    public class OtherServicesCategoryViewModel : ClaimBaseViewModel
    {
        private RadioGroup<OtherServicesType> _claimCategoryList;
        private RadioGroup<int> _progressStepList;

        public RadioGroup<OtherServicesType> ClaimCategoryList
        {
            get => _claimCategoryList;
            set => SetProperty(ref _claimCategoryList, value);
        }

        public RadioGroup<int> ProgressStepList
        {
            get => _progressStepList;
            set => SetProperty(ref _progressStepList, value);
        }

        /// <summary>
        /// Cast with as, so it is null when the draft is of another type; both kind checks are then
        /// false.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        /// <summary>
        /// Every branch tests HP before HS.
        /// </summary>
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;


        public OtherServicesCategoryViewModel() : base()
        {
            ClaimCategoryList = new RadioGroup<OtherServicesType>();
            // Several services can be ticked at once.
            ClaimCategoryList.IsMultiSelect = true;
            ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
        }

        private void ClaimCategoryList_ButtonClicked(object sender, OtherServicesType e)
        {
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("OTHER_SERVICES_TITLE");
            Instruction = TextSource.GetText("OTHER_SERVICES_SUBTITLE");
            SetCategories();
            return base.OnLoad();
        }

        private void SetCategories()
        {
            // Cleared first so that loading again does not duplicate buttons. With neither draft
            // kind, the list stays empty and ProgressStepList is left unchanged.
            ClaimCategoryList.ClearButtons();
            if (IsHPDraftState)
            {
                ProgressStepList = CreateProgressStepList(4, 4);

                // Each button carries its OtherServicesType as Data, which the switches in
                // OnRefresh and the Create methods match on; all buttons start unselected.
                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_NEW_HOME_WARRANTY_TITLE"), string.Empty, OtherServicesType.nhw, false);
                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_ALTERING_LOCKS_TITLE"), string.Empty, OtherServicesType.lal, false);
                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_RENOVATIONS_FOR_DISABLED_TITLE"), string.Empty, OtherServicesType.hrd, false);
                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_CLEANING_AT_DESTINATION_TITLE"), string.Empty, OtherServicesType.cd, false);
            }
            else if (IsHSDraftState)
            {
                // The HS list has two options against the HP list's four, and the progress list
                // arguments differ between the kinds.
                ProgressStepList = CreateProgressStepList(5, 5);

                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_CLEANING_AT_ORIGIN_TITLE"), string.Empty, OtherServicesType.co, false);
                ClaimCategoryList.Add(TextSource.GetText("OTHER_SERVICES_APPRAISAL_INCOME_ACREAGE_TITLE"), string.Empty, OtherServicesType.aia, false);
            }
        }

        /// <summary>
        /// Only buttons whose Data has a matching case are set; any others keep their state.
        /// </summary>
        protected override Task OnRefresh()
        {

            if (IsHPDraftState)
            {
                // Flags are copied one per button by matching Data. For example, a draft with lal
                // true and the rest false leaves only that button selected.
                var services = HomeExpensesDraftState.GetOtherHpServices();

                foreach (var button in ClaimCategoryList.Buttons)
                {
                    switch (button.Data)
                    {
                        case OtherServicesType.cd:
                            button.IsSelected = services.cd;
                            break;
                        case OtherServicesType.lal:
                            button.IsSelected = services.lal;
                            break;
                        case OtherServicesType.nhw:
                            button.IsSelected = services.nhw;
                            break;
                        case OtherServicesType.hrd:
                            button.IsSelected = services.hrd;
                            break;
                    }
                }
            }
            else if (IsHSDraftState)
            {
                // HS drafts carry only co and aia flags, so only those two cases exist here.
                var services = HomeExpensesDraftState.GetOtherHsServices();

                foreach (var button in ClaimCategoryList.Buttons)
                {
                    switch (button.Data)
                    {
                        case OtherServicesType.co:
                            button.IsSelected = services.co;
                            break;
                        case OtherServicesType.aia:
                            button.IsSelected = services.aia;
                            break;

                    }
                }
            }
            return base.OnRefresh();
        }

        /// <summary>
        /// Writes the ticked services before saving and navigating. When the draft is neither kind,
        /// nothing is written, but the draft is still saved and the flow moves on.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                if (IsHPDraftState)
                {
                    var otherServices = CreateOtherHpServicesData();
                    HomeExpensesDraftState?.UpdateOtherServices(otherServices, _pageNodeManager.NextStep);
                }
                else if (IsHSDraftState)
                {
                    var otherServices = CreateOtherHsServicesData();
                    HomeExpensesDraftState?.UpdateOtherHsServices(otherServices, _pageNodeManager.NextStep);
                }
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a fresh HP flags object from the buttons; a service with no button keeps its
        /// default value.
        /// </summary>
        private OtherHpServices CreateOtherHpServicesData()
        {
            var otherServices = new OtherHpServices();
            foreach (var button in ClaimCategoryList.Buttons)
            {
                switch (button.Data)
                {
                    case OtherServicesType.cd:
                        otherServices.cd = button.IsSelected;
                        break;
                    case OtherServicesType.lal:
                        otherServices.lal = button.IsSelected;
                        break;
                    case OtherServicesType.nhw:
                        otherServices.nhw = button.IsSelected;
                        break;
                    case OtherServicesType.hrd:
                        otherServices.hrd = button.IsSelected;
                        break;
                }
            }
            return otherServices;
        }

        /// <summary>
        /// Fully qualified because inside this namespace the simple name OtherServices resolves to
        /// the namespace, not the model type.
        /// </summary>
        private Web.Finance1Models.OtherServices CreateOtherHsServicesData()
        {
            var otherServices = new Web.Finance1Models.OtherServices();
            foreach (var button in ClaimCategoryList.Buttons)
            {
                switch (button.Data)
                {
                    case OtherServicesType.co:
                        otherServices.co = button.IsSelected;
                        break;
                    case OtherServicesType.aia:
                        otherServices.aia = button.IsSelected;
                        break;
                }
            }
            return otherServices;
        }


        /// <summary>
        /// Mirrors OnNext, but stores PreviousStep and navigates back.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                if (IsHPDraftState)
                {
                    var otherServices = CreateOtherHpServicesData();
                    HomeExpensesDraftState?.UpdateOtherServices(otherServices, _pageNodeManager.PreviousStep);
                }
                else if (IsHSDraftState)
                {
                    var otherServices = CreateOtherHsServicesData();
                    HomeExpensesDraftState?.UpdateOtherHsServices(otherServices, _pageNodeManager.PreviousStep);
                }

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
