/*
 * Wraps one expense entry by pairing an expense model with its receipt model. It re-raises height
 * changes from either child as its own OnHeightChanged event, and raises OnRemoveExpense when
 * RemoveExpenseCommand runs. IsValid and Populated combine both children and read false once
 * either child is null, which Dispose causes by clearing them. ValidateExpenseDetails asks each
 * child to validate itself.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ExpenseDetailsModel : MvxNotifyPropertyChanged, IDisposable
    {
        public EventHandler OnHeightChanged;
        public EventHandler OnRemoveExpense;
        private bool _isRemoveHidden = true;

        /// <summary>
        /// A new binder is built on each read and keyed by the runtime type name, so a subclass
        /// looks up its texts under its own name.
        /// </summary>
        public IMvxLanguageBinder TextSource =>
            new MvxLanguageBinder("", GetType().Name);

        public bool IsRemoveHidden { get => _isRemoveHidden;
            set => SetProperty(ref _isRemoveHidden, value);
        }

        public virtual BaseExpenseModel ExpenseModel { get; set; } = new BaseExpenseModel();
        public ExpenseReceiptModel ExpenseReceiptModel { get; set; } = new ExpenseReceiptModel();
        public virtual bool IsValid => ExpenseModel != null && ExpenseReceiptModel != null && ExpenseModel.IsValid && ExpenseReceiptModel.IsValid;
        /// <summary>
        /// Unlike IsValid, this checks the expense fields directly: a non-zero amount, a non-empty
        /// location and a start date, plus a valid receipt side.
        /// </summary>
        public bool Populated => ExpenseModel != null &&
                                 ExpenseReceiptModel != null &&
                                 ExpenseModel.ValidAmount.Amount != decimal.Zero &&
                                 !string.IsNullOrEmpty(ExpenseModel.ValidLocation.Location) &&
                                 ExpenseModel.ValidDateRange.StartDate.HasValue &&
                                 ExpenseReceiptModel.IsValid;

        public IMvxCommand RemoveExpenseCommand { get; private set; }
        private bool _disposed;

        public ExpenseDetailsModel()
        {
            RemoveExpenseCommand = new MvxCommand(() => { OnRemoveExpense?.Invoke(this, EventArgs.Empty); });

            ExpenseModel.OnHeightChanged += OnExpenseOrReceiptHeightsChanged;
            ExpenseReceiptModel.OnHeightChanged += OnExpenseOrReceiptHeightsChanged;
        }

        /// <summary>
        /// Re-raises with this model as sender, so listeners learn which entry changed size rather
        /// than which child did.
        /// </summary>
        private void OnExpenseOrReceiptHeightsChanged(object sender, EventArgs args)
        {
            OnHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void ValidateExpenseDetails()
        {
            ExpenseModel?.ValidateExpense();
            ExpenseReceiptModel?.Validate();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool isDisposing)
        {
            // Dispose(false) and repeated calls do nothing. The first real call disposes both
            // children and nulls them, after which IsValid and Populated read false.
            if (!isDisposing || _disposed)
                return;

            ExpenseModel?.Dispose();
            ExpenseReceiptModel?.Dispose();

            ExpenseModel = null;
            ExpenseReceiptModel = null;

            _disposed = true;
        }
    }
}
