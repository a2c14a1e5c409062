/*
 * Builds a one-row section for a dependent's relationship to the member, showing the selected
 * entry's title in read mode or a dictionary picker row in edit mode.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentRelationToMemberSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        public MoveProfileDependentRelationToMemberSection(bool isReadMode, DependentInfoViewModel dependent)
        {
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
            // The read getter dereferences the list and its Selected entry with no null checks, so
            // both must be set whenever the row reads its value.
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_DEPENDANTRELATION"), () => dependent.RelationshipsToMembersIOS.Selected.Title)
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            // The edit row receives a getter for the whole RelationshipsToMembersIOS list, not
            // just the selection, plus the dependent and the property name.
            return new IEditableTableViewItem[]{
                new ItemEditDicts<DictionaryItemStringModel>(10, true, () => dependent.RelationshipsToMembersIOS, dependent,
                nameof(dependent.RelationshipsToMembersIOS), title: textSource.GetText("MOVEPROFILE_DEPENDANTRELATION")),
            };
        }
    }
}
