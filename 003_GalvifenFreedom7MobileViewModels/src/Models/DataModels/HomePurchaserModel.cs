/*
 * Holds one home purchaser row: the name as a validated field, and a delete action that the owner
 * plugs in. ValidProperty pairs a label and error message with an IsValid flag, and keeps a typed
 * text amount in step with a decimal amount.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels
{
    public class HomePurchaserModel
    {
        private MvxCommand<HomePurchaserModel> _inner;
        private MvxCommand<HomePurchaserModel> _deleteCommand;

        public ValidProperty PurchaserName { get; set; }

        public bool CanDelete { get; set; }

        public HomePurchaserModel()
        {
            // The wrapper ignores its command parameter and always hands this model to the
            // assigned command, so a bound view needs no parameter to delete the right row.
            _inner = new MvxCommand<HomePurchaserModel>(p =>
                   {
                       // Nothing runs while no command is assigned or while the assigned one
                       // refuses this model.
                       if (_deleteCommand != null && _deleteCommand.CanExecute(this))
                       {
                           _deleteCommand?.Execute(this);
                       }
                   });
        }

        /// <summary>
        /// Reading returns the wrapper built in the constructor, never the assigned value. Writing
        /// only swaps the command the wrapper forwards to.
        /// </summary>
        public MvxCommand<HomePurchaserModel> DeleteCommand
        {
            get
            {
                return _inner;
            }
            set
            {
                _deleteCommand = value;
            }
        }
    }

    public class ValidProperty : MvxNotifyPropertyChanged
    {
        private string _label;
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                SetProperty(ref _label, value);
            }
        }

        private bool _isValid = true;
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            private set
            {
                SetProperty(ref _isValid, value);
            }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
                // Null or empty means valid. IsValid changes only this way, since its setter is
                // private.
                IsValid = string.IsNullOrEmpty(value);
            }
        }

        public virtual decimal _decimalAmount { get; set; }
        public virtual decimal DecimalAmount { get; set; }

        private string _stringAmount;

        public string StringAmount
        {
            get
            {
                return _stringAmount;
            }
            set
            {
                // The decimal is updated only when the number differs, e.g. "12.50" after 12.5
                // leaves it alone.
                if (decimal.TryParse(value, out decimal outDec))
                {
                    if (DecimalAmount != outDec)
                    {
                        // Text ending in a dot, such as "12.", writes 12 to _decimalAmount instead
                        // of DecimalAmount.
                        if (value.EndsWith("."))
                        {
                            _decimalAmount = outDec;
                        }
                        else
                        {
                            DecimalAmount = outDec;
                        }
                    }
                }
                else
                {
                    // Text that does not parse, including null or empty, resets a non-zero amount
                    // to 0.
                    if (DecimalAmount != 0)
                        DecimalAmount = 0;
                }
                // The raw text is stored and notified in every case, even when it is not a number.
                SetProperty(ref _stringAmount, value);
            }
        }
    }
}
