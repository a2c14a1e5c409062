/*
 * Keeps the home purchase and home sale parts of a claim draft in UserFlowState, and moves data
 * both ways between the stored draft records and the screen models. Update methods may first move
 * UserFlowState.step. They then either write a details object or rebuild every ExpenseDraft of one
 * expense type. Get methods read the data back and hand out a fresh empty object when nothing is
 * stored. Most expense types have a Get, a Set method that copies one ExpenseDraft into a screen
 * model, and an Update that copies screen models back; an Update with at least one item also moves
 * the type to the end of _expensesFlow. The GetAll methods group stored drafts by fixed sets of
 * expense types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates
{
	/// <summary>
	/// Class for Fee/amount claims
	/// </summary>
	public abstract class HomeExpensesDraftState : DraftState
	{
		/// <summary>
		/// Passes moveId straight to DraftState and sets up nothing else; the Get and Update
		/// methods below treat a null UserFlowState.expenses as empty and create it on the first
		/// save.
		/// </summary>
		public HomeExpensesDraftState(int moveId) : base(moveId)
		{

		}

		/// <summary>
		/// Looked up on every read, so it follows whatever text TextSource returns at that moment;
		/// derived drafts may override it.
		/// </summary>
		public virtual string HPExpanseTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

		#region Mortgage and Financing
		/// <summary>
		/// Replaces details.mortgageAndFinancing with the given object as a whole, with no field
		/// merge. A null nextStep leaves the current step alone; every Update method in this class
		/// begins with this optional step change.
		/// </summary>
		public virtual void UpdateMortgageAndFinancing(Web.Finance1Models.MortgageAndFinancing data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

			UserFlowState.details.mortgageAndFinancing = data;
		}
		#endregion

		#region Legal Tax
		/// <summary>
		/// Same shape as UpdateMortgageAndFinancing: optional step change, then the stored
		/// LegalAndTax is replaced by data. If data is null, GetLegalAndTax later hands back an
		/// empty object.
		/// </summary>
		public virtual void UpdateLegalAndTax(Web.Finance1Models.LegalAndTax data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

			UserFlowState.details.legalAndTax = data;
		}
		#endregion

		/// <summary>
		/// Home purchase and home sale share the single details.tsps slot, so this call overwrites
		/// any services saved by UpdateHomeSaleTSPSServices; only the document list is kept apart,
		/// in hpDocs.
		/// </summary>
		public virtual void UpdateHomePurchaseTSPSServices(TSPSServices data, List<ClaimDocument> claimDocuments, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

			// The list reference below is stored as is, so later changes the caller makes to
			// claimDocuments show up in the draft.
			UserFlowState.details.tsps = data;
			UserFlowState.details.hpDocs = claimDocuments;
		}

		/// <summary>
		/// Mirror of the purchase variant: writes the shared tsps slot and keeps its documents in
		/// hsDocs, leaving hpDocs as it was.
		/// </summary>
		public virtual void UpdateHomeSaleTSPSServices(TSPSServices data, List<ClaimDocument> claimDocuments, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

			UserFlowState.details.tsps = data;
			UserFlowState.details.hsDocs = claimDocuments;
		}

		/// <summary>
		/// Stores the inspection details object whole; GetInspections reads it back.
		/// </summary>
		public virtual void UpdateInspections(Inspections data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            UserFlowState.details.inspections = data;
		}

		/// <summary>
		/// Purchase-side other services go to details.otherServices, while the sale side uses
		/// otherHsServices through UpdateOtherHsServices, so the two never overwrite each other.
		/// </summary>
		public virtual void UpdateOtherServices(OtherHpServices data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            UserFlowState.details.otherServices = data;
		}

		public virtual void UpdateOtherHsServices(Web.Finance1Models.OtherServices data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            UserFlowState.details.otherHsServices = data;
		}

		/// <summary>
		/// Replaces the stored selling cost details; GetSellingCosts reads them back.
		/// </summary>
		public virtual void UpdateSellingCosts(Web.Finance1Models.SellingCosts data, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            UserFlowState.details.sellingCosts = data;
		}

		/// <summary>
		/// Writes the sale-side general info in one pass. Values are stored as given with no range
		/// checks, so ownedPercent and occupiedAsPrincipalResidencePercent keep whatever scale the
		/// caller uses.
		/// </summary>
		public virtual void UpdateHSGeneralInfo(AddressDetails destinationAddress, AddressDetails originAddress,
			string provinceId, bool isDependentInThirdLocation, decimal lotSize,
			decimal appraisedValue, decimal salePrice, DateTimeOffset? closingDate,
			Boolean incomeProducing, decimal occupiedAsPrincipalResidencePercent, Boolean isPropertyOwned, decimal ownedPercent, ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

			// The destination address is kept as primaryAddress only when a dependant is in a
			// third location; otherwise primaryAddress is cleared so a value from an earlier call
			// does not linger. Example: after calls with true and then false, GetPrimaryAddress
			// returns an empty AddressDetails. The origin address is stored in both branches.
			if (isDependentInThirdLocation)
			{
                UserFlowState.details.originAddress = originAddress;
                UserFlowState.details.primaryAddress = destinationAddress;
			}
			else
			{
                UserFlowState.details.originAddress = originAddress;
                UserFlowState.details.primaryAddress = null;
			}

            // lotSize, incomeProducing, isPropertyOwned, the occupancy and ownership percentages
            // and closingDate share their fields with UpdateHPGeneralInfo, so whichever general
            // info call runs last decides them.
            UserFlowState.details.provinceId = provinceId;
            UserFlowState.details.isDependentInThirdLocation = isDependentInThirdLocation;
            UserFlowState.details.lotSize = lotSize;
            UserFlowState.details.incomeProducing = incomeProducing;
            UserFlowState.details.appraisedValue = appraisedValue;
            UserFlowState.details.salePrice = salePrice;
            UserFlowState.details.isPropertyOwned = isPropertyOwned;
            UserFlowState.details.occupiedAsPrincipalResidencePercent = occupiedAsPrincipalResidencePercent;
            UserFlowState.details.ownedPercent = ownedPercent;
            UserFlowState.details.closingDate = closingDate;
		}

		/// <summary>
		/// Purchase-side general info. Unlike the sale variant it writes destinationAddress rather
		/// than primaryAddress and takes purchasePrice instead of salePrice and appraisedValue.
		/// </summary>
		public virtual void UpdateHPGeneralInfo(AddressDetails destinationAddress, decimal lotSize, decimal purchasePrice,
			DateTimeOffset? closingDate, Boolean incomeProducing, decimal occupiedAsPrincipalResidencePercent, Boolean isCoOwned, decimal ownedPercent, List<string> purchaserNames,
			ClaimStep? nextStep = null)
		{
			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            UserFlowState.details.destinationAddress = destinationAddress;
            UserFlowState.details.lotSize = lotSize;
            UserFlowState.details.incomeProducing = incomeProducing;
            UserFlowState.details.purchasePrice = purchasePrice;
            UserFlowState.details.closingDate = closingDate;
            UserFlowState.details.isCoOwned = isCoOwned;
            // Set to true whatever the caller passes; there is no parameter for it here.
            UserFlowState.details.isPropertyOwned = true;
            UserFlowState.details.occupiedAsPrincipalResidencePercent = occupiedAsPrincipalResidencePercent;
            // The list reference is stored as is, so later edits to purchaserNames by the caller
            // show up in the draft.
            UserFlowState.details.purchaserNames = purchaserNames;
            UserFlowState.details.ownedPercent = ownedPercent;
		}

		/// <summary>
		/// The ?? fallback returns a new empty AddressDetails that is not stored, so edits to it
		/// are lost unless they are passed back through an Update method. The other Get methods
		/// down to GetHSDocs work the same way.
		/// </summary>
		public virtual AddressDetails GetPrimaryAddress()
		{
			return UserFlowState.details.primaryAddress ?? new AddressDetails();
		}

		/// <summary>
		/// Origin address as saved by UpdateHSGeneralInfo, or a new empty one.
		/// </summary>
		public virtual AddressDetails GetOriginAddress()
		{
			return UserFlowState.details.originAddress ?? new AddressDetails();
		}

		/// <summary>
		/// Destination address as saved by UpdateHPGeneralInfo; the sale side keeps its destination
		/// in primaryAddress instead.
		/// </summary>
		public virtual AddressDetails GetDestinationAddress()
		{
			return UserFlowState.details.destinationAddress ?? new AddressDetails();
		}

		#region SetupTSPSAndMortgageAndFinancingDocuments
		/// <summary>
		/// Returns the shared tsps slot, whichever of the purchase or sale updates wrote it last.
		/// </summary>
		public virtual TSPSServices GetTSPSServices()
		{
			return UserFlowState.details.tsps ?? new TSPSServices();
		}
		#endregion

		#region Get Mortgage and Financing Expenses
		public virtual Web.Finance1Models.MortgageAndFinancing GetMortgageAndFinancing()
		{
			return UserFlowState.details.mortgageAndFinancing ?? new Web.Finance1Models.MortgageAndFinancing();
		}
		#endregion

		#region Legal Tax
		public virtual Web.Finance1Models.LegalAndTax GetLegalAndTax()
		{
			return UserFlowState.details.legalAndTax ?? new Web.Finance1Models.LegalAndTax();
		}
		#endregion

		public virtual Inspections GetInspections()
		{
			return UserFlowState.details.inspections ?? new Inspections();
		}

		public virtual OtherHpServices GetOtherHpServices()
		{
			return UserFlowState.details.otherServices ?? new OtherHpServices();
		}

		public virtual Web.Finance1Models.OtherServices GetOtherHsServices()
		{
			return UserFlowState.details.otherHsServices ?? new Web.Finance1Models.OtherServices();
		}

		public virtual Web.Finance1Models.SellingCosts GetSellingCosts()
		{
			return UserFlowState.details.sellingCosts ?? new Web.Finance1Models.SellingCosts();
		}

		/// <summary>
		/// Documents saved with UpdateHomePurchaseTSPSServices; a new empty list when none were
		/// saved.
		/// </summary>
		public virtual List<ClaimDocument> GetHPDocs()
		{
			return UserFlowState.details.hpDocs ?? new List<ClaimDocument>();
		}

		/// <summary>
		/// Documents saved with UpdateHomeSaleTSPSServices; a new empty list when none were saved.
		/// </summary>
		public virtual List<ClaimDocument> GetHSDocs()
		{
			return UserFlowState.details.hsDocs ?? new List<ClaimDocument>();
		}

		#region HS Home Equity Assistance
		/// <summary>
		/// Builds one screen model per stored draft of expenseType, in the order the drafts sit in
		/// UserFlowState.expenses. The typed Get methods below follow this pattern and differ only
		/// in the model they create and the Set method that fills it.
		/// </summary>
		public virtual IEnumerable<HSHomeEquityAssistanceExpenseDetailsModel> GetHSHomeEquityAssistanceExpenses(ExpenseType expenseType)
		{
			var list = new List<HSHomeEquityAssistanceExpenseDetailsModel>();
            // A null list means nothing has been saved yet; the empty result is returned without
            // creating the stored list.
            if (UserFlowState.expenses == null)
            {
				return list;
            }

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HSHomeEquityAssistanceExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Copies one draft into a home equity assistance model. count is cast to int for Quantity,
		/// so any fractional part is dropped. The remainder amount is only set when heaValue holds
		/// a value, so the model's default stays otherwise.
		/// </summary>
		protected void SetExpenseDetailsModel(HSHomeEquityAssistanceExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.HSHomeEquityAssistanceExpenseModel.ValidFee.Amount = expense.fee;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.ExpenseModel.Comment = expense.description;
			if (expense.heaValue.HasValue)
				e.HSHomeEquityAssistanceExpenseModel.RemainderAmount.Amount = (decimal)expense.heaValue;
			e.HSHomeEquityAssistanceExpenseModel.IsRemainderAmountRequested = expense.isHEAPortion;

			// Dates are copied only when present, so a draft without a date leaves the model's own
			// default in place.
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if(expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HSHomeEquityAssistanceExpenseModel.ValidClosingDateRange.StartDate = expense.start;
				}
			}

			// Receipts and documents are attached after the scalar fields through
			// SetExpenseDetailsModelReceiptsAndDocuments.
			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Rebuilds every draft of expenseType from the screen models. The existing drafts of that
		/// type are removed first, so calling this with an empty sequence deletes them all. Drafts
		/// of other types keep their place, and the new ones are appended to the end of the list.
		/// </summary>
		public virtual void UpdateHSHomeEquityAssistanceExpenses(IEnumerable<HSHomeEquityAssistanceExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            // Created on the first save, so the RemoveAll and Add calls below always have a list.
            if (UserFlowState.expenses == null)
            {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            // Removing before adding makes the call a replace rather than an append: saving the
            // same three models twice still leaves three drafts.
            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			// Remove-then-add keeps each type at most once in _expensesFlow and moves it to the
			// end, so the flow records the order in which non-empty types were last saved.
			// Example: flow [A, B] plus saving A gives [B, A]. An empty save leaves the flow
			// untouched even though its drafts were just removed.
			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				// Amount, fee, the remainder amount and the requested flag are taken from the
				// model when the draft is created; dates, type and attachments are added below.
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					fee = e.HSHomeEquityAssistanceExpenseModel.ValidFee.Amount,
					heaValue = e.HSHomeEquityAssistanceExpenseModel.RemainderAmount.Amount,
					isHEAPortion = e.HSHomeEquityAssistanceExpenseModel.IsRemainderAmountRequested
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					// UtcDateTime.Date converts the picked time to UTC and keeps only the day.
					// Example: 01:30 at offset +05:00 is 20:30 UTC the previous day, so the stored
					// day is one earlier than the one shown. Most Update methods below store dates
					// this way.
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if (e.HSHomeEquityAssistanceExpenseModel.ValidClosingDateRange.StartDate.HasValue)
				{
					expense.start = e.HSHomeEquityAssistanceExpenseModel.ValidClosingDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;

				// Fills the draft's receipts and documents from the model's attachments before the
				// draft joins the stored list.
				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

                UserFlowState.expenses.Add(expense);
			}
		}

		#endregion

		#region HP Date Amount And Fee Expense
		/// <summary>
		/// Same pattern as GetHSHomeEquityAssistanceExpenses, for drafts shown with a date, an
		/// amount and a fee.
		/// </summary>
		public virtual IEnumerable<HPDateAmountAndFeeExpenseDetailsModel> GetHPDateAmountAndFeeExpenses(ExpenseType expenseType)
		{
			var list = new List<HPDateAmountAndFeeExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPDateAmountAndFeeExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Like the home equity version without the remainder fields: count, amount, fee, location
		/// and description go to the model, plus the expense date and the closing date when set.
		/// </summary>
		protected void SetExpenseDetailsModel(HPDateAmountAndFeeExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.HPDateAmountAndFeeExpenseModel.ValidFee.Amount = expense.fee;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.ExpenseModel.Comment = expense.description;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if(expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HPDateAmountAndFeeExpenseModel.ValidClosingDateRange.StartDate = expense.start;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Replaces all drafts of expenseType. Each draft keeps amount, fee, the expense date and
		/// the closing date (in start) from its model, together with its attachments.
		/// </summary>
		public virtual void UpdateHPDateAmountAndFeeExpenses(IEnumerable<HPDateAmountAndFeeExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					fee = e.HPDateAmountAndFeeExpenseModel.ValidFee.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if(e.HPDateAmountAndFeeExpenseModel.ValidClosingDateRange.StartDate.HasValue)
				{
					expense.start = e.HPDateAmountAndFeeExpenseModel.ValidClosingDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HP Marketing Incentive Expenses

		/// <summary>
		/// Marketing incentive drafts can carry up to five dates: the expense date, two amendment
		/// dates, a closing date and a listing agreement date.
		/// </summary>
		public virtual IEnumerable<HPMarketingIncentiveExpenseDetailsModel> GetHPMarketingIncentiveExpenses(ExpenseType expenseType)
		{
			var list = new List<HPMarketingIncentiveExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPMarketingIncentiveExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Maps the extra dates onto the draft's generic fields: date1 holds the second amendment
		/// date, date2 the third, start the closing date and end the listing agreement date.
		/// UpdateHPMarketingIncentiveExpenses writes the same fields, so both sides must change
		/// together.
		/// </summary>
		protected void SetExpenseDetailsModel(HPMarketingIncentiveExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.HPMarketingIncentiveExpenseModel.ValidFee.Amount = expense.fee;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			if (expense.date1.HasValue)
			{
				if (expense.date1.HasValue)
				{
					e.HPMarketingIncentiveExpenseModel.ValidAmendmentDateRange2.StartDate = expense.date1;
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			if (expense.date2.HasValue)
			{
				if (expense.date2.HasValue)
				{
					e.HPMarketingIncentiveExpenseModel.ValidAmendmentDateRange3.StartDate = expense.date2;
				}
			}

			if (expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HPMarketingIncentiveExpenseModel.ValidClosingDateRange.StartDate = expense.start;
				}
			}

			if (expense.end.HasValue)
			{
				if (expense.end.HasValue)
				{
					e.HPMarketingIncentiveExpenseModel.ValidListingAgreementDateRange.StartDate = expense.end;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Stores fee from ValidFee.DecimalAmount rather than Amount, unlike the other fee-bearing
		/// updates in this class.
		/// </summary>
		public virtual void UpdateHPMarketingIncentiveExpenses(IEnumerable<HPMarketingIncentiveExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				var model = e.HPMarketingIncentiveExpenseModel;

				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					fee = model.ValidFee.DecimalAmount,
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}

				// Each optional date is stored only when it was picked; an unpicked one leaves the
				// draft field without a value.
				if (model.ValidAmendmentDateRange2.StartDate.HasValue)
				{
					expense.date1 = model.ValidAmendmentDateRange2.StartDate.Value.UtcDateTime.Date;
				}
				
				if (model.ValidAmendmentDateRange3.StartDate.HasValue)
				{
					expense.date2 = model.ValidAmendmentDateRange3.StartDate.Value.UtcDateTime.Date;
				}

				if (model.ValidClosingDateRange.StartDate.HasValue)
				{
					expense.start = model.ValidClosingDateRange.StartDate.Value.UtcDateTime.Date;
				}

				if (model.ValidListingAgreementDateRange.StartDate.HasValue)
				{
					expense.end = model.ValidListingAgreementDateRange.StartDate.Value.UtcDateTime.Date;
				}

				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HP Date Amount And Description Expenses
		/// <summary>
		/// For drafts whose screen model has a separate description field.
		/// </summary>
		public virtual IEnumerable<HPDateAmountAndDescriptionExpenseDetailsModel> GetHPDateAmountAndDescriptionExpenses(ExpenseType expenseType)
		{
			var list = new List<HPDateAmountAndDescriptionExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPDateAmountAndDescriptionExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Here description feeds ValidDescription rather than Comment, so the same draft field
		/// means different things depending on which model type reads it.
		/// </summary>
		protected void SetExpenseDetailsModel(HPDateAmountAndDescriptionExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.HPDateAmountAndDescriptionExpenseModel.ValidDescription.Description = expense.description;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if(expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HPDateAmountAndDescriptionExpenseModel.ValidClosingDateRange.StartDate = expense.start;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Unlike the fee-bearing updates, this one keeps location and the model's description on
		/// the draft.
		/// </summary>
		public virtual void UpdateHPDateAmountAndDescriptionExpenses(IEnumerable<HPDateAmountAndDescriptionExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				var model = e.HPDateAmountAndDescriptionExpenseModel;

				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					location = e.ExpenseModel.ValidLocation.Location,
					description = model.ValidDescription.Description
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if (model.ValidClosingDateRange.StartDate.HasValue)
				{
					expense.start = model.ValidClosingDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HP Date And Amount Expenses

		/// <summary>
		/// Plain date and amount drafts, with the free-text comment carried in description.
		/// </summary>
		public virtual IEnumerable<HPDateAndAmountExpenseDetailsModel> GetHPDateAndAmountExpenses(ExpenseType expenseType)
		{
			var list = new List<HPDateAndAmountExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPDateAndAmountExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Uses description as the model's Comment. UpdateHPDateAndAmountExpenses writes it back
		/// from Comment, so the note survives a save and a reload.
		/// </summary>
		protected void SetExpenseDetailsModel(HPDateAndAmountExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.ExpenseModel.Comment = expense.description;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if(expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HPDateAndAmountExpenseModel.ValidClosingDateRange.StartDate = expense.start;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Reverse of UpdateExpenseDetailsModelReceiptsAndDocument: each saved receipt is attached
		/// through AttachReceipt and each saved document through AttachDocument, and a null list
		/// attaches nothing. A DocumentItemModel keeps the document id in its ReceiptId property.
		/// </summary>
		void SetExpenseDetailsModelReceiptsAndDocuments(ExpenseDetailsModel e, ExpenseDraft expense)
		{
			if (expense.receipts != null)
			{
				foreach (var item in expense.receipts)
				{
					var model = new ReceiptItemModel()
					{
						ReceiptId = item.receiptId,
						Filename = item.fileName
					};

					e.ExpenseReceiptModel.AttachReceipt(model);
				}
			}

			if (expense.documents != null)
			{
				foreach (var item in expense.documents)
				{
					var model = new DocumentItemModel()
					{
						ReceiptId = item.documentId,
						Filename = item.fileName
					};

					e.ExpenseReceiptModel.AttachDocument(model);
				}
			}
		}

		/// <summary>
		/// Replaces the drafts of expenseType from plain date and amount models, keeping the
		/// Comment text in description.
		/// </summary>
		public virtual void UpdateHPDateAndAmountExpenses(IEnumerable<HPDateAndAmountExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if (e.HPDateAndAmountExpenseModel.ValidClosingDateRange.StartDate.HasValue)
				{
					expense.start = e.HPDateAndAmountExpenseModel.ValidClosingDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.description = e.ExpenseModel.Comment;
				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}

		// Helper for inherited Expense Details Models
		void UpdateExpenseDetailsModelReceiptsAndDocument(ExpenseDetailsModel e, ExpenseDraft expense)
		{
			// Both lists are replaced with new empty ones first, so the draft only holds the
			// attachments read from the model below.
			expense.receipts = new List<ClaimReceipt>();
			expense.documents = new List<ClaimDocument>();

			// A lost receipt wins over anything attached: lostReceipt becomes true and both lists
			// stay empty. Otherwise each attached item goes to documents when IsDocument is set
			// and to receipts when not, in attachment order.
			if (e.ExpenseReceiptModel.LostReceipt)
			{
				// Only ever set to true here; the callers pass newly created drafts, so the flag
				// stays at its default when no receipt was lost.
				expense.lostReceipt = true;
			}
			else
			{
				if (e.ExpenseReceiptModel.AttachedReceipts != null)
				{
					foreach (var item in e.ExpenseReceiptModel.AttachedReceipts)
					{
						if (item.IsDocument)
						{
							expense.documents.Add(new ClaimDocument
							{
								fileName = item.Filename,
								documentId = item.ReceiptId
							});
						}
						else
						{
							expense.receipts.Add(new ClaimReceipt
							{
								fileName = item.Filename,
								receiptId = item.ReceiptId
							});
						}
					}
				}
			}
		}

		#endregion

		#region HS Short Term Loan Interest Expense

		/// <summary>
		/// Defaults to the short-term interest type, so callers can leave it out.
		/// </summary>
		public virtual IEnumerable<HPShortTermLoanInterestExpenseDetailsViewModel> GetHPShortTermLoanInterestExpenses(ExpenseType expenseType = ExpenseType.hp_ST_Short_Term_Interest)
		{
			var list = new List<HPShortTermLoanInterestExpenseDetailsViewModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPShortTermLoanInterestExpenseDetailsViewModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Short-term loan values sit in generic draft fields: amount is the loan principal, fee
		/// the total interest accrued, count the interest rate and end the destination closing
		/// date. The rate is shown as text, so a stored count of 4 becomes "4%", formatted with the
		/// current culture.
		/// </summary>
		protected void SetExpenseDetailsModel(HPShortTermLoanInterestExpenseDetailsViewModel e, ExpenseDraft expense)
		{
			var model = e.HPShortTermLoanInterestExpenseModel;
			model.ValidLoanPrincipalAmount.Amount = expense.amount;
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					model.ValidDateRange.StartDate = expense.date;
				}
			}
			if(expense.end.HasValue)
			{
				if (expense.end.HasValue)
				{
					model.ValidClosingDestinationeDateRange.StartDate = expense.end;
				}
			}

			model.ValidTotalInterestAccruedAmount.Amount = expense.fee;
			model.ValidInterestRateAmount.StringPercentage = string.Format("{0}%", expense.count);

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Parameter order differs from most updates here: nextStep comes before expenseType, which
		/// defaults to the short-term interest type.
		/// </summary>
		public virtual void UpdateHPShortTermLoanInterestExpenses(IEnumerable<HPShortTermLoanInterestExpenseDetailsViewModel> expenses, ClaimStep? nextStep = null, ExpenseType expenseType = ExpenseType.hp_ST_Short_Term_Interest)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft();

				var model = e.HPShortTermLoanInterestExpenseModel;

				// The rate percentage is kept in count, which SetExpenseDetailsModel turns back
				// into text.
				expense.fee = model.ValidTotalInterestAccruedAmount.Amount;
				expense.amount = model.ValidLoanPrincipalAmount.Amount;
				expense.count = model.ValidInterestRateAmount.Percentage;
				expense.type = expenseType;
				// The expense date comes from the shared ExpenseModel, while the closing date
				// comes from the loan model's own range.
				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if(model.ValidClosingDestinationeDateRange.StartDate.HasValue)
				{
					expense.end = model.ValidClosingDestinationeDateRange.StartDate.Value.UtcDateTime.Date;
				}

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HS Mortgage Interest Rate Differential Expense

		/// <summary>
		/// Defaults to the prepayment type.
		/// </summary>
		public virtual IEnumerable<HPMortgageInterestRateDifferentialExpenseDetailsViewModel> GetHPMortgageInterestRateDifferentialExpenses(ExpenseType expenseType = ExpenseType.hp_MIRD_Prepayment)
		{
			var list = new List<HPMortgageInterestRateDifferentialExpenseDetailsViewModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPMortgageInterestRateDifferentialExpenseDetailsViewModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Field mapping: amount holds the outstanding mortgage, fee the mortgage principal, count
		/// the origin rate, misc1 the destination rate and originTerm the remaining term as text.
		/// Both rates are rebuilt as percent strings, so a count of 3 becomes "3%".
		/// </summary>
		protected void SetExpenseDetailsModel(HPMortgageInterestRateDifferentialExpenseDetailsViewModel e, ExpenseDraft expense)
		{
			var model = e.HPMortgageInterestRateDifferentialExpenseModel;
			model.ValidOutstandingMortgageAmount.Amount = expense.amount;
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					model.ValidDateRange.StartDate = expense.date;
				}
			}
			model.ValidMortgagePrincipalAmount.Amount = expense.fee;
			model.ValidOriginInterestAmount.StringPercentage = string.Format("{0}%", expense.count);
			model.ValidDestinationInterestAmount.StringPercentage = string.Format("{0}%", expense.misc1);
			model.ValidRemainingTermOrigin.StringAmount = expense.originTerm;

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Besides storing the inputs, this computes bestPrincipleAmt, diffInterestRates and
		/// totalPayableAmount for each draft; SetExpenseDetailsModel does not read these derived
		/// values back.
		/// </summary>
		public virtual void UpdateHPMortgageInterestRateDifferentialExpenses(IEnumerable<HPMortgageInterestRateDifferentialExpenseDetailsViewModel> expenses, ClaimStep? nextStep = null, ExpenseType expenseType = ExpenseType.hp_MIRD_Prepayment)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft();

				var model = e.HPMortgageInterestRateDifferentialExpenseModel;

				expense.amount = model.ValidOutstandingMortgageAmount.Amount;
				// date is first taken as is from the model's own range, then replaced below by the
				// UTC day of the shared ExpenseModel date when that one is set.
				expense.date = model.ValidDateRange.StartDate;
				expense.fee = model.ValidMortgagePrincipalAmount.Amount;
				expense.count = model.ValidOriginInterestAmount.Percentage;
				expense.misc1 = model.ValidDestinationInterestAmount.Percentage;
				expense.originTerm = model.ValidRemainingTermOrigin.StringAmount;

				// The smaller of the outstanding balance and the principal is used as the base.
				// Example: an outstanding 200000 and a principal of 180000 give 180000.
				expense.bestPrincipleAmt = Math.Min(model.ValidOutstandingMortgageAmount.Amount, model.ValidMortgagePrincipalAmount.Amount);
				// Destination rate minus origin rate, in percent points; a destination rate lower
				// than the origin rate gives a negative value.
				expense.diffInterestRates = model.ValidDestinationInterestAmount.Percentage - model.ValidOriginInterestAmount.Percentage;
				// Monthly cost is base × difference / 12 / 100, multiplied by the remaining term
				// capped at 60, then capped at 5000 and rounded to two places (decimal Math.Round
				// rounds halves to even). Example: 180000 at a 2-point difference is 300 a month;
				// 10 months left gives 3000, while 48 months gives 14400, which is cut to 5000.
				expense.totalPayableAmount = Math.Round(Math.Min(5000m, (expense.bestPrincipleAmt * expense.diffInterestRates / 12 / 100) * Math.Min(model.ValidRemainingTermOrigin.DecimalAmount, 60)), 2);

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;


				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}


		}
		#endregion

		#region HS Bridge Financing Interest Expense

		/// <summary>
		/// Defaults to the bridge financing interest type.
		/// </summary>
		public virtual IEnumerable<HPBridgeFinancingInterestExpenseDetailsModel> GetHPBridgeFinancingInterestExpenses(ExpenseType expenseType = ExpenseType.hp_BF_Interest)
		{
			var list = new List<HPBridgeFinancingInterestExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPBridgeFinancingInterestExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Bridge financing maps amount to the loan, fee to the itemized interest charges, start to
		/// the purchase closing date and end to the sale closing date.
		/// </summary>
		protected void SetExpenseDetailsModel(HPBridgeFinancingInterestExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.HPBridgeFinancingInterestExpenseModel.ValidLoanAmount.Amount = expense.amount;

			if (expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.HPBridgeFinancingInterestExpenseModel.ValidClosingPurchaseDateRange.StartDate = expense.start;
				}
			}
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if (expense.end.HasValue)
			{
				if (expense.end.HasValue)
				{
					e.HPBridgeFinancingInterestExpenseModel.ValidClosingSaleDateRange.StartDate = expense.end;
				}
			}
			e.HPBridgeFinancingInterestExpenseModel.ValidItemizedInterestChargesAmount.Amount = expense.fee;
			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Stores the loan, the itemized interest, the expense date and both closing dates;
		/// nextStep comes before expenseType, which defaults to the bridge financing interest type.
		/// </summary>
		public virtual void UpdateHPBridgeFinancingInterestExpenses(IEnumerable<HPBridgeFinancingInterestExpenseDetailsModel> expenses, ClaimStep? nextStep = null, ExpenseType expenseType = ExpenseType.hp_BF_Interest)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft();

				var model = e.HPBridgeFinancingInterestExpenseModel;

				expense.fee = model.ValidItemizedInterestChargesAmount.Amount;
				expense.amount = model.ValidLoanAmount.Amount;
				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if (model.ValidClosingPurchaseDateRange.StartDate.HasValue)
				{
					expense.start = model.ValidClosingPurchaseDateRange.StartDate.Value.UtcDateTime.Date;
				}
				if (model.ValidClosingSaleDateRange.StartDate.HasValue)
				{
					expense.end = model.ValidClosingSaleDateRange.StartDate.Value.UtcDateTime.Date;
				}

				expense.type = expenseType;


				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}


		}
		#endregion

		#region HS Second Mortgage Unsold Residence Expense

		/// <summary>
		/// Always reads the hp_HM_OBL type; the dictionary service is passed through so each model
		/// can load its country and province lists.
		/// </summary>
		public virtual IEnumerable<HPSecondMortgageUnsoldResidenceExpenseDetailsModel> GetHPSecondMortgageUnsoldResidenceExpenses(IDictionaryService dictionaryService)
		{
			var list = new List<HPSecondMortgageUnsoldResidenceExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == ExpenseType.hp_HM_OBL))
			{
				var expenseModel = new HPSecondMortgageUnsoldResidenceExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e, dictionaryService);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// The amount, date, receipt flag, address text and attachments are set before the first
		/// await. Because the method is async void, GetHPSecondMortgageUnsoldResidenceExpenses goes
		/// on once the lookup first yields, so the lists and selections may arrive after the models
		/// are returned.
		/// </summary>
		protected async void SetExpenseDetailsModel(HPSecondMortgageUnsoldResidenceExpenseDetailsModel e, ExpenseDraft expense, IDictionaryService dictionaryService)
		{
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;
			LocationOfDependantModel location = e.HPSecondMortgageUnsoldResidenceExpenseModel.LocationOfDestinationAddress;
			// The null-conditional chain leaves each field null when the draft has no address.
			location.PrincipalAddress = expense?.address?.address;
			location.City = expense?.address?.city;
			location.PostalCode = expense?.address?.postalCode;
			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
			// An exception from the lookup is caught here, so the address text set above stays in
			// place either way.
			try
			{
				await SetupLocationOfDestination(location, dictionaryService, expense?.address?.country, expense?.address?.province);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Fills both pick lists of a location model. Countries come from the "countries"
		/// dictionary. Provinces are loaded for countryId, or for provinceCanadaId when countryId
		/// is null or empty.
		/// </summary>
		public async Task SetupLocationOfDestination(
			LocationOfDependantModel LocationOfDestinationAddress,
			IDictionaryService dictionaryService,
			string countryId,
			string provinceId,
			string provinceCanadaId = "CAN"
		)
		{
			var countries = await dictionaryService.Get("countries");
			// Captured by the country callback: while it is true the callback only records the
			// chosen country, so setting the initial selection does not clear the province or
			// start a second province load.
			var initializingCountryLookup = true;
			LocationOfDestinationAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(
				from x in countries
				select new DictionaryItemStringModel(x),
				async item =>
				{
					LocationOfDestinationAddress.SelectedCountry = item;
					// After setup, choosing a country clears the province, loads that country's
					// provinces and selects the first one, or none when the list is empty.
					if (!initializingCountryLookup)
					{
						LocationOfDestinationAddress.SelectedProvince = null;
						var model = await dictionaryService.Get("provinces", item.Id);
						LocationOfDestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
							from x in model
							select new DictionaryItemStringModel(x), (b => { LocationOfDestinationAddress.SelectedProvince = b; })
							);
						LocationOfDestinationAddress.Provinces.Selected = LocationOfDestinationAddress.Provinces.FirstOrDefault();
					}
				}
			);
			// The initial country is matched against countryId by Id or by Title; no match leaves
			// the selection null.
			LocationOfDestinationAddress.Countries.Selected = LocationOfDestinationAddress.Countries?.FirstOrDefault(x => x.Id == countryId || x.Title == countryId);
			initializingCountryLookup = false;

			// Example: an empty countryId loads the provinces for "CAN"; a set countryId loads
			// provinces for that value as passed, even when it matched a country by Title rather
			// than Id.
			var provinces = await dictionaryService.Get("provinces", string.IsNullOrEmpty(countryId) ? provinceCanadaId : countryId);
			LocationOfDestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
				from x in provinces
				select new DictionaryItemStringModel(x), item =>
				{
					LocationOfDestinationAddress.SelectedProvince = item;
				}
			);
			// The province is matched by Id or by Title in the same way, so a draft saved with a
			// province name or id both select it.
			LocationOfDestinationAddress.Provinces.Selected = LocationOfDestinationAddress.Provinces.FirstOrDefault(x => x.Id == provinceId || x.Title == provinceId);
		}

		/// <summary>
		/// Removes drafts of one type without touching _expensesFlow, so the type keeps its place
		/// in the flow. Unlike the Update methods, it does not create the expenses list first.
		/// </summary>
		public void RemoveExpensesType(ExpenseType expenseType) 
		{
            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);
		}

		/// <summary>
		/// Works only on the hp_HM_OBL type. nextStep is the only optional parameter.
		/// </summary>
		public virtual void UpdateHPSecondMortgageUnsoldResidenceExpenses(IEnumerable<HPSecondMortgageUnsoldResidenceExpenseDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            if (UserFlowState.expenses == null)
            {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_HM_OBL);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_HM_OBL);
				_expensesFlow.Add(ExpenseType.hp_HM_OBL);
			}

			foreach (var e in expenses)
			{
				// The address is flattened into an ExpenseAddress that keeps the ids of the
				// selected country and province; with nothing selected those ids are null.
				LocationOfDependantModel location = e.HPSecondMortgageUnsoldResidenceExpenseModel.LocationOfDestinationAddress;
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					address = new ExpenseAddress
					{
						address = location?.PrincipalAddress,
						country = location?.SelectedCountry?.Id,
						province = location?.SelectedProvince?.Id,
						city = location?.City,
						postalCode = location?.PostalCode,
					}
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
			   
				expense.type = ExpenseType.hp_HM_OBL;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);
               
                UserFlowState.expenses.Add(expense);
			}
		}

		#endregion

		#region HP Date Amount And Destination List Expenses
		/// <summary>
		/// Destination list drafts of the given type, one model per stored draft.
		/// </summary>
		public virtual IEnumerable<HPDateAmountAndDestinationListExpenseDetailsModel> GetHPDateAmountAndDestinationListExpense(ExpenseType expenseType)
		{
			var list = new List<HPDateAmountAndDestinationListExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPDateAmountAndDestinationListExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// The range start prefers start and falls back to date; end, when set, becomes the range's
		/// end date. The destination text travels in description.
		/// </summary>
		protected void SetExpenseDetailsModel(HPDateAmountAndDestinationListExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.HPDateAmountAndDestinationListExpenseModel.Destination = expense.description;

			if (expense.start.HasValue)
			{
				if (expense.start.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.start;
				}
			}
			else if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			if (expense.end.HasValue)
			{
				if (expense.end.HasValue)
				{
					e.ExpenseModel.ValidDateRange.EndDate = expense.end;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Stores only the start of the date range, in date; start and end stay unset on drafts
		/// saved here, so a reload fills the start from date and leaves the end date empty.
		/// </summary>
		public virtual void UpdateHPDateAmountAndDestinationListExpenses(IEnumerable<HPDateAmountAndDestinationListExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
                UserFlowState.step = nextStep.Value;
			}

            if (UserFlowState.expenses == null)
            {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if(expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					location = e.ExpenseModel.ValidLocation.Location,
					description = e.HPDateAmountAndDestinationListExpenseModel.Destination
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

                UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HS Mortgage Default Insurance Expense

		/// <summary>
		/// Always reads the hp_MDI_Mortgage_Default_Insurance type.
		/// </summary>
		public virtual IEnumerable<HPMortgageDefaultInsuranceExpenseDetailsModel> GetHPMortgageDefaultInsuranceExpenses()
		{
			var list = new List<HPMortgageDefaultInsuranceExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == ExpenseType.hp_MDI_Mortgage_Default_Insurance))
			{
				var expenseModel = new HPMortgageDefaultInsuranceExpenseDetailsModel();
				SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// The financial institution name travels in description.
		/// </summary>
		protected void SetExpenseDetailsModel(HPMortgageDefaultInsuranceExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.HPMortgageDefaultInsuranceExpenseModel.ValidFinancialInstitution.FinancialInstitutionName = expense.description;
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Fixed type: replaces all mortgage default insurance drafts and keeps the institution
		/// name in description.
		/// </summary>
		public virtual void UpdateHPMortgageDefaultInsuranceExpenses(IEnumerable<HPMortgageDefaultInsuranceExpenseDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_MDI_Mortgage_Default_Insurance);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_MDI_Mortgage_Default_Insurance);
				_expensesFlow.Add(ExpenseType.hp_MDI_Mortgage_Default_Insurance);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					location = e.ExpenseModel.ValidLocation.Location,
					description = e.HPMortgageDefaultInsuranceExpenseModel.ValidFinancialInstitution.FinancialInstitutionName
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = ExpenseType.hp_MDI_Mortgage_Default_Insurance;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}

		#endregion


		#region HP Legal Fee Disbursement Expenses
		/// <summary>
		/// Models are filled through SetLegalExpenseDetailsModel.
		/// </summary>
		public virtual IEnumerable<HPLegalFeeDisbursementExpenseDetailsModel> GetHPLegalFeeDisbursementExpenses(ExpenseType expenseType)
		{
			var list = new List<HPLegalFeeDisbursementExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPLegalFeeDisbursementExpenseDetailsModel();
				SetLegalExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// The service provider name travels in description.
		/// </summary>
		protected void SetLegalExpenseDetailsModel(HPLegalFeeDisbursementExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			e.ExpenseModel.ValidLocation.Location = expense.location;
			e.HPLegalFeeDisbursementExpenseModel.ValidServiceProvider.ServiceProvider = expense.description;
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Fixed to hp_LDF_Legal_Disbursement_Fee, while the matching Get method takes the type as
		/// a parameter.
		/// </summary>
		public virtual void UpdateHPLegalFeeDisbursementExpenses(IEnumerable<HPLegalFeeDisbursementExpenseDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_LDF_Legal_Disbursement_Fee);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_LDF_Legal_Disbursement_Fee);
				_expensesFlow.Add(ExpenseType.hp_LDF_Legal_Disbursement_Fee);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount,
					location = e.ExpenseModel.ValidLocation.Location,
					description = e.HPLegalFeeDisbursementExpenseModel.ValidServiceProvider.ServiceProvider
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = ExpenseType.hp_LDF_Legal_Disbursement_Fee;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}
		#endregion

		#region HP Title Insurance Expenses

		/// <summary>
		/// Fills each model through the DraftState overload of SetExpenseDetailsModel.
		/// </summary>
		public virtual IEnumerable<HPLegalTaxTitleInsuranceDetailsModel> GetHPTitleInsuranceExpenses(ExpenseType expenseType)
		{
			var list = new List<HPLegalTaxTitleInsuranceDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPLegalTaxTitleInsuranceDetailsModel();
				base.SetExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Copies quantity, amount, date, the lost-receipt flag and attachments into a title
		/// insurance model.
		/// </summary>
		protected void SetTitleInsuranceExpenseDetailsModel(HPLegalTaxTitleInsuranceDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Fixed to hp_TI_TITLE_INSURANCE; only amount, date and attachments are kept.
		/// </summary>
		public virtual void UpdateHPTitleInsuranceExpenses(IEnumerable<HPLegalTaxTitleInsuranceDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_TI_TITLE_INSURANCE);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_TI_TITLE_INSURANCE);
				_expensesFlow.Add(ExpenseType.hp_TI_TITLE_INSURANCE);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = ExpenseType.hp_TI_TITLE_INSURANCE;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}

		#endregion

		#region HP Attended attorney - closing meeting

		/// <summary>
		/// Models of this kind carry one extra date, the destination closing date, which is kept in
		/// the draft's end field.
		/// </summary>
		public virtual IEnumerable<HPDateAmountAndStartTimeExpenseDetailsModel> GetHPDateAmountAndStartTimeExpenses(ExpenseType expenseType)
		{
			var list = new List<HPDateAmountAndStartTimeExpenseDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPDateAmountAndStartTimeExpenseDetailsModel();
				SetAttendedAttorneyExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// end maps to ValidClosingDestinationDateRange and date to the shared expense date; only
		/// the start of each range is used.
		/// </summary>
		protected void SetAttendedAttorneyExpenseDetailsModel(HPDateAmountAndStartTimeExpenseDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;
			if (expense.end.HasValue)
			{
				if (expense.end.HasValue)
				{
					e.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate = expense.end;
				}
			}
			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}
			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Replaces drafts of expenseType, keeping the amount, the expense date and the destination
		/// closing date in end.
		/// </summary>
		public virtual void UpdateHPDateAmountAndStartTimeExpenses(IEnumerable<HPDateAmountAndStartTimeExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == expenseType);
				_expensesFlow.Add(expenseType);
			}


			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				var model = e.HPAttendingAttorneyFeesExpenseModel;
				if (model.ValidClosingDestinationDateRange.StartDate.HasValue)
				{
					expense.end = model.ValidClosingDestinationDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = expenseType;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}


		#endregion

		#region HP Land Transfer Welcome Expenses


		/// <summary>
		/// Takes the type as a parameter, while UpdateHPLandTransferWelcomeExpenses always saves
		/// hp_LP_Land_Transfer_PR, so callers must pass that type to read back what was saved.
		/// </summary>
		public virtual IEnumerable<HPLegalTaxLandTransferWelcomeDetailsModel> GetHPLandTransferWelcomeExpenses(ExpenseType expenseType)
		{
			var list = new List<HPLegalTaxLandTransferWelcomeDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPLegalTaxLandTransferWelcomeDetailsModel();
				SetLandTransferWelcomeExpenseDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Copies quantity, amount, date, the lost-receipt flag and attachments.
		/// </summary>
		protected void SetLandTransferWelcomeExpenseDetailsModel(HPLegalTaxLandTransferWelcomeDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Fixed type: replaces all hp_LP_Land_Transfer_PR drafts with amount, date and
		/// attachments.
		/// </summary>
		public virtual void UpdateHPLandTransferWelcomeExpenses(IEnumerable<HPLegalTaxLandTransferWelcomeDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_LP_Land_Transfer_PR);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_LP_Land_Transfer_PR);
				_expensesFlow.Add(ExpenseType.hp_LP_Land_Transfer_PR);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = ExpenseType.hp_LP_Land_Transfer_PR;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}


		#endregion

		#region Collection of Categories
		/// <summary>
		/// Gathers every stored draft whose type is one of eight mortgage and financing types into
		/// a new list. The drafts themselves are shared, so changing one changes the stored draft.
		/// UserFlowState.expenses must be set before this and the other GetAll methods are called.
		/// </summary>
		public List<ExpenseDraft> GetAllMortgageAndFinancingExpenses()
		{
			return UserFlowState.expenses.Where(x=>
								x.type == ExpenseType.hp_HEA_Home_Equity_Assistance
								|| x.type == ExpenseType.hp_MIRD_Prepayment
								|| x.type == ExpenseType.hp_BF_Interest
                                || x.type == ExpenseType.hp_MDI_Mortgage_Default_Insurance
								|| x.type == ExpenseType.hp_ST_Short_Term_Interest
                                || x.type == ExpenseType.hp_HM_OBL
								|| x.type == ExpenseType.hp_PM_PRIVATE_MORTGAGE
                                || x.type == ExpenseType.hp_MRF_DOWNTOWN_HOME_MORTGAGE_RENEWAL
            ).ToList();
		}

		/// <summary>
		/// Same grouping for seven legal and tax types, in stored order.
		/// </summary>
		public List<ExpenseDraft> GetAllLegalTaxExpenses()
		{
			return UserFlowState.expenses.Where(x =>
								x.type == ExpenseType.hp_LF_Legal_Fees
								|| x.type == ExpenseType.hp_LDF_Legal_Disbursement_Fee
								|| x.type == ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX
								|| x.type ==ExpenseType.hp_TI_TITLE_INSURANCE
								|| x.type == ExpenseType.hp_LP_Land_Transfer_PR
                                || x.type == ExpenseType.hp_STS_STATEMENT_OF_ACCOUNT
                                || x.type == ExpenseType.hp_HOF_HOME_PROTECTION_FEE
            ).ToList();
		}

        /// <summary>
        /// Same grouping for eleven inspection-related types, in stored order.
        /// </summary>
        public List<ExpenseDraft> GetAllInspectionExpenses()
        {
			return UserFlowState.expenses.Where(x =>
								x.type == ExpenseType.hs_I_INSPECTIONS
								|| x.type == ExpenseType.hs_PMCI_PRIVATE_MORTGAGE_AND_INVESTORS_ASSOCIATION_OF_CANADA
								|| x.type == ExpenseType.hs_AC_ADDRESS_VERIFICATION_CHANGE
								|| x.type == ExpenseType.hs_A_CONULTANTS_FEES_ARP_CHAEA_CRL_SRA
								|| x.type == ExpenseType.hs_DF_UNPAID_UTILITIES
								|| x.type == ExpenseType.hs_COFC_CERT_OF_FINANCIAL_CHARGES
                                || x.type == ExpenseType.hs_DP_DUES_PAYABLE
                                || x.type == ExpenseType.hs_RESALE_CERT
                                || x.type == ExpenseType.hs_CREDIT_REFERENCES
                                || x.type == ExpenseType.tenant_screening_credit_check
                                || x.type == ExpenseType.hs_MISC_INSPECTION_FEE
            ).ToList();
        }

		/// <summary>
		/// Same grouping for four selling cost types.
		/// </summary>
		public List<ExpenseDraft> GetAllSellingCostsExpenses()
		{
			/*
			 *  SalesCommission
			 *	TransferFee
			 *	StatementOfAdjustment
			 *	LegalFee
			 */

			return UserFlowState.expenses.Where(x =>
								x.type == ExpenseType.hs_SC_SALES_COMMISSION
								|| x.type == ExpenseType.hs_TF_TRANSFER_FEE
								|| x.type == ExpenseType.hs_SOA_STATEMENT_OF_ADJUSTMENT
								|| x.type == ExpenseType.hs_LF_LEGAL_FEE
			).ToList();
		}

		/// <summary>
		/// Same grouping for six types.
		/// </summary>
		public List<ExpenseDraft> GetAllOthersExpenses()
		{
			/*
			 *  TotalSecurityDeposit
			 *	NSFCharges
			 *	Storage
			 *	Cleaning
			 *	Other
			 *	MoveOut
			 */

			return UserFlowState.expenses.Where(x =>
								x.type == ExpenseType.hs_RL_TOTAL_SECURITY_DEPOSIT
								|| x.type == ExpenseType.nfscc_NSF_CHEQUE_CHARGES
                                || x.type == ExpenseType.hs_STS_STORAGE
                                || x.type == ExpenseType.hs_CR_Cleaning
                                || x.type == ExpenseType.hs_AC_OTHER_CHARGES
                                || x.type == ExpenseType.hs_MOS_MOVE_OUT_SERVICE
            ).ToList();
		}

		/// <summary>
		/// Returns the drafts of the single hs_LUU_UNPAID_UTILITIES type.
		/// </summary>
		public List<ExpenseDraft> GetAllMiscellaneousExpanses()
		{
			/* Landlord Unpaid Utilities */
			return UserFlowState.expenses.Where(x =>
							x.type == ExpenseType.hs_LUU_UNPAID_UTILITIES
			).ToList();
		}
		#endregion

		#region HP Municipal Land Transfer Expenses

		/// <summary>
		/// Municipal land transfer drafts of the given type, one model per stored draft.
		/// </summary>
		public virtual IEnumerable<HPLegalTaxMunicipalLandTransferDetailsModel> GetHPMunicipalLandTransferExpenses(ExpenseType expenseType)
		{
			var list = new List<HPLegalTaxMunicipalLandTransferDetailsModel>();
			if (UserFlowState.expenses == null)
			{
				return list;
			}

			foreach (var e in UserFlowState.expenses.Where(x => x.type == expenseType))
			{
				var expenseModel = new HPLegalTaxMunicipalLandTransferDetailsModel();
				SetMunicipalLandTransferDetailsModel(expenseModel, e);

				list.Add(expenseModel);
			}

			return list;
		}

		/// <summary>
		/// Copies quantity, amount, date, the lost-receipt flag and attachments.
		/// </summary>
		protected void SetMunicipalLandTransferDetailsModel(HPLegalTaxMunicipalLandTransferDetailsModel e, ExpenseDraft expense)
		{
			e.ExpenseModel.Quantity = (int)expense.count;
			e.ExpenseModel.ValidAmount.Amount = expense.amount;

			if (expense.date.HasValue)
			{
				if (expense.date.HasValue)
				{
					e.ExpenseModel.ValidDateRange.StartDate = expense.date;
				}
			}

			e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;

			SetExpenseDetailsModelReceiptsAndDocuments(e, expense);
		}

		/// <summary>
		/// Fixed to hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX: all drafts of that type are replaced by
		/// the given models, and a non-empty save moves the type to the end of _expensesFlow.
		/// </summary>
		public virtual void UpdateHPMunicipalLandTransferExpenses(IEnumerable<HPLegalTaxMunicipalLandTransferDetailsModel> expenses, ClaimStep? nextStep = null)
		{

			if (nextStep.HasValue)
			{
				UserFlowState.step = nextStep.Value;
			}

			if (UserFlowState.expenses == null)
			{
				UserFlowState.expenses = new List<ExpenseDraft>();
			}

			UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX);

			if (expenses.Any())
			{
				_expensesFlow.RemoveAll(x => x == ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX);
				_expensesFlow.Add(ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX);
			}

			foreach (var e in expenses)
			{
				var expense = new ExpenseDraft
				{
					amount = e.ExpenseModel.ValidAmount.Amount
				};

				if (e.ExpenseModel.ValidDateRange.StartDate.HasValue)
				{
					expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
				}
				expense.type = ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX;

				UpdateExpenseDetailsModelReceiptsAndDocument(e, expense);

				UserFlowState.expenses.Add(expense);
			}
		}

		#endregion
	}
}
