using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Helpers.Extencions
{
    public static class ViewModelExtensions
    {
        /// <summary>
        /// The list with the empty entry (no id, the drop-down hint) first.
        /// </summary>
        public static SelectableListModel<DictionaryItemStringModel> WithDefault(this List<DictionaryItemStringModel> items)
        {
            items.Insert(0, new DictionaryItemStringModel(string.Empty, new MvxLanguageBinder().GetText("COMMON_DROPDOWNHINT")));
            return new SelectableListModel<DictionaryItemStringModel>(items);
        }

        /// <summary>
        /// Selects the first matching item, else the first item, and only then sets the action, so
        /// the initial selection does not run it.
        /// </summary>
        public static void SelectValue<T>(this SelectableListModel<T> list, Func<T, bool> match, Action<T> action) where T : SelectableItemModel
        {
            list.Selected = list.FirstOrDefault(match) ?? list.FirstOrDefault();
            list.SetAction(action);
        }

        /// <summary>
        /// The task's type as shown in its title.
        /// </summary>
        public static string GetTypeText(this TaskModel task) => task.Type.ToString();

        /// <summary>
        /// Merges the server's field errors into the validator: a field (the JSON name, camelCase,
        /// of the sent property) that its own rules find valid gets the server's messages, once,
        /// at the next validation. The route keeps the screen open and validates it; an error with
        /// no field goes to the error popup.
        /// </summary>
        public static NextRouting ProcessErrors(this ErrorModel error, ValidationHelper validator)
        {
            var fields = (error.Errors ?? new Dictionary<string, List<string>>())
                .ToDictionary(f => char.ToUpperInvariant(f.Key[0]) + f.Key.Substring(1), f => f.Value);
            foreach (var field in fields.Where(f => validator.Validate(f.Key).IsValid))
            {
                IValidationRule rule = null;
                rule = validator.AddRule(field.Key, () =>
                {
                    validator.RemoveRule(rule);
                    return RuleResult.Invalid(string.Join(Environment.NewLine, field.Value));
                });
            }
            return new NextRouting { Action = Routings.Validate, Error = fields.Any() ? null : error.Message };
        }

        /// <summary>
        /// A failed read is shown in the screen's error popup.
        /// </summary>
        public static void ErrorRooting<T>(this ResultModel<T> result, BaseViewModel viewModel)
        {
            viewModel.ServiceError = new KeyValuePair<string, string>(string.Empty, result.Error.Message);
        }
    }
}
