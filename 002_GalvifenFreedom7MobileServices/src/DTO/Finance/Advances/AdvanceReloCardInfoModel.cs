/*
 * One relo card load: expense category, loaded amount, and a DateTime date that carries no offset,
 * unlike the DateTimeOffset fields elsewhere.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceReloCardInfoModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public decimal LoadedAmount { get; set; }
        public DateTime Date { get; set; }
    }
}
