/*
 * Wraps an AdvanceDocumentModel as a selectable list row for AdvanceSelectDocumentViewModel. Its
 * labels are localized through that view model's TextSource, and its Selected flag raises change
 * notifications when set.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceSelectDocumentModelWrapper : MvxNotifyPropertyChanged, ISelectedListItem
    {
        private AdvanceDocumentModel _dtoModel;
        private AdvanceSelectDocumentViewModel _viewModel;
        private bool _selected;

        /// <summary>
        /// Both arguments are stored as given; viewModel must be non-null before any text property
        /// is read.
        /// </summary>
        public AdvanceSelectDocumentModelWrapper(AdvanceDocumentModel dtoModel, AdvanceSelectDocumentViewModel viewModel)
        {
            _dtoModel = dtoModel;
            _viewModel = viewModel;
        }

        public IMvxLanguageBinder TextSource
        {
            get { return _viewModel.TextSource; }
        }

        public AdvanceDocumentModel Item
        {
            get { return _dtoModel; }
        }

        public string CategoryTitle
        {
            get
            {
                // Localized column label with ": " appended for display before a value.
                return TextSource.GetText("ADVANCES_DOCCOLUMNCATEGORY") + ": ";
            }
        }

        public string Category
        {
            get
            {
                // Prefixes the category name with a localized label; a null CategoryName yields
                // just the label.
                return TextSource.GetText("ADVANCES_COLUMNCATEGORY") + _dtoModel.CategoryName;
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        private IMvxCommand _itemClickCommand;
        public IMvxCommand ItemClickCommand
        {
            get
            {
                // Only toggles Selected; it does not update the owning view model's Title or
                // CanSave the way AddDocument does.
                _itemClickCommand = _itemClickCommand ?? new MvxCommand(() =>
                {
                    Selected = !Selected;
                });
                return _itemClickCommand;
            }
        }
    }
}
