/*
 * Carries the settings for one claim flow from page to page: the draft being edited, the move and
 * claim identifiers, the claim type, the travel dates and flags such as international travel. Each
 * view model's Prepare receives it, and the eligibility pages update it and pass it on when they
 * navigate.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class ClaimFlowParameter
    {
        public bool IsResubmittingClaim { get; set; }
        /// <summary>
        /// Eligibility pages check whether this is a DITDraftState to pick their wording, and use
        /// its LongName in their title.
        /// </summary>
        public DraftState DraftState { get; set; }
        public string Title { get; set; }
        public int MoveId { get; set; }
        public int ClaimId { get; set; }
        public ClaimStatus ClaimStatus { get; set; }
        public bool HasBankInfo { get; set; }
        public ClaimTypes SelectedClaimType { get; set; }
        public Web.Models.ClaimType ClaimType { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public bool HasDependents { get; set; }
        public bool IsInternational { get; set; }
        public bool AddRentalCarFees { get; set; }
    }
}
