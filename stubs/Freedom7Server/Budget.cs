// Stand-in for the Freedom7 server: the move's budget (BudgetService: budgets by category and
// sub-type, funding and total details, of one category or envelope when asked), payment history
// (PaymentHistoryService) and the final statement with its reconciliation consent
// (ReconRecoveryService). Estimates, the amounts paid to third parties and earlier payments are
// the office's (seeded with the move), the core envelope has no limit; what was claimed and
// advanced comes from the store's claims and advances.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class Budget
    {
        public const string Enabled = "Enable";
        public const string Disabled = "Disable";

        /// <summary>
        /// The expense category that a total or funding detail is asked for, none for every one.
        /// </summary>
        static int? CategoryAsked(HttpContext ctx) => int.TryParse(ctx.Request.Query["expenseCategoryId"], out var id) ? id : null;

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string budgets = "/move/{moveId:int}/finances/mybudgets";
            user.MapGet(budgets, (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(MyBudgets(store, move));
            });
            user.MapGet(budgets + "/fundingDetails/{fundingType}", (int moveId, string fundingType, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                if (!Enum.TryParse<FundingEnvelopeType>(fundingType, true, out var envelope))
                    Api.Fail(400, "The funding envelope is not known.");
                var category = CategoryAsked(ctx);
                lock (store)
                {
                    var claimed = Claims.Claimed(store, moveId).Where(x => x.Envelope == envelope).ToList();
                    return Api.Json(Finance.Policy(store).Categories.Where(c => category == null || c.ExpenseCategoryId == category)
                        .Select(c => new FundingDetailModel { Name = c.Name, Spent = claimed.Where(x => x.Claim.ExpenseCategoryId == c.ExpenseCategoryId).Sum(x => x.Amount) })
                        .Where(d => d.Spent != 0).ToList());
                }
            });
            user.MapGet(budgets + "/totalDetails", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                var category = CategoryAsked(ctx);
                FundingEnvelopeType? envelope = Enum.TryParse<FundingEnvelopeType>(ctx.Request.Query["fundingType"], true, out var e) ? e : null;
                lock (store)
                    return Api.Json(Claims.Claimed(store, moveId).Where(x => (category == null || x.Claim.ExpenseCategoryId == category) && (envelope == null || x.Envelope == envelope))
                        .GroupBy(x => x.Claim).Select(g => new TotalDetailModel
                    {
                        ExpenseCategoryId = g.Key.ExpenseCategoryId,
                        Amount = g.Sum(x => x.Amount),
                        Date = g.Key.SubmittedDate ?? g.Key.CreatedDate
                    }).OrderByDescending(t => t.Date).ToList());
            });
            user.MapGet(budgets + "/taapprovaldate", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Finance.Of(Moves.Owned(ctx, store, moveId)).TAApprovalDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? ""));
            user.MapGet(budgets + "/finalStatement", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(Statement(store, move));
            });
            user.MapGet("/move/{moveId:int}/finances/payments", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(Finance.Of(move).Payments.Concat(store.ForMove<PaymentHistoryDTO>(moveId)).OrderByDescending(p => p.ApprovalDate).ToList());
            });

            user.MapGet("/transferee/reconConsent/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Finance.Of(Moves.Owned(ctx, store, moveId)).ReconConsentDate != null ? "Yes" : "No"));
            user.MapGet("/transferee/memberConsent/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Finance.Of(Moves.Owned(ctx, store, moveId)).ReconConsentDate != null ? "Yes" : "No"));
            user.MapGet("/transferee/reconConsentFSA/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(CanCertify(store, move) ? Enabled : Disabled);
            });
            user.MapPut("/transferee/updateReconConsent/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                {
                    var finance = Finance.Of(move);
                    if (finance.ReconConsentDate != null)
                        Api.Fail(400, "The final statement has already been certified.");
                    if (!CanCertify(store, move))
                        Api.Fail(400, "The final statement can be certified once the office has processed every claim and advance.");
                    finance.ReconConsentDate = DateTimeOffset.UtcNow;
                    Dashboard.Notify(store, moveId, "Final statement certified", "You certified your final statement; the office will reconcile your file.");
                    return Api.Json("Submitted");
                }
            });
            user.MapGet("/transferee/ReconConsent/GetFSAReport/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                {
                    var s = Statement(store, move);
                    var ci = CultureInfo.InvariantCulture;
                    return Api.Json(string.Join("\n",
                        $"Final statement of move {move.Move.MoveNumber} ({Finance.Member(move)})",
                        $"Core: claimed {s.CoreClaimed.ToString("0.00", ci)} $",
                        $"Custom: funding {s.CustomFundingEnv.ToString("0.00", ci)} $, claimed {s.CustomClaimed.ToString("0.00", ci)} $",
                        $"Personalized: funding {s.PersonalizedFundingEnv.ToString("0.00", ci)} $, claimed {s.PersonalizedClaimed.ToString("0.00", ci)} $",
                        $"Relocation advance balance: {s.RelocationAdvBal.ToString("0.00", ci)} $",
                        $"Claimed by the member: {s.ClaimedByMember.ToString("0.00", ci)} $; paid to service providers: {s.ClaimedByTPSP.ToString("0.00", ci)} $",
                        Finance.Of(move).ReconConsentDate is DateTimeOffset d ? $"Certified {d.ToString("yyyy-MM-dd", ci)}" : "Not certified"));
                }
            });
        }

        /// <summary>
        /// What the move's claims took of a funding envelope (for the dashboard's funding).
        /// </summary>
        public static decimal Spent(Store store, int moveId, FundingEnvelopeType envelope) =>
            Claims.Claimed(store, moveId).Where(x => x.Envelope == envelope).Sum(x => x.Amount);

        /// <summary>
        /// Each category with a sub-type that has an estimate or a claimed amount, or that had an
        /// advance: by sub-type the estimate, what was claimed, what was advanced (the category's
        /// approved advances, filling the sub-types' remaining estimates in order, the rest on
        /// the last) and the estimate that remains.
        /// </summary>
        static List<MyBudgetModel> MyBudgets(Store store, MoveRecord move)
        {
            var moveId = move.Move.MoveId;
            var estimates = Finance.Of(move).Estimates;
            var claimed = Claims.Claimed(store, moveId);
            var budgets = new List<MyBudgetModel>();
            foreach (var category in Finance.Policy(store).Categories)
            {
                var advanced = Advances.Advanced(store, moveId, category.ExpenseCategoryId);
                var all = Finance.SubTypes(store, category.ExpenseCategoryId);
                var subTypes = all.Where(s => estimates.ContainsKey(s.ExpenseSubTypeId) || claimed.Any(x => x.SubTypeId == s.ExpenseSubTypeId)).ToList();
                if (subTypes.Count == 0 && advanced != 0 && all.Count > 0)
                    subTypes.Add(all[0]);
                if (subTypes.Count == 0)
                    continue;
                var items = new List<MyBudgetItemModel>();
                foreach (var s in subTypes)
                {
                    var estimate = estimates.GetValueOrDefault(s.ExpenseSubTypeId);
                    var actual = claimed.Where(x => x.SubTypeId == s.ExpenseSubTypeId).Sum(x => x.Amount);
                    var share = s == subTypes.Last() ? advanced : Math.Min(advanced, Math.Max(estimate - actual, 0));
                    advanced -= share;
                    items.Add(new MyBudgetItemModel
                    {
                        ExpenseSubTypeId = s.ExpenseSubTypeId.ToString(),
                        ExpenseSubTypeName = s.Name,
                        FundingEnvelope = s.FundingEnvelope,
                        Estimate = estimate,
                        Actual = actual,
                        Advanced = share,
                        RemainingEstimate = estimate - actual - share
                    });
                }
                budgets.Add(new MyBudgetModel { ExpenseCategoryId = category.ExpenseCategoryId.ToString(), ExpenseCategoryName = category.Name, Items = items });
            }
            return budgets;
        }

        /// <summary>
        /// The final statement: funding and claims by envelope, the balance of approved advances
        /// not yet covered by claims of their categories, what the member claimed and what the
        /// office paid third parties.
        /// </summary>
        static FinalStatementDTO Statement(Store store, MoveRecord move)
        {
            var moveId = move.Move.MoveId;
            var finance = Finance.Of(move);
            var funding = move.Budget ?? new BudgetEnvelopes();
            var claimed = Claims.Claimed(store, moveId);
            decimal In(FundingEnvelopeType envelope) => claimed.Where(x => x.Envelope == envelope).Sum(x => x.Amount);
            var advanced = Finance.Policy(store).Categories.ToDictionary(c => c.ExpenseCategoryId, c => Advances.Advanced(store, moveId, c.ExpenseCategoryId));
            var balance = advanced.Where(a => a.Value > 0).Sum(a => Math.Max(a.Value - claimed.Where(x => x.Claim.ExpenseCategoryId == a.Key).Sum(x => x.Amount), 0));
            return new FinalStatementDTO
            {
                CoreClaimed = (double)In(FundingEnvelopeType.Core),
                CustomFundingEnv = (double)funding.CustomFunding,
                CustomClaimed = (double)In(FundingEnvelopeType.Custom),
                PersonalizedFundingEnv = (double)funding.PersonalisedFunding,
                PersonalizedClaimed = (double)In(FundingEnvelopeType.Personalized),
                RelocationAdvBal = (double)balance,
                isCore = In(FundingEnvelopeType.Core) > 0,
                isCustom = funding.CustomFunding > 0,
                isPersonalized = funding.PersonalisedFunding > 0,
                ClaimedByMember = (double)claimed.Sum(x => x.Amount),
                ClaimedByTPSP = (double)finance.ClaimedByTPSP,
                BalanceOwned = balance,
                EmployeeClaims = claimed.Sum(x => x.Amount),
                EmployeeManual = claimed.Sum(x => x.Amount),
                TPSP = finance.ClaimedByTPSP,
                ReconAmount = claimed.Sum(x => x.Amount) + finance.ClaimedByTPSP,
                isEligible = CanCertify(store, move)
            };
        }

        /// <summary>
        /// The final statement can be certified once, when no claim or advance waits for the
        /// office.
        /// </summary>
        static bool CanCertify(Store store, MoveRecord move)
        {
            var moveId = move.Move.MoveId;
            return Finance.Of(move).ReconConsentDate == null
                && !store.ForMove<ClaimListModel>(moveId).Any(c => c.Status == ClaimStatus.Submitted)
                && !store.ForMove<AdvanceListModel>(moveId).Any(a => a.Status == AdvanceStatus.Submitted);
        }
    }
}
