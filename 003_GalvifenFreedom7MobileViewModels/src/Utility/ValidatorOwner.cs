using System.Runtime.CompilerServices;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Holds the validation rules and the current errors of the rows that name it.
    /// </summary>
    public interface IValidatorOwner
    {
        ValidationHelper Validator { get; }

        ObservableDictionary<string, string> ValidationErrors { get; }

        bool Validate();
    }

    /// <summary>
    /// A validator owner that is not a view model, for models and rows that validate on their own.
    /// </summary>
    public class ValidatorOwner : MvxNotifyPropertyChanged, IValidatorOwner
    {
        protected static IMvxNavigationService Navigator => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public ValidationHelper Validator { get; } = new ValidationHelper();

        public ObservableDictionary<string, string> ValidationErrors { get; } = new ObservableDictionary<string, string>();

        /// <summary>
        /// Runs every rule and replaces ValidationErrors with the result, one message per target.
        /// </summary>
        public virtual bool Validate()
        {
            var result = Validator.ValidateAll();
            ValidationErrors.Clear();
            foreach (var error in result.AsDictionary())
            {
                ValidationErrors.Add(error.Key, error.Value);
            }
            return result.IsValid;
        }

        /// <summary>
        /// A field that has a value again loses its error; an empty value keeps it.
        /// </summary>
        public void RemoveValidationError(object value, [CallerMemberName] string propertyName = null)
        {
            if (value is string text ? !string.IsNullOrEmpty(text) : value != null)
            {
                ValidationErrors.Remove(propertyName);
            }
        }
    }
}
