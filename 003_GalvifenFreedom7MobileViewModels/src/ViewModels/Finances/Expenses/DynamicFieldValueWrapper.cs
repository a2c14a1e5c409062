using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    /// <summary>
    /// Holds a field's editable value and calls back on every assignment, even when the value is
    /// unchanged.
    /// </summary>
    public class DynamicFieldValueWrapper : MvxNotifyPropertyChanged
    {
        public DynamicFieldValueWrapper(Action onValueChanged = null)
        {
            _onValueChanged = onValueChanged;
        }

        /// <summary>
        /// A null DTO leaves all fields at their defaults and drops onValueChanged, so later
        /// changes raise no callback.
        /// </summary>
        public DynamicFieldValueWrapper(DynamicFieldValue df, Action onValueChanged = null)
        {
            if (df == null)
            {
                return;
            }

            FieldValueId = df.FieldValueId;
            FieldId = df.FieldId;
            // Assigned before _onValueChanged is stored, so loading the initial value does not
            // invoke the callback.
            FieldValue = df.FieldValue;

            _onValueChanged = onValueChanged;
        }

        public int FieldValueId { get; set; }
        public int FieldId { get; set; }

        private Action _onValueChanged;

        private string _fieldValue;
        public string FieldValue
        {
            get => _fieldValue;
            set
            {
                _fieldValue = value;
                RaisePropertyChanged(() => FieldValue);

                _onValueChanged?.Invoke();
            }
        }
    }
}
