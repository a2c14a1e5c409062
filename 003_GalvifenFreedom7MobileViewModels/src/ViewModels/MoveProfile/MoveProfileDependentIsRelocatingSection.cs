/*
 * Builds a one-row section for whether a dependent is relocating, shown as a yes/no label in read
 * mode or a bool edit row otherwise. Its title numbers the dependent, and it exposes a command
 * chosen from the dependent's state.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{ 
    public class MoveProfileDependentIsRelocatingSection : List<IEditableTableViewItem>, ITitledList, IHasTitleAndCommandList
    { 
        /// <summary>
        /// Starts as a single space, but the constructor always replaces it.
        /// </summary>
        string _title = " ";
        IMvxCommand _command; 
        public string ListTitle => _title; 
        public bool HasPagePreviewTitle { get { return false; } }
        public IMvxCommand Command
        {
            get { return _command; }
        }
         
        public MoveProfileDependentIsRelocatingSection(bool IsReadMode, DependentInfoViewModel dependent, int number)
        {
            if (IsReadMode)
            {
                AddRange(CreateItemsRead(dependent));
            }
            else
            {
                AddRange(CreateItemsEdit(dependent));
            }

            // The title is the localized label followed by the number; for example, number 2 gives
            // the label, a space and 2.
            _title = string.Format("{0} {1}", dependent.TextSource.GetText("MOVEPROFILE_ADDDEPENDANTBTN"), number);

            // Command carries the dependent's RemoveDependentCommand only while IsRemoved is true;
            // otherwise it is null.
            if (dependent.IsRemoved)
            {
                _command = dependent.RemoveDependentCommand;
            }
            else
            {
                _command = null;
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            // The lambda re-evaluates IsRelocating on each read and picks the localized yes or no
            // label.
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, textSource.GetText("_MOBILE_ISRELOCATINGWITHYOU"), () => dependent.IsRelocating ? textSource.GetText("MOVEPROFILE_YESLBL") : textSource.GetText("MOVEPROFILE_NOLBL")),
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel dependent)
        {
            var textSource = dependent.TextSource;
            return new IEditableTableViewItem[]{
                new ItemEditSimple<bool>(10, textSource.GetText("_MOBILE_ISRELOCATINGWITHYOU"), false, () => dependent.IsRelocating, (s) => dependent.IsRelocating = s, dependent),
            };
        }
    }
}
