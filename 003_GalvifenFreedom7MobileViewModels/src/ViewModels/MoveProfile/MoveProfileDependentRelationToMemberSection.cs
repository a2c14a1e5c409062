using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentRelationToMemberSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        /// <summary>
        /// Builds the relation to member row, read-only or as a choice from the dependent's
        /// relationship list.
        /// </summary>
        public MoveProfileDependentRelationToMemberSection(bool isReadMode, DependentInfoViewModel _dto)
        {
            if (isReadMode)
            {
                AddRange(CreateItemsRead(_dto));
            }
            else
            {
                AddRange(CreateItemsEdit(_dto));
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_DEPENDANTRELATION"), () => _dto.RelationshipsToMembersIOS.Selected.Title)
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemEditDicts<DictionaryItemStringModel>(10, true, () => _dto.RelationshipsToMembersIOS, _dto,
                nameof(_dto.RelationshipsToMembersIOS), title: b.GetText("MOVEPROFILE_DEPENDANTRELATION")),
            };
        }
    }
}
