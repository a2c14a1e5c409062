/*
 * Fetches the payment history of a move with one GET to the address from UrlConstants, through the
 * inherited HttpService, and returns the deserialized list without changing it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class PaymentHistoryService : BaseHttpService, IPaymentHistoryService
    {
        public async Task<List<PaymentHistoryDTO>> GetPaymentHistory(int moveId)
        {
            string requestUri = UrlConstants.GetPaymentHistory(moveId);
            return await HttpService.Get<List<PaymentHistoryDTO>>(requestUri);
        }
    }
}
