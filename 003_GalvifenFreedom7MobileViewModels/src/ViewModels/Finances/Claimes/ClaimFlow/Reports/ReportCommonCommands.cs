/*
 * Turns a claim flow's parameter into a single analytics event for the claim summary, so a report
 * page can log what it shows with one call.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Reports
{
    public static class ReportCommonCommands
    {
        /// <summary>
        /// Sends the claim's summary (id, draft kind, claim type and dates) as an analytics event.
        /// </summary>
        public static void TriggerAnalyticSummaryData(ClaimFlowParameter parameter)
        {
            // A parameter without a draft state sends a null draft value instead of failing, and
            // both dates go out as four-digit year, month and day text.
            Analytics.TrackEvent("Result: ClaimSummaryData", new Dictionary<string, string>
            {
                { "claim_id", parameter.ClaimId.ToString() },
                { "draft", parameter.DraftState?.ShortName },
                { "claim_type", parameter.SelectedClaimType.ToString() },
                { "start_date", parameter.StartDate.ToString("yyyy-MM-dd") },
                { "end_date", parameter.EndDate.ToString("yyyy-MM-dd") }
            });
        }
    }
}
