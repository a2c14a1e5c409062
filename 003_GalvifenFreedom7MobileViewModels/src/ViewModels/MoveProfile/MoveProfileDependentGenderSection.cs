using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentGenderSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        /// <summary>
        /// Gender is always shown read-only, whatever mode the other sections are in.
        /// </summary>
        public MoveProfileDependentGenderSection(DependentInfoViewModel _dto)
        {
            AddRange(CreateItemsRead(_dto));
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_GENDER"), () => _dto.Genders?.Selected?.Title ?? ""),
            };
        }

    }
}
