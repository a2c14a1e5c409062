using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{ 
    public class MoveProfileDependentIsRelocatingSection : List<IEditableTableViewItem>, ITitledList, IHasTitleAndCommandList
    { 
        string _title = " ";
        IMvxCommand _command; 
        public string ListTitle => _title; 
        public bool HasPagePreviewTitle { get { return false; } }
        public IMvxCommand Command
        {
            get { return _command; }
        }
         
        /// <summary>
        /// Builds the relocating row and titles the section with the add dependant label followed
        /// by number, for example the label then 2 for the second dependent.
        /// </summary>
        public MoveProfileDependentIsRelocatingSection(bool IsReadMode, DependentInfoViewModel _dto, int number)
        {
            if (IsReadMode)
            {
                AddRange(CreateItemsRead(_dto));
            }
            else
            {
                AddRange(CreateItemsEdit(_dto));
            }

            // The title is set after the rows are added; it only needs to be set before the view
            // reads ListTitle.
            _title = string.Format("{0} {1}", _dto.TextSource.GetText("MOVEPROFILE_ADDDEPENDANTBTN"), number);

            // The remove command is attached only when the dependent's IsRemoved flag is set; in
            // every other case Command stays null.
            if (_dto.IsRemoved)
            {
                _command = _dto.RemoveDependentCommand;
            }
            else
            {
                _command = null;
            }
        }

        IEnumerable<IEditableTableViewItem> CreateItemsRead(DependentInfoViewModel _dto)
        {
            var ts = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemReadSimple(10, ts.GetText("_MOBILE_ISRELOCATINGWITHYOU"), () => _dto.IsRelocating ? ts.GetText("MOVEPROFILE_YESLBL") : ts.GetText("MOVEPROFILE_NOLBL")),
            };
        }

        IEnumerable<IEditableTableViewItem> CreateItemsEdit(DependentInfoViewModel _dto)
        {
            var b = _dto.TextSource;
            return new IEditableTableViewItem[]{
                new ItemEditSimple<bool>(10, b.GetText("_MOBILE_ISRELOCATINGWITHYOU"), false, () => _dto.IsRelocating, (s) => _dto.IsRelocating = s, _dto),
            };
        }
    }
}
