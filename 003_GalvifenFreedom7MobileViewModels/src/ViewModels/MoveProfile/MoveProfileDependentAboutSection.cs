/*
 * Builds a section of a dependent's names and birth date, filled once at construction with either
 * read-only or editable rows. Each row pairs a localized label with lambdas over the dependent, so
 * rows read, and in edit mode write, its live values.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentAboutSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        public MoveProfileDependentAboutSection(bool isReadMode, DependentInfoViewModel dependent)
        {
            // Nothing here rebuilds the rows for the other mode once the constructor has run.
            if (isReadMode)
            {
                AddRange(CreateItemsRead(dependent));
            }
            else
            {
                AddRange(CreateItemsEdit(dependent));
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            // The quoted slashes in the date format are literal, so 7 March 2010 shows as
            // 07/03/2010 whatever the culture's date separator is. No date gives an empty string.
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_FIRSTNAME"), () => dependent.FirstName),
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_MIDDLENAME"), () => dependent.MiddleName),
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_LASTNAME"), () => dependent.LastName),
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_DOB"), () => dependent.DateOfBirth.HasValue ? dependent.DateOfBirth.Value.ToString("dd'/'MM'/'yyyy") : string.Empty),
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            // Edit rows also get the dependent and a nameof property name such as "FirstName". The
            // date row receives the stored value's DateTime part, or null when no date is set.
            return new IEditableTableViewItem[]{
                new ItemEditSimple<string>(10, textSource.GetText("MOVEPROFILE_FIRSTNAME"), true, () => dependent.FirstName, (s) => dependent.FirstName = s, dependent, nameof(dependent.FirstName)),
                new ItemEditSimple<string>(10, textSource.GetText("MOVEPROFILE_MIDDLENAME"), true, () => dependent.MiddleName, (s) => dependent.MiddleName = s, dependent, nameof(dependent.MiddleName)),
                new ItemEditSimple<string>(10, textSource.GetText("MOVEPROFILE_LASTNAME"), true, () => dependent.LastName, (s) => dependent.LastName = s, dependent, nameof(dependent.LastName)),
                new ItemEditSimple<DateTime?>(10, textSource.GetText("MOVEPROFILE_DOB"), true, () => dependent.DateOfBirth.HasValue ? dependent.DateOfBirth.Value.DateTime : (DateTime?)null, (s) => dependent.DateOfBirth = s, dependent, nameof(dependent.DateOfBirth))
            };
        }
    }
}
