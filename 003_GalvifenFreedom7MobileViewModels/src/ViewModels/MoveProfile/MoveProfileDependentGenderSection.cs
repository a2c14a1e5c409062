/*
 * Builds a one-row read-only section showing a dependent's selected gender title under a localized
 * label; it takes no mode flag, so it never offers an edit row.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentGenderSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        public MoveProfileDependentGenderSection(DependentInfoViewModel dependent)
        {
            AddRange(CreateItemsRead(dependent));
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            // The null checks mean a missing gender list, selection or title all show as an empty
            // string.
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_GENDER"), () => dependent.Genders?.Selected?.Title ?? ""),
            };
        }

    }
}
