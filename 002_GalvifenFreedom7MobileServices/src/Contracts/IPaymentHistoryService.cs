/*
 * Returns a move's payment history as a list of payment records.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IPaymentHistoryService
    {
        Task<List<PaymentHistoryDTO>> GetPaymentHistory(int moveId);
    }
}
