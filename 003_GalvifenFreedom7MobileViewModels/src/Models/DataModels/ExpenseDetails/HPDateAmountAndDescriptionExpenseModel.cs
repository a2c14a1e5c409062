/*
 * Adds a description that must not be blank, plus a required location, to the date-and-amount
 * expense model. An edit to ValidDescription.Description runs ValidateExpense under the key
 * "ValidDescription", which refreshes only the description's error text and then hands on to the
 * base for its date and amount handling. Each override calls the base first and then adds the
 * description's part, so both layers stay in step.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MvvmValidation;
using MvvmCross;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// HPDateAmountAndDescriptionExpenseModel
    /// </summary>
    public class HPDateAmountAndDescriptionExpenseModel : HPDateAndAmountExpenseModel
    {
        #region Properties
        /// <summary>
        /// ValidDescription
        /// </summary>
        public ValidDescription ValidDescription { get; set; } = new ValidDescription();
        #endregion

        #region Methods

        /// <summary>
        /// Set up event triggers that enable automatic validation.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            // TeardownValidationTriggers removes this subscription. A second setup without a
            // teardown in between would make each edit run the handler twice.
            ValidDescription.PropertyChanged += ValidDescription_PropertyChanged;
        }

        /// <summary>
        /// Tear down event triggers that were previously used to enable automatic validation.
        /// </summary>
        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidDescription.PropertyChanged -= ValidDescription_PropertyChanged;
        }

        void ValidDescription_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Description edits start validation. Other changes on ValidDescription, such as
            // the ErrorMessage written below, are ignored, so writing the error cannot start
            // validation again.
            if (e.PropertyName.Equals(nameof(ValidDescription.Description)))
            {
                ValidateExpense(nameof(ValidDescription));
            }
        }

        /// <summary>
        /// Add Validation Rules
        /// </summary>
        public override void AddValidationRules()
        {         
            base.AddValidationRules();
             
            // This rule is keyed "ValidDescription", the same key that ValidateExpense looks up. A
            // description that is null, empty or only spaces, such as "  ", fails with the
            // service-provider-required text.
            Validator.AddRule(nameof(ValidDescription),
                     () => { return RuleResult.Assert(!string.IsNullOrWhiteSpace(ValidDescription.Description), TextSource.GetText("VALID_SERVICE_PROVIDER_REQUIRED")); });

            // The HasClosingDate setter clears every rule and calls this override, so both rules
            // here are rebuilt along with the base rules.
            Validator.AddRequiredRule(() => ValidLocation.Location, TextSource.GetText("LOCATION_SERVICE_PROVIDER_REQUIRED"));
        }


        /// <summary>
        /// ValidateExpense
        /// </summary>
        /// <param name="propertyName"></param>
        public override void ValidateExpense(string propertyName = "")
        {
            // The assignment stores the result in IsValid and branches on it. On success every
            // message is cleared and listeners are told the height may have changed.
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
            }
            else
            {
                // An empty propertyName means a full pass, so the description message is
                // refreshed. A name from another field leaves that message as it was.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDescription)))
                {
                    var descriptionProvider = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDescription)));
                    ValidDescription.ErrorMessage = descriptionProvider.Value;
                }
                // The base then writes its own messages, runs Validate again and runs the
                // ceiling-rate check.
                base.ValidateExpense(propertyName);
            }
        }

        /// <summary>
        /// ClearErrors
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            
            this.ValidDescription.ErrorMessage = string.Empty;
        }
        #endregion
    }
}
