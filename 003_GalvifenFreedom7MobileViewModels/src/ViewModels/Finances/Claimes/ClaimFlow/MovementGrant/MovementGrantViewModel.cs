/*
 * Backs the movement-grant claim page: on load it sets the title from the draft's long name and
 * the submission instruction text, exposes an editable amount with an enable flag, and writes step
 * MVG_MVG_2 into the draft before the base update runs.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MovementGrant
{
    public class MovementGrantViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// In a culture whose currency symbol is a dollar sign, 650M formats to "$650.00" and the
        /// symbol is stripped, leaving "650.00".
        /// </summary>
        private string _amount = (650M).ToString("C2").Replace("$", string.Empty);
        private bool _isAmountEnable;
        #region Properties

        public override string CommentsTitle => TextSource.GetText("FINANCECOMMENTS_COLUMNCOMMENTS");

        public string Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public bool IsAmountEnable
        {
            get => _isAmountEnable;
            set => SetProperty(ref _isAmountEnable, value);
        }
        #endregion

        protected override Task OnLoad()
        {
            Title = _parameter?.DraftState?.LongName ?? "";
            Instruction = TextSource.GetText("BY_SUBMITTING_CLAIM");

            return base.OnLoad();
        }

        protected override Task UpdateDraft()
        {
            _parameter.DraftState.UserFlowState.step = ClaimStep.MVG_MVG_2;

            return base.UpdateDraft();
        }
    }
}
