/*
 * Holds a money amount typed as text plus its validation state, with change notifications through
 * MvxNotifyPropertyChanged. Setting the text raises ValueChanged after the property notification,
 * and ErrorMessage drives IsValid.
 */
using System;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class MoneyModel : MvxNotifyPropertyChanged
    {
        #region Variables

        private string _stringAmount;
        private bool _isValid;
        private string _errorMessage;
        
        #endregion

        #region Properties

        public string StringAmount
        {
            get { return _stringAmount; }
            set
            {
                this.SetProperty(ref _stringAmount, value);
                // Fires on every set, even when SetProperty found the value unchanged.
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set => this.SetProperty(ref _isValid, value);
        }
        
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                this.SetProperty(ref _errorMessage, value);
                // A null or empty message means valid, and any text means invalid.
                IsValid = string.IsNullOrEmpty(value);
            }
        }
        
        #endregion

        #region Events

        public event EventHandler ValueChanged;
        
        #endregion
    }
}
