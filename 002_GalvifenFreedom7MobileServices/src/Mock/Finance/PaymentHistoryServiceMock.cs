/*
 * Returns a fixed payment history for any move from memory after a short delay. The records are
 * built once in the constructor, with dates taken from the time of construction.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Finance
{
    public class PaymentHistoryServiceMock : IPaymentHistoryService
    {
        private List<PaymentHistoryDTO> _payments;

        public PaymentHistoryServiceMock()
        {
            SetupMockData();
        }

        public async Task<List<PaymentHistoryDTO>> GetPaymentHistory(int moveId)
        {
            await Task.Delay(250);

            // The same list instance is returned on every call, so changes a caller makes persist
            // for later calls.
            return _payments;
        }

        private void SetupMockData()
        {
            // One fully paid claim and one advance, each with its approval date set one day before
            // its submitted date.
            _payments = new List<PaymentHistoryDTO>
            {
                new PaymentHistoryDTO(){ ApprovalDate = DateTime.Now.Subtract(TimeSpan.FromDays(1)), ClaimCategory = "Administrative", ExpenseClaimName = "Movement Grant", OutstandingAmount = 0, Paid = 650, SubmittedAmount= 650, SubmittedDate = DateTime.Now, TotalAmount = 650, TransactiontType="Claim"},
                new PaymentHistoryDTO(){ ApprovalDate = DateTime.Now.Subtract(TimeSpan.FromDays(1)), ClaimCategory = "House Hunting Trip", ExpenseClaimName = "Advance", OutstandingAmount = 4000, Paid = 4000, SubmittedAmount = 4000, SubmittedDate = DateTime.Now, TotalAmount = 4000, TransactiontType="Advance"}

            };
        }
    }
}
