/*
 * Builds a one-row section for a dependent's TIN, as a read row or an editable text row, and
 * attaches a command supplied by the caller to that row in both modes.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileDependentTinSection : List<IEditableTableViewItem>, ITitledList
    {
        public string ListTitle => " ";
        public bool HasPagePreviewTitle { get { return false; } }

        public MoveProfileDependentTinSection(bool isReadMode, DependentInfoViewModel dependent, ICommand command)
        {
            // The same command object reaches whichever row is built; the section never inspects
            // or runs the command itself.
            if (isReadMode)
            {
                AddRange(CreateItemsRead(dependent, command));
            }
            else
            {
                AddRange(CreateItemsEdit(dependent, command));
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel dependent, ICommand command)
        {
            var textSource = dependent.TextSource;
            // Read mode flags the row with hasCommand, so the command goes with a display-only
            // value.
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, textSource.GetText("MOVEPROFILE_TIN"), () => dependent.TIN, hasCommand:true, command:command),
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel dependent, ICommand command)
        {
            var textSource = dependent.TextSource;
            // Edit mode passes the command with isForCommand instead, alongside the getter,
            // setter, dependent and property name.
            return new IEditableTableViewItem[]{
                new ItemEditSimple<string>(10, textSource.GetText("MOVEPROFILE_TIN"), true, () => dependent.TIN, (s) => dependent.TIN = s, dependent, nameof(dependent.TIN), isForCommand:true, command: command),
            };
        }
    }
}
