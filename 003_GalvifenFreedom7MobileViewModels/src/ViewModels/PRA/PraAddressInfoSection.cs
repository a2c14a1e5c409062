/*
 * Builds a titled form section of five rows for an AddressInfoViewModel: country, province, city,
 * address and postal code. Each row is keyed by the name of a view model property and uses the
 * view model as its validator owner. The input rows read and write through delegates, so a change
 * goes through the view model's setters, which update the DTO and clear errors. In preview mode
 * the rows are not editable. The edit command and the page-title flag are passed on only when the
 * section is a preview and a title is given.
 */
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraAddressInfoSection : TitledList<object>
    {
        /// <summary>
        /// Example: a preview with a null title gives false, so the base gets no edit command and
        /// no page-title flag.
        /// </summary>
        private static bool ShouldSetPageTitle(bool isPreview, string previewPageTitle)
        {
            return isPreview && previewPageTitle != null;
        }

        /// <summary>
        /// The same check decides both the command and the flag, so a command is never passed
        /// without the flag.
        /// </summary>
        public PraAddressInfoSection(AddressInfoViewModel addressInfo, bool isPreview, string previewPageTitle, IMvxCommand editPageCommand)
            : base(CreateItems(addressInfo, isPreview), 
                previewPageTitle, 
                ShouldSetPageTitle(isPreview,previewPageTitle) ? editPageCommand : null,
                ShouldSetPageTitle(isPreview, previewPageTitle))
        {
        }

        private static IEnumerable<object> CreateItems(AddressInfoViewModel addressInfo, bool isPreview)
        {
            var texts = addressInfo.TextSource;

            // Countries and Provincies are read once here, so Initialize must already have created
            // them. A province list built later by a country change does not reach this row.
            return new object[]
            {
            new PraCountryItem(addressInfo, nameof(addressInfo.Countries), texts.GetText("PRA_COUNTRY"), addressInfo.Countries),
            new PraAddressInfoSection.SelectableItem(addressInfo, nameof(addressInfo.Provincies), texts.GetText("PRA_PROVINCE"), addressInfo.Provincies, isPreview),
            new PraAddressInfoSection.InputItem(addressInfo, nameof(addressInfo.City), texts.GetText("PRA_CITY"),
                () => addressInfo.City,
                s => addressInfo.City = s,
                isPreview),
            new PraAddressInfoSection.InputItem(addressInfo, nameof(addressInfo.Address), texts.GetText("PRA_ADDRESS"),
                () => addressInfo.Address,
                s => addressInfo.Address = s,
                isPreview),
            new PraAddressInfoSection.InputItem(addressInfo, nameof(addressInfo.PostalCode), texts.GetText("PRA_POSTALCODE"),
                () => addressInfo.PostalCode,
                s => addressInfo.PostalCode = s,
                isPreview)
            };
        }

        /// <summary>
        /// A dropdown row that shows the selectable list it was given. Clear returns the list to
        /// its default through SelectDefault and does nothing when the list is null.
        /// </summary>
        public class SelectableItem : ValidatedItemModel, IEditableTableViewItem
        {
            public string Question { get; }
            public SelectableListModel<DictionaryItemStringModel> Dicts { get; }
            public bool IsEditable => !IsPreview;

            public SelectableItem(IValidatorOwner validatorOwner, string key, string question, SelectableListModel<DictionaryItemStringModel> dicts, bool isPreview) 
                : base(validatorOwner, key, isPreview)
            {
                Question = question;
                Dicts = dicts;
            }

            public void Clear()
            {
                Dicts?.SelectDefault();
            }
        }

        /// <summary>
        /// A text row with no stored value of its own: Answer calls the getter on each read and the
        /// setter on each write.
        /// </summary>
        public class InputItem : ValidatedItemModel, IEditableTableViewItem
        {
            private string _question;
            private Func<string> _getAnswer;
            private Action<string> _setAnswer;

            public string Question => _question;
            public string Answer
            {
                get => _getAnswer();
                set
                {
                    _setAnswer(value);
                    RaisePropertyChanged(() => Answer);
                }
            }
            public bool IsEditable => !IsPreview;

            public InputItem(IValidatorOwner validatorOwner, string key, string question, Func<string> getAnswer, Action<string> setAnswer, bool isPreview) 
                : base(validatorOwner, key, isPreview)
            {
                _question = question;
                _getAnswer = getAnswer;
                _setAnswer = setAnswer;
            }

            public void Clear()
            {
                // Clear writes an empty string through the setter, so the view model property is
                // emptied too.
                Answer = "";
            }
        }
    }

}
