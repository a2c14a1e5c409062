/*
 * Shows the current move's documents grouped by folder so the user can attach some of them to one
 * advance expense category. Prepare receives that category and makes sure its Documents list
 * exists. When the current-move setting initialises, RefreshData loads the groups and drops
 * documents already attached, matched by FileId. AddDocument toggles a row and recounts the
 * selection across all groups to set Title and CanSave. ConfirmCommand appends copies of the
 * selected documents to the category and publishes it in an AdvanceEditCategoryMessage before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AppCenter.Crashes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;

using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceSelectDocumentViewModel : BaseViewModel<AdvanceExpenseCategoryModel>
    {
        private IAdvanceService DataService = MvvmCross.Mvx.IoCProvider.Resolve<IAdvanceService>();
        /// <summary>
        /// Public backing property for Documents; assigning it directly skips the change
        /// notification.
        /// </summary>
        public ObservableCollection<AdvanceDocumentListGroup> _documents { get; set; }
        public ObservableCollection<AdvanceDocumentListGroup> Documents
        {
            get
            {
                return _documents;
            }
            set
            {
                _documents = value;
                RaisePropertyChanged(() => Documents);
            }
        }

        private MoveChooserItem _currentMove;

        private bool _init = false;
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public override void Prepare(AdvanceExpenseCategoryModel parameter)
        {
            Title = TextSource.GetText("ADVANCES_SLCTDOCSDLG");
            AdvanceDTO = parameter;
            // A null list is replaced here so RefreshData can read it and ConfirmCommand can add
            // to it.
            if (AdvanceDTO.Documents == null)
            {
                AdvanceDTO.Documents = new List<AdvanceDocumentModel>();
            }
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;

            // Stores the current move, then runs RefreshData through LaunchServAction.
            return LaunchServAction(RefreshData, false);
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        public async Task RefreshData()
        {
            var groups = await DataService.GetDocumentsForAdvance(AppSettings.CurrentMove.MoveId);

            var ret = new ObservableCollection<AdvanceDocumentListGroup>();

            // A failed call or an empty result leaves ret empty, so Documents becomes an empty
            // collection rather than null.
            if (ServiceSucceeded && groups != null && groups.Count > 0)
            {
                foreach (var g in groups)
                {
                    ret.Add(new AdvanceDocumentListGroup(g.Documents.Select(s =>
                                new AdvanceSelectDocumentModelWrapper(s, this)),
                                g.Name, g.FolderId));
                }
            }

            // Deferred query, re-evaluated against the category's current Documents on each
            // Contains call.
            var fileIdList = AdvanceDTO.Documents.Select(s => s.FileId);

            foreach(var group in ret)
            {
                // Remove shifts later items down, so i-- re-checks the same index. For example,
                // with [A(5), B(7), C(9)] and 7 already attached, B is removed at i=1, i steps
                // back to 0, and C is then checked at index 1.
                for(int i = 0;i < group.Count; i++)
                {
                    var item = group[i];
                    if(fileIdList.Contains(item.Item.FileId))
                    {
                        group.Remove(item);
                        i--;
                    }
                }
            }
            Documents = ret;
            _init = true;
        }

        private bool _canSave;
        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                this.RaisePropertyChanged("CanSave");
            }
        }
        public IMvxCommand<AdvanceSelectDocumentModelWrapper> SelectCommandItem
        {
            get
            {
                return new MvxCommand<AdvanceSelectDocumentModelWrapper>((AdvanceSelectDocumentModelWrapper item) =>
                {
                    AddDocument(item);
                });
            }
        }

        public void AddDocument(AdvanceSelectDocumentModelWrapper doc)
        {
            doc.Selected = !doc.Selected;

            int count = 0;
            foreach(var group in Documents)
            {
                // Counts selected rows across every group, so Documents must be loaded before the
                // first tap.
                count += group.Where(s => s.Selected).Count();
            }

            if (count > 0)
            {
                // For example, two selected documents give Title "2 " plus the localized suffix.
                Title = $"{count} {TextSource.GetText("ADVANCES_DOCSSELECTED")}";
            }
            else
            {
                Title = TextSource.GetText("ADVANCES_SLCTDOCSDLG");
            }
            CanSave = (count > 0);
        }

        private Services.DTO.Finance.Advances.AdvanceExpenseCategoryModel AdvanceDTO = null;

        public IMvxCommand _confirmCommand;
        public IMvxCommand ConfirmCommand
        {
            get
            {
                _confirmCommand = _confirmCommand ?? new MvxCommand(async () =>
                {
                    // Builds fresh models carrying only FileId, FileName and CategoryName, rather
                    // than reusing the wrapped instances.
                    var selectedFileIds = new List<AdvanceDocumentModel>();

                    foreach (var group in Documents)
                    {
                        selectedFileIds.AddRange(group.Where(s => s.Selected)
                            .Select(s => new AdvanceDocumentModel(){
                                FileId = s.Item.FileId,
                                FileName = s.Item.FileName,
                                CategoryName = s.Item.CategoryName
                            }));
                    }

                    foreach(var f in selectedFileIds)
                    {
                        // Appends to the same list object passed into Prepare. Duplicates are
                        // avoided only because RefreshData already hid attached documents.
                        AdvanceDTO.Documents.Add(f);
                    }

                    // The message carries the category object itself, whose Documents now include
                    // the new entries.
                    var categoryMessage = new AdvanceEditCategoryMessage(this) { ExpenseCategory = AdvanceDTO };
                    Messenger.Publish(categoryMessage);

                    await Navigator.Close(this);
                });

                return _confirmCommand;
            }
        }

        private IMvxCommand _backButtonCommand;
        public IMvxCommand BackButtonCommand
        {
            get
            {
                _backButtonCommand = _backButtonCommand ?? new MvxCommand(async() =>
                {
                    // Closes without publishing, so the category's Documents list stays as it was.
                    await Navigator.Close(this);
                });
                return _backButtonCommand;
            }
        }
    }
}
