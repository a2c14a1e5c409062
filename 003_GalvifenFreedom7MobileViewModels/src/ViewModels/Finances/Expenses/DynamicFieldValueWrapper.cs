using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;
using MvvmValidation;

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

        /// <summary>
        /// A value of the owner's form under the field's name; every change is copied back into
        /// the DTO.
        /// </summary>
        public DynamicFieldValueWrapper(BaseViewModel owner, string fieldName, DynamicFieldValue df) : this(df)
        {
            _owner = owner;
            _fieldName = fieldName;
            _onValueChanged = () => df.FieldValue = FieldValue;
        }

        private readonly BaseViewModel _owner;
        private readonly string _fieldName;

        public DynamicFieldTypeInfo TypeInfo { get; set; }

        /// <summary>
        /// For a number field (TypeInfo Integer or Decimal), adds a rule under the field's name to
        /// the owner's validator: a value is a number of that kind (type's error message), and an
        /// empty value is wrong only when required (the Required validation's message).
        /// </summary>
        public IValidationRule AddNumericRule(bool required, List<DynamicFieldValidationInfo> validations)
        {
            var type = TypeInfo?.FieldType;
            if (_owner == null || (type != DynamicFieldType.Integer && type != DynamicFieldType.Decimal))
            {
                return null;
            }

            var requiredMessage = validations?.FirstOrDefault(v => v.ValidationType == DynamicFieldValidationType.Required)?.ErrorMessage;
            return _owner.Validator.AddRule(_fieldName, () => string.IsNullOrEmpty(FieldValue)
                ? RuleResult.Assert(!required, requiredMessage)
                : RuleResult.Assert(type == DynamicFieldType.Integer ? int.TryParse(FieldValue, out _) : decimal.TryParse(FieldValue, out _), TypeInfo.ValidationErrorMessage));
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
