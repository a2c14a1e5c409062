/*
 * Adds a required comments field to the base expense model and keeps its error message in step
 * with validation. A change to ValidComments.Comments validates just that property.
 * ValidateExpense runs the base validation, copies the matching error into
 * ValidComments.ErrorMessage, and raises the height-changed notification in both the valid and
 * invalid cases.
 */
using MvvmValidation;
using System;
using System.ComponentModel;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class CommentsBaseExpenseModel : BaseExpenseModel
    {
        /// <summary>
        /// Evaluates to "Comments"; used both to filter PropertyChanged events and to look up the
        /// comments error.
        /// </summary>
        string _commentsPropertyName =>nameof(ValidComments.Comments);

        public ValidComments ValidComments { get; set; } = new ValidComments();
        public CommentsBaseExpenseModel()
        {
            // The constructor subscribes, so edits made through a ValidComments instance assigned
            // later are not observed.
            ValidComments.PropertyChanged += ValidComments_PropertyChanged;
        }

        private void ValidComments_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(_commentsPropertyName))
            {
                ValidateExpense(_commentsPropertyName);
            }
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            Validator.AddRequiredRule(() => ValidComments.Comments, TextSource.GetText("ADVANCES_COMMENTSREQUIRED"));
        }
        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            // An empty property name means a full validation, so the comments message is refreshed
            // then as well.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(_commentsPropertyName))
            {
                // When no error has the comments key, FirstOrDefault yields the default entry and
                // ErrorMessage receives its default value.
                ValidComments.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(_commentsPropertyName)).Value;
            }
            // When the whole model is valid, the comments message is cleared even if another
            // property triggered validation.
            if (IsValid)
            {
                ClearErrors();
                RaiseOnHeightChanged();
            }
            else
            {
                RaiseOnHeightChanged();
            }
        }

        private void ClearErrors()
        {
            ValidComments.ErrorMessage = string.Empty;
        }

    }
}
