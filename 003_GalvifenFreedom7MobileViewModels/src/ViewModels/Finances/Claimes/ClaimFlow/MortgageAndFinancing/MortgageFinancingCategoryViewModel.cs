/*
 * Runs the mortgage and financing category screen as a multi-select list of categories. The list
 * depends on the draft type: an HP draft shows six categories with progress step 1 of 4, and an HS
 * draft shows three with step 1 of 5. Refresh copies each stored flag onto the button with the
 * matching type. Next and Back rebuild a MortgageAndFinancing object from the buttons and store it
 * in the draft with the next or previous step. They then save the draft and navigate.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Newtonsoft.Json;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
	public class MortgageFinancingCategoryViewModel : ClaimBaseViewModel
	{
		/// <summary>
		/// Each button carries a MortgageAndFinancingType as its Data, and that value links the
		/// button to a field of the stored MortgageAndFinancing object.
		/// </summary>
		public RadioGroup<MortgageAndFinancingType> ClaimCategoryList
		{
			get { return _claimCategoryList; }
			set { SetProperty(ref _claimCategoryList, value); }
		}
		private RadioGroup<MortgageAndFinancingType> _claimCategoryList;


		/// <summary>
		/// This holds the progress indicator built in SetCategories, for example
		/// CreateProgressStepList(1, 4) for an HP draft.
		/// </summary>
		public RadioGroup<int> ProgressStepList
		{
			get { return _progressStepList; }
			set { SetProperty(ref _progressStepList, value); }
		}
		private RadioGroup<int> _progressStepList;


		public HomeExpensesDraftState HomeExpensesDraftState
		{
			get
			{
				return _parameter?.DraftState as HomeExpensesDraftState;
			}
		}

		public MortgageFinancingCategoryViewModel()
		{
			ClaimCategoryList = new RadioGroup<MortgageAndFinancingType>();
			// Multi-select lets several categories be chosen at once, and each button keeps its
			// own IsSelected value.
			ClaimCategoryList.IsMultiSelect = true;
			ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
		}

		protected override Task OnLoad()
		{
			Title = TextSource.GetText("MORTGAGE_FINANCING_TITLE");
			Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");
			SetCategories();
			return base.OnLoad();
		}

		/// <summary>
		/// The buttons are cleared first so that a repeated load does not add them twice. Every
		/// button starts unselected, and OnRefresh then applies the stored choices. When the draft
		/// is neither HP nor HS, the list stays empty and ProgressStepList is left unchanged. The
		/// HS list reuses the maf type under home-appraisal text, so both draft types store that
		/// choice in the same field.
		/// </summary>
		private void SetCategories()
		{
			ClaimCategoryList.ClearButtons();

			if(HomeExpensesDraftState is HPDraftState)
			{
				ProgressStepList = CreateProgressStepList(1, 4);

				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_SUBTITLE"), MortgageAndFinancingType.maf, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_SUBTITLE"), MortgageAndFinancingType.mird, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_BRIDGE_FINANCING_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_BRIDGE_FINANCING_SUBTITLE"), MortgageAndFinancingType.bfi, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_DEFAULT_INSURANCE_SUBTITLE"), MortgageAndFinancingType.mdi, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_SHORT_TERM_LOAN_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_SHORT_TERM_LOAN_SUBTITLE"), MortgageAndFinancingType.stli, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_SUBTITLE"), MortgageAndFinancingType.smur, false);
			}
			else if(HomeExpensesDraftState is HSDraftState)
			{
				ProgressStepList = CreateProgressStepList(1, 5);
				ClaimCategoryList.Add(TextSource.GetText("HOME_APPRAISAL_FEE_TITLE"), TextSource.GetText("HOME_APPRAISAL_FEE_SUBTITLE"), MortgageAndFinancingType.maf, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_EQUITY_ASSISTANCE_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_EQUITY_ASSISTANCE_SUBTITLE"), MortgageAndFinancingType.hea, false);
				ClaimCategoryList.Add(TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_SUBTITLE"), MortgageAndFinancingType.merp, false);
			}
		}

		/// <summary>
		/// Only types that have a button are read. For example, on an HS draft the stored bfi flag
		/// is not shown because no bfi button exists.
		/// </summary>
		protected override Task OnRefresh()
		{
			var data = HomeExpensesDraftState.GetMortgageAndFinancing();
			foreach (var claim in ClaimCategoryList.Buttons)
			{
				switch (claim.Data)
				{
					case MortgageAndFinancingType.maf:
						claim.IsSelected = data.maf;
						break;
					case MortgageAndFinancingType.mdi:
						claim.IsSelected = data.mdi;
						break;
					case MortgageAndFinancingType.smur:
						claim.IsSelected = data.smur;
						break;
					case MortgageAndFinancingType.bfi:
						claim.IsSelected = data.bfi;
						break;
					case MortgageAndFinancingType.stli:
						claim.IsSelected = data.stli;
						break;
					case MortgageAndFinancingType.mird:
						claim.IsSelected = data.mird;
						break;
					case MortgageAndFinancingType.hea:
						claim.IsSelected = data.hea;
						break;
					case MortgageAndFinancingType.mdf:
						claim.IsSelected = data.mdf;
						break;
					case MortgageAndFinancingType.merp:
						claim.IsSelected = data.merp;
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

				// Selections are rebuilt from the buttons each time, so a category the user
				// unticked is stored as unselected.
				var updated = CreateMortgageAndFinancingData();

				HomeExpensesDraftState?.UpdateMortgageAndFinancing(updated, _pageNodeManager.NextStep);
				await SaveDraft();
				await _pageNodeManager.Next(this, _parameter, true);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// This starts from a new object, and only categories with a button are set. Example: on an
		/// HS draft with maf and merp ticked, the result has maf and merp true, hea false, and the
		/// HP-only fields left as the new object sets them.
		/// </summary>
		private Web.Finance1Models.MortgageAndFinancing CreateMortgageAndFinancingData()
		{
			var updatedData = new Web.Finance1Models.MortgageAndFinancing();
			foreach (var claim in ClaimCategoryList.Buttons)
			{
				switch (claim.Data)
				{
					case MortgageAndFinancingType.maf:
						updatedData.maf = claim.IsSelected;
						break;
					case MortgageAndFinancingType.mdi:
						updatedData.mdi = claim.IsSelected;
						break;
					case MortgageAndFinancingType.smur:
						updatedData.smur = claim.IsSelected;
						break;
					case MortgageAndFinancingType.bfi:
						updatedData.bfi = claim.IsSelected;
						break;
					case MortgageAndFinancingType.stli:
						updatedData.stli = claim.IsSelected;
						break;
					case MortgageAndFinancingType.mird:
						updatedData.mird = claim.IsSelected;
						break;
					case MortgageAndFinancingType.hea:
						updatedData.hea = claim.IsSelected;
						break;
					case MortgageAndFinancingType.mdf:
						updatedData.mdf = claim.IsSelected;
						break;
					case MortgageAndFinancingType.merp:
						updatedData.merp = claim.IsSelected;
						break;
				}
			}

			return updatedData;
		}

		/// <summary>
		/// Back saves the current selections with the previous step and does not check them first.
		/// </summary>
		protected override async Task OnBack()
		{
			try
			{
				IsBusy = true;

				var updated = CreateMortgageAndFinancingData();

				HomeExpensesDraftState?.UpdateMortgageAndFinancing(updated, _pageNodeManager.PreviousStep);
				await SaveDraft();
				await _pageNodeManager.Back(this, _parameter);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void ClaimCategoryList_ButtonClicked(object sender, MortgageAndFinancingType e)
		{
		}
	}
}
