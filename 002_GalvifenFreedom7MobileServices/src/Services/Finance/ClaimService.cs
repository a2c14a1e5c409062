/*
 * Client-side gateway for expense claims on a move: most methods build an address with
 * UrlConstants, send it through the inherited HttpService as GET, POST, PUT or DELETE, and hand
 * back the deserialized reply. Alongside these pass-through calls the class keeps one cached claim
 * per instance: GetClaim(moveId, claimId) and GetReadonlyClaim load and store it,
 * UpdateCurrentClaim replaces it, GetCurrentClaim returns it and DeleteExpense edits its expense
 * list in memory. GetClaim(claimId, current, isNew) reuses that cache when the ids match and
 * otherwise goes to the server. Several methods read the move from AppSettings.CurrentMove, so it
 * must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class ClaimService : BaseHttpService, IClaimService
    {
        /// <summary>
        /// Cached claim shared by the caching getters, UpdateCurrentClaim, GetCurrentClaim and
        /// DeleteExpense; it stays null until one of GetClaim(moveId, claimId), GetReadonlyClaim or
        /// UpdateCurrentClaim has run.
        /// </summary>
        ClaimModel _currentClaim = null;
        public Task<ClaimCommercialTravelAllowances> CalculateCommercialTravel(int moveId, CalculateCommercialTravelAllowances model)
        {
            string requestUri = UrlConstants.ClaimCalculateCommercial(moveId);
            return HttpService.Post<ClaimCommercialTravelAllowances>(requestUri, model);
        }

        public Task<ClaimPMVTravelAllowances> CalculatePMVTravel(int moveId, CalculatePMVTravelAllowances model)
        {
            string requestUri = UrlConstants.ClaimCalculatePMV(moveId);
            return HttpService.Post<ClaimPMVTravelAllowances>(requestUri, model);
        }

        /// <summary>
        /// Returns a sequence of allowances; CalculateMealAllowance posts to the same address but
        /// reads the reply as a single model.
        /// </summary>
        public Task<IEnumerable<ClaimMealAllowancesModel>> CalculateMealAllowances(int moveId, CalculateMealAllowances model)
        {
            string requestUri = UrlConstants.CalculateMeal(moveId);
            return HttpService.Post<IEnumerable<ClaimMealAllowancesModel>>(requestUri, model);
        }

        public Task<ClaimModel> CreateClaim(int moveId, ClaimModel model)
        {
            // Same address as UpdateClaim; this method sends it with POST, UpdateClaim with PUT.
            string requestUri = UrlConstants.UpdateClaim(moveId);
            return HttpService.Post<ClaimModel>(requestUri, model);
        }

        public Task Delete(int moveId, int claimId)
        {
            string requestUri = UrlConstants.DeleteClaim(moveId, claimId);
            return HttpService.Delete(requestUri);
        }

        public Task DeleteExpense(int moveId, int expenseId)
        {
            // Works only on the cached claim and makes no HTTP call, so _currentClaim must be
            // loaded first. An id that is not found leaves the list unchanged, and the returned
            // task is already complete.
            var expeseItem = _currentClaim.Expenses.FirstOrDefault(e => e.ExpenseId == expenseId);
            if (expeseItem != null)
            {
                _currentClaim.Expenses.Remove(expeseItem);
            }

            return Task.FromResult(0);
        }

        public Task<IEnumerable<ExpenseCategoryModel>> GetCategories(int moveId)
        {
            string requestUri = UrlConstants.GetClaimCategories(moveId);
            return HttpService.Get<IEnumerable<ExpenseCategoryModel>>(requestUri);
        }

        public async Task<ClaimModel> GetClaim(int moveId, int ClaimId)
        {
            string requestUri = UrlConstants.GetClaim(moveId, ClaimId);
            var claim = await HttpService.Get<ClaimModel>(requestUri);
            // Replaces the cache, so a later GetCurrentClaim returns this server copy.
            _currentClaim = claim;
            return claim;
        }

        public async Task<ClaimModel> GetClaim(int claimId, bool current, bool isNew)
        {
            // When current is true the cached claim is read first; GetCurrentClaim returns the
            // cache whatever its arguments are.
            var claim = current ? await GetCurrentClaim(AppSettings.CurrentMove.MoveId, isNew) : null;
            // claim?.ClaimId is null when nothing is cached, and null never equals claimId, so
            // that case always fetches. Example: cache holds claim 7 and claimId is 7, so the
            // cache is returned with no request; claimId 8 fetches and re-caches through
            // GetClaim(moveId, claimId).
            return claim?.ClaimId == claimId ? claim : await GetClaim(AppSettings.CurrentMove.MoveId, claimId);
        }

        public async Task<ClaimModel> GetReadonlyClaim(int moveId, int ClaimId)
        {
            string requestUri = UrlConstants.GetReadonlyClaim(moveId, ClaimId);
            // Same caching as GetClaim, but through the read-only address.
            var claim = await HttpService.Get<ClaimModel>(requestUri);
            _currentClaim = claim;
            return claim;
        }

        public Task<ClaimReadonlyModel> GetClaimDetail(int moveid, int ClaimId)
        {
            // Same address as GetReadonlyClaim, but the reply is read as the read-only model and
            // nothing is cached.
            string requestUri = UrlConstants.GetReadonlyClaim(moveid, ClaimId);
            return HttpService.Get<ClaimReadonlyModel>(requestUri);
        }


        public Task<IEnumerable<ClaimListModel>> GetClaimList(int moveId)
        {
            string requestUri = UrlConstants.GetClaimList(moveId);
            return HttpService.Get<IEnumerable<ClaimListModel>>(requestUri);
        }

        public Task<List<ClaimReadonlyModel>> GetClaimDetails(int moveid, int claimId)
        {
            var requestUri = UrlConstants.GetClaimDetails(moveid);
            var queryParams = new List<Tuple<string, string>>();

            // OData-style filter. For claimId 5, ToQueryString turns this into
            // "?%24filter=ClaimId+eq+5".
            queryParams.Add(new Tuple<string, string>("$filter", $"ClaimId eq {claimId}"));

            return HttpService.GetUri<List<ClaimReadonlyModel>>(new Uri(requestUri + ToQueryString(queryParams)));
        }

        public Task<ClaimReadonlyModel> GetClaimDetailExpenses(int moveid, int claimId)
        {
            var requestUri = UrlConstants.GetClaimDetailExpenses(moveid, claimId);
            return HttpService.GetUri<ClaimReadonlyModel>(new Uri(requestUri));
        }

        public Task<ClaimReadonlyModel> GetReadOnlyClaim(int moveid, int claimId)
        {
            var requestUri = UrlConstants.GetReadonlyClaim(moveid, claimId);
            return HttpService.GetUri<ClaimReadonlyModel>(new Uri(requestUri));
        }

        public Task<byte[]> GetClaimReport(int moveid, int ClaimId)
        {
            string requestUri = UrlConstants.GetClaimReport(moveid, ClaimId);
            // The non-generic Get returns the raw report bytes without deserializing them.
            return HttpService.Get(requestUri);
        }

        public Task<IEnumerable<DynamicFieldInfo>> GetDynamicFields(int moveid, int categoryId)
        {
            string requestUri = UrlConstants.GetClaimDynamicFields(moveid, categoryId);
            return HttpService.Get<IEnumerable<DynamicFieldInfo>>(requestUri);
        }

        public Task<ClaimCategorySettings> GetSettings(int moveId, int categoryId)
        {
            string requestUri = UrlConstants.GetClaimSettings(moveId, categoryId);
            return HttpService.Get<ClaimCategorySettings>(requestUri);
        }

        public Task<ClaimModeOfTravelSettings> GetSettingsByModeOfTravel(int moveId, int categoryId, string modeOfTravel)
        {
            string requestUri = UrlConstants.GetClaimSettingsModeOfTravel(moveId, categoryId, modeOfTravel);
            return HttpService.Get<ClaimModeOfTravelSettings>(requestUri);
        }

        public Task<IEnumerable<DictionaryItem>> GetVehicleRegistrationProvinces(int moveId)
        {
            string requestUri = UrlConstants.ClaimVehicleRegistrationProvinces(moveId);
            return HttpService.Get<IEnumerable<DictionaryItem>>(requestUri);
        }

        public Task<ClaimModel> UpdateClaim(int moveId, ClaimModel model)
        {
            string requestUri = UrlConstants.UpdateClaim(moveId);
            return HttpService.Put<ClaimModel>(requestUri, model);
        }

        public async Task UpdateCurrentClaim(ClaimModel model)
        {
            // Only the in-memory cache changes; nothing is sent to the server.
            _currentClaim = model;
            await Task.FromResult(0);
        }

        public Task<List<ClaimExpenseModel>> GetExpenseByCategory(int moveId, int expenseCategoryId)
        {
            string requestUri = UrlConstants.GetClaimExpenses(moveId, expenseCategoryId);
            return HttpService.Get<List<ClaimExpenseModel>>(requestUri);
        }

        public async Task<ClaimModel> GetCurrentClaim(int moveId, bool isNew = false)
        {
            return await Task.FromResult(_currentClaim);
        }

        public Task AcknowledgeClaim(int moveid, ClaimReadonlyModel claim)
        {
            // The whole read-only model is sent as the PUT body, and no reply is read.
            string requestUri = UrlConstants.AcknowledgeClaim(moveid, claim.ClaimId);
            return HttpService.Put(requestUri, claim);
        }

        public async Task<bool> AcknowledgeClaim(int moveId, int claimId)
        {
            string requestUri = UrlConstants.AcknowledgeClaim(moveId, claimId);
            // PUT with no body; the claim comes back in the reply.
            var claim = await HttpService.Put<ClaimReadonlyModel>(requestUri, null);
            // True only when a reply arrives with status Reconciled. A null reply or any other
            // status gives false.
            return claim?.Status == ClaimStatus.Reconciled;
        }

        /// <summary>
        /// Submits through UpdateAndSubmit; the claim that comes back tells whether it was taken.
        /// </summary>
        public async Task<ClaimSubmitResult> SubmitCurrentClaim(int moveId, ClaimModel claim)
        {
            var submitted = await UpdateAndSubmit(moveId, claim);
            // A null reply gives Valid false, as does any status other than Submitted.
            return new ClaimSubmitResult { Valid = submitted?.Status == ClaimStatus.Submitted };
        }

        /// <summary>
        /// The settings of the request's category, read for its claim.
        /// </summary>
        public async Task<ClaimCategorySettings> GetCategorySettings(CategorySettingsRequest request)
        {
            // The claim id is added as a query string, so the same category can return settings
            // specific to one claim.
            string requestUri = UrlConstants.GetClaimSettings(request.MoveId, request.ExpenseCategoryId) + "?claimId=" + request.ClaimId;
            var settings = await HttpService.Get<ClaimCategorySettings>(requestUri);
            // The reply is stamped with the requested claim id; a null reply is returned
            // unchanged.
            if (settings != null)
                settings.ClaimId = request.ClaimId;
            return settings;
        }

        /// <summary>
        /// Asks about a claim of the current move (AppSettings.CurrentMove).
        /// </summary>
        public Task<Tuple<bool, bool>> GetIsTravelDeductions(string claimId)
        {
            // The claim id is passed as a string straight into the address builder, and the reply
            // is deserialized as a pair of flags.
            string requestUri = UrlConstants.ClaimTravelDeductions(AppSettings.CurrentMove.MoveId, claimId);
            return HttpService.Get<Tuple<bool, bool>>(requestUri);
        }

        public Task<IEnumerable<DictionaryItem>> GetModeOfTravelSettings()
        {
            // Depends on AppSettings.CurrentMove being set.
            string requestUri = UrlConstants.ClaimModeOfTravelSettings(AppSettings.CurrentMove.MoveId);
            return HttpService.Get<IEnumerable<DictionaryItem>>(requestUri);
        }

        public Task<ClaimModel> CreateAndSubmitClaim(int moveid, ClaimModel claim)
        {
            string requestUri = UrlConstants.SubmitClaim(moveid);
            // Shares the SubmitClaim address with UpdateAndSubmit; POST is used here and PUT
            // there.
            return HttpService.Post<ClaimModel>(requestUri, claim);
        }

        public Task<ClaimModel> UpdateAndSubmit(int moveid,ClaimModel claim)
        {
            string requestUri = UrlConstants.SubmitClaim(moveid);
            return HttpService.Put<ClaimModel>(requestUri, claim);
        }

        public Task SubmitSpecificClaim(int moveId, ClaimModel claim)
        {
            string requestUri = UrlConstants.SubmitSpecificClaim(moveId, claim.ClaimId);
            // Unlike UpdateAndSubmit, the address carries the claim's own id and no reply body is
            // read.
            return HttpService.Put(requestUri, claim);
        }

        public async Task<string> GetToken()
        {
            return await HttpService.GetToken();
        }

        //Methods added to implement Claim Workflow
        public Task<ClaimDraft> GetClaimDraft (int moveId, int claimId)
        {
            string requestUri = UrlConstants.GetClaimDraft(moveId, claimId);
            return HttpService.Get<ClaimDraft>(requestUri);
        }

        public Task<ClaimDraft> CreateClaimDraft (ClaimDraft claimDraft)
        {
            string requestUri = UrlConstants.CreateClaimDraft(claimDraft.MoveId);
            return HttpService.Post<ClaimDraft>(requestUri, claimDraft);
        }

        public Task<ClaimDraft> UpdateClaimDraft (ClaimDraft claimDraft)
        {
            // Uses the CreateClaimDraft address, sent with PUT instead of POST.
            string requestUri = UrlConstants.CreateClaimDraft(claimDraft.MoveId);
            return HttpService.Put<ClaimDraft>(requestUri, claimDraft);
        }

        public Task<ClaimMealAllowancesModel> CalculateMealAllowance(int moveId, CalculateMealAllowances calculateMealAllowances)
        {
            string requestUri = UrlConstants.CalculateMeal(moveId);
            return HttpService.Post<ClaimMealAllowancesModel>(requestUri, calculateMealAllowances);
        }

        public Task<ClaimDraft> UnsubmitDraft(int moveid, int claimId)
        {
            string requestUri = UrlConstants.UnsubmitDraft(moveid, claimId);
            // The cast picks the Post overload that takes HttpContent, so the request is sent with
            // no body.
            return HttpService.Post<ClaimDraft>(requestUri, (HttpContent)null);
        }

        public Task<ClaimCeilling> CeilingRate(int moveid, ClaimCeillingRateInput input)
        {
            var requestUri = UrlConstants.CeilingRate(moveid);
            return HttpService.Post<ClaimCeilling>(requestUri, input);
        }

        private string ToQueryString(List<Tuple<string, string>> queryParams)
        {
            // Each name and value is URL-encoded separately and the pairs are joined with "&". An
            // empty list yields just "?".
            var list = new List<string>();
            foreach (var item in queryParams)
            {
                list.Add(WebUtility.UrlEncode(item.Item1) + "=" + WebUtility.UrlEncode(item.Item2));
            }

            return "?" + String.Join("&", list);
        }
    }
}
