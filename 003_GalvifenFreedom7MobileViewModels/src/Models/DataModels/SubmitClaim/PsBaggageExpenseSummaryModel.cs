/*
 * Holds one baggage expense summary: its type, header, attribute list, amount and shipping costs.
 * Every settable field except Attributes raises change notification through SetProperty. Amount
 * and ShippingCosts carry validation attributes, and TotalCost adds them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using ExpenseType = Galvifen.Freedom7.Web.Finance1Models.ExpenseType;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim
{
    public class PsBaggageExpenseSummaryModel : MvxNotifyPropertyChanged, IExpenseSummary
    {
        ExpenseType _expenseType;
        public ExpenseType ExpenseType
        {
            get { return _expenseType; }
            set { SetProperty(ref _expenseType, value); }
        }

        string _header;
        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public IList<AttributeModel> Attributes { get; set; } = new MvxObservableCollection<AttributeModel>();
        decimal _shippingCosts;
        [RequiredCurrency("SALES_TAXANDSHIPPING")]
        public decimal ShippingCosts
        {
            get { return _shippingCosts; }
            set { SetProperty(ref _shippingCosts, value); }
        }


        decimal _amount;
        /// <summary>
        /// The Range attribute rejects zero and negative values, so a valid Amount is at least
        /// 0.01.
        /// </summary>
        [RequiredCurrency("COMMON_AMOUNT")]
        [Range(0.01, 9999999999999999, ErrorMessage = "Invalid Amount")]
        public decimal Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value); }
        }

        /// <summary>
        /// Computed on each read and never notified by itself. For example, an Amount of 120.50
        /// plus ShippingCosts of 9.50 gives 130.00.
        /// </summary>
        public decimal TotalCost => Amount + ShippingCosts;

        /// <summary>
        /// True for an empty list, and reading it throws if Attributes has been set to null.
        /// </summary>
        public bool IsAttributesEmpty => !Attributes.Any();
    }
}
