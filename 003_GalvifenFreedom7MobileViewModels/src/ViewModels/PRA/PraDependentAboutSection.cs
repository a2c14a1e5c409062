/*
 * Builds the "about" section of four rows for a dependent: first name, middle name, last name and
 * date of birth. Each row is a generic Item that reads and writes the matching dependent property
 * through delegates and is keyed by that property's name for validation. The three names are
 * string rows. The date of birth row is a DateTime? row that reads the DateTime part of the
 * dependent's DateOfBirth and assigns the chosen value back. In preview mode the rows are not
 * editable.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraDependentAboutSection : List<Object>
    {
        public PraDependentAboutSection(PraDependentViewModel dep, bool isPreview) : base(CreateItems(dep, isPreview))
        {
        }

        private static IEnumerable<Object> CreateItems(PraDependentViewModel dep, bool isPreview)
        {
            var texts = dep.TextSource;

            return new object[]
            {
            new PraDependentAboutSection.Item<string>(dep, nameof(dep.FirstName), texts.GetText("PRA_FIRSTNAME"),
                () => dep.FirstName,
                s => dep.FirstName = s,
                isPreview),
            new PraDependentAboutSection.Item<string>(dep, nameof(dep.MiddleName), texts.GetText("PRA_MIDDLENAME"),
                () => dep.MiddleName,
                s => dep.MiddleName = s,
                isPreview),
            new PraDependentAboutSection.Item<string>(dep, nameof(dep.LastName), texts.GetText("PRA_LASTNAME"),
                () => dep.LastName,
                s => dep.LastName = s,
                isPreview),
            new PraDependentAboutSection.Item<DateTime?>(dep, nameof(dep.DateOfBirth), texts.GetText("PRA_DOB"),
                () => dep.DateOfBirth?.DateTime,
                d => dep.DateOfBirth = d,
                isPreview)
            };
        }

        /// <summary>
        /// A row that works for any value type: Answer calls the getter on each read, and a write
        /// goes through the setter before raising the change.
        /// </summary>
        public class Item<T> : ValidatedItemModel, IEditableTableViewItem
        {
            private string _question;
            private Func<T> _getAnswer;
            private Action<T> _setAnswer;

            public string Question => _question;
            public T Answer 
            { 
                get => _getAnswer();
                set
                { 
                    _setAnswer(value);
                    RaisePropertyChanged(() => Answer);
                }
            }
            public bool IsEditable => !IsPreview;
            
            public Item(IValidatorOwner validatorOwner, string key, string question, Func<T> getAnswer, Action<T> setAnswer, bool isPreview) 
                : base(validatorOwner, key, isPreview)
            {
                _question = question;
                _getAnswer = getAnswer;
                _setAnswer = setAnswer;
            }

            public void Clear()
            {
                // default(T) is null for both string and DateTime?, so clearing sets each field to
                // null rather than an empty string.
                Answer = default;
            }
        }
    }
}
