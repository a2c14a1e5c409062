// Stand-in for the Freedom7 server: what the dashboard and the menu read besides tasks and moves:
// the budget summary (BudgetService.GetMyBudgetInfo), the knowledge-centre widget
// (KnowledgeCenterService.GetDashboardItems, on the knowledge-centre host), the banner messages
// (NotificationService) and the move's notifications with their viewed flag (NotificationService
// count, CommunicationsService list and read mark).
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// The funding a move's policy grants (seeded with the move).
    /// </summary>
    public class BudgetEnvelopes
    {
        public decimal CustomFunding;
        public decimal PersonalisedFunding;
        public decimal ReloCardLimit;
    }

    public static class Dashboard
    {
        public static void Map(WebApplication app, RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/move/{moveId:int}/finances/mybudgets/info", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(BudgetInfo(store, Moves.Owned(ctx, store, moveId))));
            // The banners are read before sign-in (login screen) and without a token refresh.
            api.MapGet("/common/portal/mswinternalmessage", (Store store) => Api.Json(store.Content.InternalNotification));
            api.MapGet("/PopUp/portal/mswexternalmessage/Mobile", (Store store) => Api.Json(store.Content.ExternalNotification));
            // Knowledge-centre host (prefLocal): the items of the dashboard widget by position.
            app.MapGet("/api/cm/kc/content/widget", (HttpContext ctx, Store store) =>
                Api.Json(Api.Query(ctx, store.Content.DashboardItems.OrderBy(i => i.Position))));
            user.MapGet("/move/{moveId:int}/communications/notifications", (int moveId, HttpContext ctx, Store store) =>
            {
                var list = Moves.Owned<Notification>(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, list.OrderByDescending(n => n.Date)));
            });
            user.MapPut("/move/{moveId:int}/communications/notificationviewed/{notificationId:int}", (int moveId, int notificationId, HttpContext ctx, Store store) =>
            {
                var list = Moves.Owned<Notification>(ctx, store, moveId);
                lock (store)
                {
                    var n = Api.Found(list.FirstOrDefault(x => x.NotificationId == notificationId), "The notification was not found.");
                    n.IsViewed = true;
                }
                return Results.Ok();
            });
        }

        /// <summary>
        /// Estimate and claimed totals are the policy's funding (custom plus personalised); the
        /// relo card total is its limit. Spent: what the claims took of each funding envelope, the
        /// estimated expenses, the claims past draft that were not rejected (eligible amount once
        /// assessed), the approved advances.
        /// </summary>
        static MyBudgetInfo BudgetInfo(Store store, MoveRecord move)
        {
            var funding = move.Budget ?? new BudgetEnvelopes();
            var id = move.Move.MoveId;
            lock (store)
                return new MyBudgetInfo
                {
                    CustomFunding = new MyBudgetInfoItem { Total = funding.CustomFunding, Spent = Budget.Spent(store, id, FundingEnvelopeType.Custom) },
                    PersonalisedFunding = new MyBudgetInfoItem { Total = funding.PersonalisedFunding, Spent = Budget.Spent(store, id, FundingEnvelopeType.Personalized) },
                    TotalEstimate = new MyBudgetInfoItem
                    {
                        Total = funding.CustomFunding + funding.PersonalisedFunding,
                        Spent = store.ForMove<ExpenseModel>(id).Sum(e => e.Amount)
                    },
                    TotalClaimed = new MyBudgetInfoItem
                    {
                        Total = funding.CustomFunding + funding.PersonalisedFunding,
                        Spent = store.ForMove<ClaimListModel>(id).Where(c => c.Status != ClaimStatus.Draft && c.Status != ClaimStatus.Rejected)
                            .Sum(c => c.EligibleAmount ?? c.Amount)
                    },
                    TotalLoadedToReloCard = new MyBudgetInfoItem
                    {
                        Total = funding.ReloCardLimit,
                        Spent = store.ForMove<AdvanceListModel>(id).Where(a => a.Status == AdvanceStatus.Approved).Sum(a => a.ApprovedAmount ?? a.RequestedAmount)
                    },
                    LastSyncTime = DateTimeOffset.UtcNow
                };
        }

        /// <summary>
        /// Adds an unviewed notification to the move (the office tells the member what happened
        /// to a request).
        /// </summary>
        public static void Notify(Store store, int moveId, string title, string text)
        {
            var n = new Notification { NotificationId = store.NextId(), Date = DateTimeOffset.UtcNow, Title = title, Text = text };
            lock (store)
                store.ForMove<Notification>(moveId).Add(n);
        }
    }
}
