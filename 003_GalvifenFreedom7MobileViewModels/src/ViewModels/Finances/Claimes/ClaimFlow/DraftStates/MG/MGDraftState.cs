/*
 * Sets up the draft for a fixed-amount Movement Grant claim. The constructor fills both the claim
 * draft and the user flow state with this claim's ids, category, starting step and the constant
 * AMOUNT, and gives it an empty departure address. The step list has only two screens. No
 * attachments are counted, and the amount is always reset to AMOUNT rather than taken from user
 * input.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MovementGrant;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG
{
    public class MGDraftState : DraftState
    {
        /// <summary>
        /// Uploads go to the document repository, and only that repository is shown; the receipts
        /// one is hidden.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo => true;
        public override bool ShowReceiptsRepo => false;
        public override bool ShowDocumentsRepo => true;
        public MGDraftState(int moveId) : base(moveId)
        {
            this.ClaimDraft.UserFlowId = 23;
            this.ClaimDraft.ClaimCategory = 23;
            this.ClaimDraft.ClaimName = "Movement Grant";

            this.UserFlowState.step = ClaimStep.MVG_MVG_2;
            this.UserFlowState.type = Galvifen.Freedom7.Web.Finance1Models.ClaimType.TRAVEL;
            this.UserFlowState.category = Web.Finance1Models.ClaimCategory.MG;
            this.UserFlowState.name = "Movement Grant";
            // The amount is fixed, so it is written to both the summary and the details here,
            // before any screen is shown.
            this.UserFlowState.amount = AMOUNT;
            this.UserFlowState.details.amount = AMOUNT;
            this.UserFlowState.details.depHgeAddress = new AddressDetails();

        }

        /// <summary>
        /// A new binder is created on each access, so LongName looks up its text every time it is
        /// read.
        /// </summary>
        public IMvxLanguageBinder TextSource { get { return new MvxLanguageBinder(null, null); } }

        public override ClaimStep StartingPageForProgressBar => ClaimStep.MVG_MVG_2;

        public override string ShortName => "MG";

        public override string LongName => this.TextSource.GetText("CLAIMS_CLAIMTYPEMOVEMENTEXPENSES");

        public override int ExpenseCategoryId => 0;

        public override string UploadSyncSelectClaimCategoryId => 23.ToString();

        public override int UploadSyncSelectFolderId => 4;

        public const decimal AMOUNT = 650;

        /// <summary>
        /// Built on first read and cached in _steps, so each later read returns the same list: the
        /// claim type screen, then the grant screen.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                return this._steps ?? (this._steps = new List<KeyValuePair<Type, ClaimStep>>
                {
                 new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.TYPE_0_0),
                 new KeyValuePair<Type, ClaimStep>(typeof(MovementGrantViewModel), ClaimStep.MVG_MVG_2),

                });
            }
        }

        List<KeyValuePair<Type, ClaimStep>> _steps;

        /// <summary>
        /// Always zero, even if files were uploaded, because this claim's uploads are sent to the
        /// document repository.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            return 0;
        }

        /// <summary>
        /// Ignores whatever amount the flow holds and writes AMOUNT (650) back into both the
        /// summary and the details.
        /// </summary>
        public override void UpdateUserFlowStateAmount()
        {
                this.UserFlowState.amount = MGDraftState.AMOUNT;
                this.UserFlowState.details.amount = MGDraftState.AMOUNT;
        }
    }
}
