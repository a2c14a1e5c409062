/*
 * Validates an expense on its date, its amount and five required fields of a destination address.
 * Each failing address field gets its own error text and an IsValid flag. An edit to the address
 * object can re-run validation, and ValidationPropertyChanged lists the field names that count. A
 * full pass refreshes all five fields, while a pass named after one field refreshes only that
 * field.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPSecondMortgageUnsoldResidenceExpenseModel : BaseExpenseModel
    {
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));

            Validator.AddRule(nameof(Amount),
                () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));

            // ValidateExpense and ValidationPropertyChanged refer to these five fields by bare
            // member name, such as "City", so these rules must report their errors under those
            // same names.
            Validator.AddRequiredRule(() => LocationOfDestinationAddress.PrincipalAddress, TextSource.GetText("SUPPLIER_ADDRESSREQUIRED"));
            Validator.AddRequiredRule(() => LocationOfDestinationAddress.City, TextSource.GetText("_MOBILE_ENTERCITY"));
            Validator.AddRequiredRule(() => LocationOfDestinationAddress.PostalCode, TextSource.GetText("MOVEPROFILE_POSTALCODEREQUIRED"));
            Validator.AddRequiredRule(() => LocationOfDestinationAddress.SelectedProvince, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
            Validator.AddRequiredRule(() => LocationOfDestinationAddress.SelectedCountry, TextSource.GetText("PLEASE_SELECT_COUNTRY"));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            // When everything passes, ClearErrors resets the messages and sets all five flags to
            // true before returning.
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }


            // Each block below follows one pattern: it runs on a full pass or when its own field
            // is named, takes the first error with that key, and sets the flag to true only when
            // no message was found. For example, propertyName "City" updates only the city block,
            // while "" updates all five.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDestinationAddress.PrincipalAddress)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDestinationAddress.PrincipalAddress)));
                LocationOfDestinationAddress.AddressError = error.Value;
                LocationOfDestinationAddress.IsValidAddress = string.IsNullOrEmpty(error.Value);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDestinationAddress.City)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDestinationAddress.City)));
                LocationOfDestinationAddress.CityError = error.Value;
                LocationOfDestinationAddress.IsValidCity = string.IsNullOrEmpty(error.Value);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDestinationAddress.PostalCode)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDestinationAddress.PostalCode)));
                LocationOfDestinationAddress.PostalCodeError = error.Value;
                LocationOfDestinationAddress.IsValidPostalCode = string.IsNullOrEmpty(error.Value);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDestinationAddress.SelectedProvince)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDestinationAddress.SelectedProvince)));
                LocationOfDestinationAddress.ProvinceError = error.Value;
                LocationOfDestinationAddress.IsValidProvince = string.IsNullOrEmpty(error.Value);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDestinationAddress.SelectedCountry)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDestinationAddress.SelectedCountry)));
                LocationOfDestinationAddress.CountryError = error.Value;
                LocationOfDestinationAddress.IsValidCountry = string.IsNullOrEmpty(error.Value);
            }

            // The base call comes after the address blocks, so the inherited fields are handled
            // last.
            base.ValidateExpense(propertyName);
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            // These names come from change events on the address object, and an event whose name
            // is not in this list does not count as a validation trigger.
            return base.ValidationPropertyChanged(e)
                   || e.PropertyName.Equals(nameof(LocationOfDestinationAddress.SelectedCountry))
                   || e.PropertyName.Equals(nameof(LocationOfDestinationAddress.SelectedProvince))
                   || e.PropertyName.Equals(nameof(LocationOfDestinationAddress.PrincipalAddress))
                   || e.PropertyName.Equals(nameof(LocationOfDestinationAddress.City))
                   || e.PropertyName.Equals(nameof(LocationOfDestinationAddress.PostalCode));
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();

            // This handler must be removed in TeardownValidationTriggers, or a reused address
            // object would keep firing validation on this expense.
            LocationOfDestinationAddress.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();

            LocationOfDestinationAddress.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            LocationOfDestinationAddress.AddressError = string.Empty;
            LocationOfDestinationAddress.CityError = string.Empty;
            LocationOfDestinationAddress.PostalCodeError = string.Empty;
            LocationOfDestinationAddress.ProvinceError = string.Empty;
            LocationOfDestinationAddress.CountryError = string.Empty;
            // The chained assignment sets all five flags to true, so a valid expense shows no
            // stale address error state.
            LocationOfDestinationAddress.IsValidAddress =
            LocationOfDestinationAddress.IsValidCity =
            LocationOfDestinationAddress.IsValidPostalCode =
            LocationOfDestinationAddress.IsValidCountry =
            LocationOfDestinationAddress.IsValidProvince = true;
        }

        /// <summary>
        /// Because this is a property initializer, it runs before any base-class constructor code,
        /// so the address exists even if trigger setup happens during base construction.
        /// </summary>
        public LocationOfDependantModel LocationOfDestinationAddress { get; set; } = new LocationOfDependantModel(null);

    }
}
