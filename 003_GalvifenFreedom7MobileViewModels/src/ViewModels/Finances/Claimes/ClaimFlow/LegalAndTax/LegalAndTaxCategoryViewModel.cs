/*
 * Lets the user pick one or more legal and tax fee categories for a home-expenses claim and stores
 * the choices as flags on the draft. Load builds the option list, which differs for HP and HS
 * drafts, and refresh marks options as selected from the flags already in the draft. Next and Back
 * turn the current selection back into a LegalAndTax object, write it to the draft with the target
 * step, save the draft and navigate. The buttons built on load tie these steps together: only
 * categories shown on the page are read from or written to the draft.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax
{
    public class LegalAndTaxCategoryViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Each option carries a LegalAndTaxType as its Data, which the switches below map to the
        /// matching flag.
        /// </summary>
        private RadioGroup<LegalAndTaxType> _claimCategoryList;

        public RadioGroup<LegalAndTaxType> ClaimCategoryList
        {
            get { return _claimCategoryList; }
            set { SetProperty(ref _claimCategoryList, value); }
        }

        /// <summary>
        /// Replaced in SetCategories, with different arguments for HP and HS drafts; left unchanged
        /// for any other draft state.
        /// </summary>
        private RadioGroup<int> _progressStepList;

        public RadioGroup<int> ProgressStepList
        {
            get { return _progressStepList; }
            set { SetProperty(ref _progressStepList, value); }
        }



        /// <summary>
        /// Null when the parameter or draft state is missing, or when the draft is not a
        /// HomeExpensesDraftState.
        /// </summary>
        public DraftStates.HomeExpensesDraftState HomeExpensesDraftState => _parameter
            ?.DraftState as DraftStates.HomeExpensesDraftState;

        public LegalAndTaxCategoryViewModel()
        {
            ClaimCategoryList = new RadioGroup<LegalAndTaxType>();
            // Multi-select, so several fee categories can be on at once, each mapping to its own
            // flag.
            ClaimCategoryList.IsMultiSelect = true;
            ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("LEGAL_TAX_TITLE");
            Instruction = TextSource.GetText("LEGAL_TAX_SUBTITLE");
            SetCategories();

            return base.OnLoad();
        }

        /// <summary>
        /// Set the categories for this claim
        /// </summary>
        private void SetCategories()
        {
            // Cleared first so that loading again does not add the options twice.
            ClaimCategoryList.ClearButtons();

            // HP drafts get five options and HS drafts four, with ldf and afpaf appearing in both.
            // Any other draft state leaves the list empty. Added options start unselected, and
            // OnRefresh sets the selection.
            if (this.HomeExpensesDraftState is HPDraftState)
            {
                ProgressStepList = CreateProgressStepList(2, 4);

                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE"), TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_SUBTITLE"), LegalAndTaxType.afpaf, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_TITLE"), TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_SUBTITLE"), LegalAndTaxType.ldf, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_TITLE"), TextSource.GetText("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_SUBTITLE"), LegalAndTaxType.mltt, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_TITLE"), TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_SUBTITLE"), LegalAndTaxType.ti, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_TITLE"), TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_SUBTITLE"), LegalAndTaxType.ltwt, false);
            }
            else if (this.HomeExpensesDraftState is HSDraftState)
            {
                ProgressStepList = CreateProgressStepList(2, 5);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE"), TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_SUBTITLE"), LegalAndTaxType.ltc, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_TITLE"), TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_SUBTITLE"), LegalAndTaxType.ldf, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE"), TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_SUBTITLE"), LegalAndTaxType.afpaf, false);
                ClaimCategoryList.Add( TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_TITLE"), TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_SUBTITLE"), LegalAndTaxType.cs, false);
            }

        }


        /// <summary>
        /// Copies each flag from the draft onto the button of the matching type. Flags for types
        /// that are not shown are ignored, and with no buttons nothing changes.
        /// </summary>
        protected override Task OnRefresh()
        {
            var legalAndTax = HomeExpensesDraftState.GetLegalAndTax();
            
            foreach (var option in ClaimCategoryList.Buttons)
            {
                switch (option.Data)
                {
                    case LegalAndTaxType.afpaf:
                        option.IsSelected = legalAndTax.afpaf;
                        break;
                    case LegalAndTaxType.ldf:
                        option.IsSelected = legalAndTax.ldf;
                        break;
                    case LegalAndTaxType.ti:
                        option.IsSelected = legalAndTax.ti;
                        break;
                    case LegalAndTaxType.ltwt:
                        option.IsSelected = legalAndTax.ltwt;
                        break;
                    case LegalAndTaxType.mltt:
                        option.IsSelected = legalAndTax.mltt;
                        break;
                    case LegalAndTaxType.ltc:
                        option.IsSelected = legalAndTax.ltc;
                        break;
                    case LegalAndTaxType.cs:
                        option.IsSelected = legalAndTax.cs;
                        break;
                }
            }

            return base.OnRefresh();
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // Built from the buttons only, not read from the draft.
                var legalAndTax = CreateLegalAndTaxData();


                // The draft is updated with the next step, then saved, then the page navigates.
                // There is no validation, so an empty selection is stored too.
                HomeExpensesDraftState
                    ?.UpdateLegalAndTax(legalAndTax, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Create the legal and Tax object to save
        /// </summary>
        private Web.Finance1Models.LegalAndTax CreateLegalAndTaxData()
        {
            // Starts from a new object, so flags for types not on the page are never set here. In
            // an HP draft, ltc and cs keep the values a new LegalAndTax starts with; in an HS
            // draft, so do ti, ltwt and mltt. For example, an HS page with ldf and cs selected
            // gives ldf and cs true, and ltc and afpaf false.
            var legalAndTax = new Web.Finance1Models.LegalAndTax();
            foreach (var option in ClaimCategoryList.Buttons)
            {
                switch (option.Data)
                {
                    case LegalAndTaxType.afpaf:
                        legalAndTax.afpaf = option.IsSelected;
                        break;
                    case LegalAndTaxType.ldf:
                        legalAndTax.ldf = option.IsSelected;
                        break;
                    case LegalAndTaxType.ti:
                        legalAndTax.ti = option.IsSelected;
                        break;
                    case LegalAndTaxType.ltwt:
                        legalAndTax.ltwt = option.IsSelected;
                        break;
                    case LegalAndTaxType.mltt:
                        legalAndTax.mltt = option.IsSelected;
                        break;
                    case LegalAndTaxType.ltc:
                        legalAndTax.ltc = option.IsSelected;
                        break;
                    case LegalAndTaxType.cs:
                        legalAndTax.cs = option.IsSelected;
                        break;
                }
            }

            return legalAndTax;
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back saves the current selection the same way, only with the previous step.
                var legalAndTax = CreateLegalAndTaxData();

                HomeExpensesDraftState
                    ?.UpdateLegalAndTax(legalAndTax, _pageNodeManager.PreviousStep);

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                // Reset on every path, including exceptions.
                IsBusy = false;
            }
        }

        private void ClaimCategoryList_ButtonClicked(object sender, LegalAndTaxType e) { }

    }
}
