/*
 * Drives a rental expenses overview page in a claim flow: two multi-select groups of rental and
 * other options are mapped to and from an OverviewDataModel. OnLoad must run first, because it
 * creates the groups and buttons that OnRefresh and CreateOverviewDataModel look up. OnRefresh
 * copies the draft's stored flags onto the buttons. CreateOverviewDataModel writes the button
 * states back into the same model instance that was loaded. A rental inspection option appears in
 * both groups, and both buttons map to one shared flag.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    using System.Linq;
    using System.Threading.Tasks;

    using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
    using Galvifen.Freedom7.Web.Finance1Models;

    /// <summary>
    /// RE overview view model.
    /// </summary>
    public class REOverviewViewModel : OverviewViewModel
    {
        #region Fields

        /// <summary>
        /// The overview data model.
        /// </summary>
        private OverviewDataModel overviewDataModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the REOverviewViewModel class.
        /// </summary>
        public REOverviewViewModel()
        {
            // Sets the submit-claim view model type held by the base class for this flow.
            this.SubmitClaimViewModelType = typeof(RESubmitClaimViewModel);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Raises the Load event.
        /// </summary>
        protected override async Task OnLoad()
        {
            // The null-conditional chain leaves Title null, instead of throwing, when the
            // parameter or its draft state is missing.
            this.Title = this._parameter?.DraftState?.LongName;
            this.Instruction = this.TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");

            // Only the rental expenses section is shown on this page, so every other section flag
            // is turned off.
            this.ShowTransportationModes = false;

            this.ShowTravelModes = false;
            this.ShowLodging = false;
            this.ShowForeignCostsExpenses = false;
            this.ShowRentalExpenses = true;
            this.ShowMeals = false;

            // Both groups allow several selections at once, because each option maps to its own
            // independent boolean in the data model.
            this.Rental = new RadioGroup<RentalEnum>() { IsMultiSelect = true };

            this.OthersRental = new RadioGroup<OthersEnum>() { IsMultiSelect = true };

            this.Rental.Add(this.TextSource.GetText("TITLE_RENT_IN_ADVANCE"), RentalEnum.RentalInAdvance);
            this.Rental.Add(this.TextSource.GetText("RENT_IN_ADVANCED"), RentalEnum.RentalInAdvanceParkingUtilities);
            this.Rental.Add(this.TextSource.GetText("TITLE_LEASE_LIABILITY"), RentalEnum.LeaseLiability);
            this.Rental.Add(this.TextSource.GetText("FTUROBQGFLRBIDDI"), RentalEnum.RentalSearchAssistanceFee);
           
            // The inspection button joins the Rental group only when the move type equals
            // "INTMOV". A null anywhere in the chain makes the comparison false, so the button is
            // left out.
            if (this._parameter?.DraftState?.UserFlowState?.details?.moveType == "INTMOV")
            {
                this.Rental.Add(this.TextSource.GetText("TITLE_RENTAL_INSPECTOIN"), RentalEnum.RentalInspection);
            }
        
            this.OthersRental.Add(this.TextSource.GetText("TITLE_CREDIT_VERIFICATION"), OthersEnum.CreditVerification);
            this.OthersRental.Add(this.TextSource.GetText("OTHER_SERVICES_CLEANING_AT_ORIGIN_TITLE"), OthersEnum.CleaningAtOrigin);
            this.OthersRental.Add(this.TextSource.GetText("OTHER_SERVICES_CLEANING_AT_DESTINATION_TITLE"), OthersEnum.CleaningAtDestination);
            // This group gets an inspection button for every move type, so the option is offered
            // even when the Rental group lacks one.
            this.OthersRental.Add(this.TextSource.GetText("TITLE_RENTAL_INSPECTOIN"), OthersEnum.RentalInspection);
        }

        /// <summary>
        /// Raises the Refresh event.
        /// </summary>
        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy is reset in the finally block, so it is cleared even if loading the draft
                // data or a button lookup throws.
                this.IsBusy = true;

                // The loaded model is kept in the field so that CreateOverviewDataModel updates
                // this same instance and keeps the flags of sections it does not touch.
                this.overviewDataModel = this._parameter.DraftState.GetOverviewData();

                // First throws if no button holds the value, so each of these lookups depends on
                // OnLoad having added that button.
                this.Rental.Buttons.First(x => x.Data == RentalEnum.RentalInAdvance).IsSelected
                    = this.overviewDataModel.IsRentalInAdvanceSelected;

                this.Rental.Buttons.First(x => x.Data == RentalEnum.RentalInAdvanceParkingUtilities).IsSelected
                    = this.overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected;

                this.Rental.Buttons.First(x => x.Data == RentalEnum.LeaseLiability).IsSelected
                    = this.overviewDataModel.IsLeaseLiabilitySelected;

                this.Rental.Buttons.First(x => x.Data == RentalEnum.RentalSearchAssistanceFee).IsSelected
                    = this.overviewDataModel.IsRentalSearchAssistanceFeeSelected;
               
                    // Repeats the OnLoad condition; without it, First would throw for moves other
                    // than "INTMOV", where this button was never added.
                    if (this._parameter?.DraftState?.UserFlowState?.details?.moveType == "INTMOV")
                    {
                    this.Rental.Buttons.First(x => x.Data == RentalEnum.RentalInspection).IsSelected
                        = this.overviewDataModel.IsRentalInspectionSelected;
                    }
               
                this.OthersRental.Buttons.First(x => x.Data == OthersEnum.CreditVerification).IsSelected
                    = this.overviewDataModel.IsCreditVerifactionSelected;

                this.OthersRental.Buttons.First(x => x.Data == OthersEnum.CleaningAtOrigin).IsSelected
                    = this.overviewDataModel.IsCleaningAtOriginSelected;

                this.OthersRental.Buttons.First(x => x.Data == OthersEnum.CleaningAtDestination).IsSelected
                    = this.overviewDataModel.IsCleaningAtDestinationSelected;

                // Both inspection buttons are set from the same stored flag, so for "INTMOV" moves
                // they show the same state after a refresh.
                this.OthersRental.Buttons.First(x => x.Data == OthersEnum.RentalInspection).IsSelected
                    = this.overviewDataModel.IsRentalInspectionSelected;

                // Validity is computed only after every button has been set, so it reflects the
                // loaded selections.
                this.IsValid = this.RequiredRentalSelectionsMade;
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Creates the OverviewDataModel.
        /// </summary>
        /// <returns>The overview data model.</returns>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            // If OnRefresh never ran, a fresh model is created, and every flag not assigned below
            // stays false.
            if (this.overviewDataModel == null)
            {
                this.overviewDataModel = new OverviewDataModel();
            }

            // Where is lazy, so each Any call below re-reads the buttons' current IsSelected
            // values.
            var selectedRentalSelections = this.Rental.Buttons.Where(x => x.IsSelected);

            this.overviewDataModel.IsRentalInAdvanceSelected
                = selectedRentalSelections.Any(x => x.Data == RentalEnum.RentalInAdvance);

            this.overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected
                = selectedRentalSelections.Any(x => x.Data == RentalEnum.RentalInAdvanceParkingUtilities);

            this.overviewDataModel.IsLeaseLiabilitySelected
                = selectedRentalSelections.Any(x => x.Data == RentalEnum.LeaseLiability);

            this.overviewDataModel.IsRentalSearchAssistanceFeeSelected
                = selectedRentalSelections.Any(x => x.Data == RentalEnum.RentalSearchAssistanceFee);

            // For moves other than "INTMOV" the Rental group has no inspection button, so this is
            // false. Example: with only the OthersRental inspection button selected, the flag is
            // false here and becomes true after the later check.
            this.overviewDataModel.IsRentalInspectionSelected
                = selectedRentalSelections.Any(x => x.Data == RentalEnum.RentalInspection);

            var otherRentalSelections = this.OthersRental.Buttons.Where(x => x.IsSelected);

            this.overviewDataModel.IsCreditVerifactionSelected
                = otherRentalSelections.Any(x => x.Data == OthersEnum.CreditVerification);

            this.overviewDataModel.IsCleaningAtOriginSelected
                = otherRentalSelections.Any(x => x.Data == OthersEnum.CleaningAtOrigin);

            this.overviewDataModel.IsCleaningAtDestinationSelected
                = otherRentalSelections.Any(x => x.Data == OthersEnum.CleaningAtDestination);

            // This runs after the Rental assignment above, so the stored inspection flag is set
            // when either inspection button is selected.
            this.overviewDataModel.IsRentalInspectionSelected
                = this.overviewDataModel.IsRentalInspectionSelected
                  || otherRentalSelections.Any(x => x.Data == OthersEnum.RentalInspection);

            // Returns the field's instance itself, so later changes through the field are seen by
            // the caller.
            return this.overviewDataModel;
        }

        /// <summary>
        /// Gets the claims that can be claimed in the same step.
        /// </summary>
        /// <returns>The claims that can be claimed in the same step.</returns>
        /// <param name="overviewDataModel">The overview data model.</param>
        protected override System.Collections.Generic.IEnumerable<ClaimStep> GetPageSteps(
            OverviewDataModel overviewDataModel)
        {
            // The overviewDataModel argument is not used; the result is always a single step, the
            // one the draft state returns for TPSPViewModel.
            return new System.Collections.Generic.List<ClaimStep>
            {
                this._parameter.DraftState.GetClaimStep(typeof(TPSPViewModel)),
            };
        }

        #endregion
    }
}
