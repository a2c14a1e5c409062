using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public interface IValidatedItemModel
    {
        void RaiseValidationProperties();
    }

    /// <summary>
    /// A row of an editable table; the view finds its cell by the row's type.
    /// </summary>
    public interface IEditableTableViewItem
    {
    }

    /// <summary>
    /// A row whose error is the one its validator owner holds under Key. A row without an owner or
    /// key is always valid.
    /// </summary>
    public class ValidatedItemModel : MvxNotifyPropertyChanged, IValidatedItemModel
    {
        public IValidatorOwner ValidatorOwner { get; }

        public string Key { get; }

        public virtual bool IsPreview { get; set; }

        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public ValidatedItemModel(IValidatorOwner validatorOwner, string key, bool isPreview = false)
        {
            ValidatorOwner = validatorOwner;
            Key = key;
            IsPreview = isPreview;
        }

        public ValidatedItemModel(bool isPreview)
            : this(null, null, isPreview)
        {
        }

        /// <summary>
        /// The owner's error for Key, or null.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string error = null;
                if (ValidatorOwner != null && Key != null)
                {
                    ValidatorOwner.ValidationErrors.TryGetValue(Key, out error);
                }
                return error;
            }
        }

        public virtual bool IsValid => ErrorMessage == null;

        /// <summary>
        /// The owner's errors change without the row knowing, so the owner calls this after
        /// validating.
        /// </summary>
        public void RaiseValidationProperties()
        {
            RaisePropertyChanged(() => ErrorMessage);
            RaisePropertyChanged(() => IsValid);
        }

        /// <summary>
        /// Adds the row's rule to the owner's validator under the row's key.
        /// </summary>
        public void SetValidator(IValidatorOwner validatorOwner, System.Func<MvvmValidation.RuleResult> rule)
        {
            validatorOwner.Validator.AddRule(Key, rule);
        }

        public void ClearValidationError()
        {
            if (ValidatorOwner != null && Key != null)
            {
                ValidatorOwner.ValidationErrors.Remove(Key);
            }
            RaiseValidationProperties();
        }
    }
}
