using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentTinSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        /// <summary>
        /// Builds the tax number row; the given command is attached in both modes, so tapping the
        /// row runs it even when read-only.
        /// </summary>
        public MoveProfileDependentTinSection(bool isReadMode, DependentInfoViewModel dto, ICommand command)
        {
            if (isReadMode)
            {
                AddRange(CreateItemsRead(dto, command));
            }
            else
            {
                AddRange(CreateItemsEdit(dto, command));
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel _dto, ICommand command)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, b.GetText("MOVEPROFILE_TIN"), () => _dto.TIN, hasCommand:true, command:command),
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel _dto, ICommand command)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemEditSimple<string>(10, b.GetText("MOVEPROFILE_TIN"), true, () => _dto.TIN, (s) => _dto.TIN = s, _dto, nameof(_dto.TIN), isForCommand:true, command: command),
            };
        }
    }
}
