/*
 * Shows one advance read-only. Prepare picks the advance id, and OnCurrentMoveSettingInit stores
 * the current move and calls RefreshData. RefreshData loads the advance, wraps its categories,
 * totals their amounts and builds the grouped Items list the views bind to. Submit, edit and
 * delete all act on that move and advance id. Submit first validates each category of the
 * service's current advance that has dynamic fields, and any validation error ends it before the
 * advance is sent. Most read-only properties read the loaded advance directly, so they need a
 * finished RefreshData.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    /// <summary>
    /// Carries the title and text for the comment view; Item.ShowCommentCommand fills Title and
    /// Comment from a category row.
    /// </summary>
    public class AdvanceCommentParameter
    {
        public string Title { get; set; }
        public string Comment { get; set; }
        public bool ShowHeader { get; set; }
        public bool IsAdvanceComment { get; set; }

        public AdvanceCommentParameter()
        {
            // The header is shown unless a caller turns it off; the two other flags start as
            // false.
            ShowHeader = true;
        }
    }

    /// <summary>
    /// Navigation argument: a null AdvanceId makes Prepare open in create mode with id 0.
    /// </summary>
    public class AdvanceEditParameter
    {
        public int? AdvanceId { get; set; }

        public List<ExpenseCategoryModel> CategoryIds { get; set; }
    }

    public class AdvanceDetailsViewModel : BaseViewModel<AdvanceEditParameter>
    {
        /// <summary>
        /// The localized submit text with only its first letter in upper case, so "SUBMIT" would
        /// read "Submit".
        /// </summary>
        public string SubtmiButtonTitle
        {
            get { return UpperCaseFirstCharacter(TextSource.GetText("ADVANCES_SUBMITBTN")); }
        }

        private MoveChooserItem _currentMove;

        public bool SubmitDateVisible
        {
            get
            {
                // Reads AdvanceDto directly, so it is meaningful only after an advance has loaded;
                // the submit date shows for every status except Draft.
                return AdvanceDto.Status != AdvanceStatus.Draft;
            }
        }

        public bool ProcessDateVisible
        {
            get
            {
                // The processed date shows only for the two final states, Rejected and Approved.
                return AdvanceDto.Status == AdvanceStatus.Rejected ||
                    AdvanceDto.Status == AdvanceStatus.Approved;
            }
        }

        public bool AllowSubmit
        {
            get
            {
                // Submitting is offered only while the advance is still a draft.
                return AdvanceDto.Status == AdvanceStatus.Draft;
            }
        }

        public List<Group> Items { get; set; }

        public AdvanceReadonlyModel AdvanceDto
        {
            get
            {
                return _dto;
            }
            set
            {
                _dto = value;
            }
        }

        public AdvanceStatus Status
        {
            // Falls back to Draft while no advance is loaded, so StatusLabel can be read before
            // the first refresh.
            get { return _dto?.Status ?? AdvanceStatus.Draft; }
        }

        public string StatusLabel
        {
            get
            {
                switch (Status)
                {
                    case AdvanceStatus.Draft:
                        return TextSource.GetText("ADVANCES_DRAFTST");

                    case AdvanceStatus.Submitted:
                        return TextSource.GetText("ADVANCES_SUBMITTEDST");

                    case AdvanceStatus.Approved:
                        return TextSource.GetText("ADVANCES_APPROVEDST");

                    case AdvanceStatus.Rejected:
                        return TextSource.GetText("ADVANCES_REJECTEDST");

                    // Any status not listed above is labelled as a draft.
                    default:
                        return TextSource.GetText("ADVANCES_DRAFTST");

                }
            }
        }

        /// <summary>
        /// Unlike Status, this getter and the date getters below read _dto directly and need a
        /// loaded advance.
        /// </summary>
        public List<FinanceCommentsModel> Comments
        {
            get
            {
                return _dto.Comments;
            }
        }

        public List<AdvanceCategoryReadonlyModelWrapper> Categories
        {
            get; set;
        }

        public DateTimeOffset? SubmitDate
        {
            get
            {
                return _dto.SubmitedDate;
            }
        }

        public DateTimeOffset? CreatedDate
        {
            get
            {
                return _dto.CreatedDate;
            }
        }

        public DateTimeOffset? ProcessDate
        {
            get
            {
                return _dto.ProcessDate;
            }
        }

        public string Title
        {
            get
            {
                return TextSource.GetText("ADVANCES_ADVANCEDETAILS");
            }
        }

        /// <summary>
        /// The sum of approved category amounts, set by RefreshEstimateAndAmount and copied into
        /// the Total row by CreateItems.
        /// </summary>
        protected decimal _totalAppAmount;
        public decimal TotalApprovedAmount
        {
            get
            {
                return _totalAppAmount;
            }
            set
            {
                _totalAppAmount = value;
                RaisePropertyChanged(() => TotalApprovedAmount);
            }
        }

        private bool dataLoaded;

        /// <summary>
        /// Becomes true only at the end of a RefreshData run that completed, once the totals and
        /// Items are in place.
        /// </summary>
        public bool DataLoaded
        {
            get
            {
                return dataLoaded;
            }
            set
            {
                dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        protected decimal _totalReqAmount;
        public decimal TotalRequestAmout
        {
            get
            {
                return _totalReqAmount;
            }
            set
            {
                _totalReqAmount = value;
                RaisePropertyChanged(() => TotalRequestAmout);
            }
        }

        /// <summary>
        /// Chooses the mode from the argument. A null AdvanceId means Create with id 0; any value
        /// means Edit with that id.
        /// </summary>
        public override void Prepare(AdvanceEditParameter editParameter)
        {
            _openMode = AdvanceOpenMode.Create;
            _advanceId = 0;

            if (editParameter.AdvanceId.HasValue)
            {
                _openMode = AdvanceOpenMode.Edit;
                _advanceId = editParameter.AdvanceId.Value;
            }
        }

        public enum AdvanceOpenMode
        {
            Edit,
            Create
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // The move is stored before refreshing because RefreshData and every command use its
            // MoveId.
            _currentMove = AppSettings.CurrentMove;

            await RefreshData();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            // Clears the service error when the view goes away.
            ClearServiceError();
        }

        private AdvanceOpenMode _openMode;

        private int _advanceId;

        private AdvanceReadonlyModel _dto;

        /// <summary>
        /// Loads the advance for the current move and id, then rebuilds the derived state in a set
        /// order: category wrappers, totals, list groups, change notifications, and finally
        /// DataLoaded.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                AdvanceReadonlyModel advance = await DataService.GetReadonlyAdvance(_currentMove.MoveId, _advanceId);

                AdvanceDto = advance;
                // Each wrapper gets the advance status. If the advance has no category list,
                // Categories becomes null.
                Categories = AdvanceDto.Categories?.Select(s => new AdvanceCategoryReadonlyModelWrapper(s, AdvanceDto.Status)).ToList();

                // The totals must be ready before CreateItems, because it copies them into the
                // Total row.
                await RefreshEstimateAndAmount();

                CreateItems();
                // The views read the reloaded advance (status, dates, categories, comments) with DataLoaded.
                RaiseAllPropertiesChanged();
                DataLoaded = true;
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Recomputes both totals from the loaded categories.
        /// </summary>
        public async Task RefreshEstimateAndAmount()
        {
            TotalApprovedAmount = Decimal.Zero;
            if (AdvanceDto.Categories != null)
            {
                // Sum over nullable decimals skips nulls and gives 0 for an empty list, so .Value
                // always has a value. For example, approved amounts of 100, null and 50.25 give
                // 150.25.
                TotalApprovedAmount = AdvanceDto.Categories.Select(s => s.ApprovedAmount).DefaultIfEmpty(decimal.Zero).Sum().Value;
            }
            if (AdvanceDto.Categories != null)
            {
                TotalRequestAmout = AdvanceDto.Categories.Select(s => s.RequestedAmount).DefaultIfEmpty(decimal.Zero).Sum().Value;
            }
            await CompletedTask;
        }

        /// <summary>
        /// Lowercases the whole text, then raises only a leading a–z letter. "SUBMIT NOW" becomes
        /// "Submit now", and text that starts with a digit stays all lower case.
        /// </summary>
        public string UpperCaseFirstCharacter(string text)
        {
            text = text.ToLower();
            return Regex.Replace(text, "^[a-z]", m => m.Value.ToUpper());
        }

        public IMvxAsyncCommand _submitCommand;
        /// <summary>
        /// Created once and reused; it runs SubmitAction through LaunchServAction.
        /// </summary>
        public IMvxAsyncCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxAsyncCommand(async () =>
        {
            await LaunchServAction(SubmitAction, false);
        }));

        /// <summary>
        /// Validates the categories, submits the advance, then closes this view. Any validation
        /// exception that is rethrown leaves the method before SubmitAdvance is called.
        /// </summary>
        private async Task SubmitAction()
        {
            // Walks the service's current advance model rather than AdvanceDto, matching each of
            // its categories to a loaded wrapper by ExpenseCategoryId.
            foreach (AdvanceExpenseCategoryModel category in DataService.GetCurrentAdvance().Categories)
            {
                bool requestedAmount = false;
                // Categories without dynamic fields are neither copied nor validated.
                if (category.DynamicFields != null)
                {
                    // First throws if the loaded list has no wrapper with this category id.
                    AdvanceCategoryReadonlyModelWrapper categoryDTO = Categories.First(s => s.Item.ExpenseCategoryId == category.ExpenseCategoryId);

                    // The flag becomes true when at least one stored field value matches a field
                    // the service lists for this category.
                    foreach (Services.DTO.Finance.Dynamic.DynamicFieldInfo dynamicFieldInfo in await DataService.GetCategoryDynamicFields(_currentMove.MoveId, category.ExpenseCategoryId))
                    {
                        var dynamicFieldValue = category.DynamicFields.FirstOrDefault(s => s.FieldId == dynamicFieldInfo.FieldId);
                        if (dynamicFieldValue != null)
                        {
                            requestedAmount = true;
                        }
                    }

                    // The entered amount and comment are copied into the wrapper before
                    // validation, so the copy stays even if validation then fails.
                    categoryDTO.Item.RequestedAmount = category.RequestedAmount;
                    categoryDTO.Item.RequestedComments = category.Comments;

                    try
                    {
                        await DataService.ValidateAdvanceCategory(_currentMove.MoveId, category);
                    }
                    catch (ApiErrorException ex)
                    {
                        // With no entered values, the request_amount error is dropped when
                        // present.
                        if (!requestedAmount)
                        {
                            ex.ErrorProperties.Remove(ex.ErrorProperties.FirstOrDefault(p => p.fieldName == "request_amount"));
                        }
                        else if (
                                (category.RequestedAmount == decimal.Zero && !category.DynamicFields.Any())

                        )
                        {
                            ex.ErrorResponse.Message = TextSource.GetText("_COREMOBILE_ERRORREQUESTAMOUT");
                        }

                        // If no error property is left, SetProperties is called with ErrorResponse
                        // before the rethrow.
                        if (ex.ErrorProperties.Count == 0)
                        {
                            ex.SetProperties(ex.ErrorResponse);
                        }

                        // A bare throw keeps the original stack trace and ends the loop, so no
                        // later category is checked.
                        throw;
                    }
                }
            }

            // Reached only when every checked category has passed validation.
            await DataService.SubmitAdvance(_currentMove.MoveId, _dto.AdvanceId);

            try
            {
                IMvxNavigationService navigator = Navigator;
                IMvxViewModel viewModel = this;
                await navigator.Close(viewModel, default(CancellationToken));
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// A new command is built on each read; it closes this view.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () => await Navigator.Close(this));

        public IMvxCommand EditCommand => new MvxAsyncCommand(async () =>
        {
            AdvanceEditParameter editParameter = new AdvanceEditParameter()
            {
                AdvanceId = _advanceId
            };

            // Stores the id for the edit view and makes sure the current advance has a comments
            // list before navigating.
            AppSettings.CurrentAdvanceId = _advanceId;
            AdvanceModel advance = DataService.GetCurrentAdvance();
            if (advance.Comments == null)
            {
                advance.Comments = new List<FinanceCommentsModel>();
            }

            await Navigator.Navigate<AdvanceEditViewModel, AdvanceEditParameter>(editParameter);
        });

        /// <summary>
        /// Deletes through the service. On success it closes this view; on a false result it shows
        /// the localized delete error.
        /// </summary>
        private async Task Delete(int claimId)
        {
            if (await DataService.DeleteAdvance(_currentMove.MoveId, claimId))
            {
                try
                {
                    IMvxNavigationService navigator = Navigator;
                    IMvxViewModel viewModel = this;
                    await navigator.Close(viewModel, default(CancellationToken));
                }
                catch(Exception)
                {

                }
            }
            else
            {
                SetError(TextSource.GetText("COMMON_DELETEITEMERROR"));
            }
        }

        public IDialogService _dialogService;

        public IDialogService DialogService
        {
            get
            {
                // Resolved from the IoC container on first use and kept afterwards.
                return _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
            }
        }

        public void ConfirmDelete(int advanceId)
        {

            // Delete runs only from the dialog's confirm callback.
            DialogService.ShowConfirmationDialog(
            TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                TextSource.GetText("ADVANCES_DELETEADVANCEDLG"),
                "Ok",
                "Cancel",
                async () =>
                {
                    await Delete(advanceId);
                });
        }

        public IMvxCommand DeleteAdvanceCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // _advanceId is read when the command runs, not when it is created.
                    ConfirmDelete(_advanceId);
                });
            }
        }

        /// <summary>
        /// Builds the list rows. The first group has no header and holds one Detail row, one
        /// Category row per category, and a Total row. A second group holds the comments.
        /// </summary>
        private void CreateItems()
        {
            Group detailsGroup = new Group
            {
                new Item
                {
                    PType = PropertyType.Detail,
                    Info = new DetailInfo
                    {
                        State = AdvanceDto.Status,
                        CreateDate = AdvanceDto.CreatedDate,
                        SubmitDate = AdvanceDto.SubmitedDate,
                        ProcessDate = AdvanceDto.ProcessDate
                    }
                }
            };

            if (AdvanceDto.Categories != null)
            {
                foreach (AdvanceCategoryReadonlyModel category in AdvanceDto.Categories)
                {
                    // A null or non-positive amount shows only its label. The "#,#.00" format
                    // turns 1234.5 into "1,234.50".
                    bool hasApprovedAmount = category.ApprovedAmount.HasValue && category.ApprovedAmount > decimal.Zero;
                    bool hasRequestedAmount = category.RequestedAmount.HasValue && category.RequestedAmount > decimal.Zero;

                    detailsGroup.Add(new Item
                    {
                        PType = PropertyType.Category,
                        Info = new CategoryInfo
                        {
                            Name = category.ExpenseCategoryName,
                            AppAmount = hasApprovedAmount
                                ? string.Format("{0} $ {1:#,#.00}", TextSource.GetText("_MOBILE_ADVANCEAPPROVEDAMOUNTTITLE"), category.ApprovedAmount)
                                : TextSource.GetText("_MOBILE_ADVANCEAPPROVEDAMOUNTTITLE"),
                            IsValid = category.IsValid,
                            ReqAmount = hasRequestedAmount
                                ? string.Format("{0}: $ {1:#,#.00}", TextSource.GetText("ADVANCES_REQUESTEDAMOUNT"), category.RequestedAmount)
                                : TextSource.GetText("ADVANCES_REQUESTEDAMOUNT"),
                            Comment = GetComment(category.RequestedComments, category.ApprovedComments),
                            ValidationMessage = category.ValidationMessage,
                            ValidationMessageTitle = TextSource.GetText("_MOBILE_ADVANCES_ERROR")
                        }
                    });
                }
            }

            // The Total row comes after the category rows and only when the advance has a category
            // list.
            if (AdvanceDto.Categories != null)
            {
                detailsGroup.Add(new Item
                {
                    PType = PropertyType.Total,
                    Info = new TotalInfo
                    {
                        AppAmount = TotalApprovedAmount,
                        ReqAmount = TotalRequestAmout
                    }
                });
            }

            // The comments header is the localized text in upper case.
            Group commentsGroup = new Group(TextSource.GetText("ADVANCES_COMMENTS").ToUpper());
            if (AdvanceDto.Comments != null)
            {
                foreach (FinanceCommentsModel comment in AdvanceDto.Comments)
                {
                    commentsGroup.Add(new Item
                    {
                        PType = PropertyType.Comment,
                        Info = new CommentInfo
                        {
                            Author = comment.Author,
                            Comment = comment.Comments,
                            CreatedDate = comment.CreatedDate
                        }
                    });
                }
            }

            Items = new List<Group>();
            Items.Add(detailsGroup);
            // The comments group is added only if it has at least one comment.
            if (commentsGroup.Count > 0)
            {
                Items.Add(commentsGroup);
            }
        }

        /// <summary>
        /// Joins the two comments with a newline. A requested comment of "cash" and an empty
        /// approved comment give the requested label, ": cash" and a trailing newline.
        /// </summary>
        private string GetComment(string requestedComments, string approvedComments)
        {
            string comment = string.Empty;
            if (!string.IsNullOrEmpty(requestedComments))
            {
                comment = string.Format("{0}: {1}", TextSource.GetText("_MOBILE_REQUESTEDCOMMENT"), requestedComments);
            }

            // The newline is always added, so two empty comments give a single newline.
            comment += Environment.NewLine;

            if (!string.IsNullOrEmpty(approvedComments))
            {
                comment += string.Format("{0}: {1}", TextSource.GetText("ADVANCES_COLUMNAPPROVCOMMENT"), approvedComments);
            }

            return comment;
        }

        /// <summary>
        /// Resolved from the IoC container when the view model is constructed.
        /// </summary>
        public IAdvanceService DataService = Mvx.IoCProvider.Resolve<IAdvanceService>();

        /// <summary>
        /// One list row; PType tells which Info class the row carries.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public PropertyType PType { get; set; }
            public object Info { get; set; }
            public AdvanceDetailsViewModel Model { get; set; }

            public IMvxCommand ShowCommentCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        // Only Category rows open the comment view, and for them Info is cast to
                        // CategoryInfo.
                        if (PType == PropertyType.Category)
                        {
                            AdvanceCommentParameter commentParameter = new AdvanceCommentParameter();
                            CategoryInfo info = (CategoryInfo)Info;
                            commentParameter.Title = info.Name;
                            commentParameter.Comment = info.Comment;
                            Navigator.Navigate<AdvanceShowCommentViewModel, AdvanceCommentParameter>(commentParameter);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Row kinds: Detail uses DetailInfo, Category uses CategoryInfo, Total uses TotalInfo and
        /// Comment uses CommentInfo.
        /// </summary>
        public enum PropertyType
        {
            Detail,
            Category,
            Total,
            Comment
        }

        public class DetailInfo
        {
            public AdvanceStatus State { get; set; }
            public DateTimeOffset? CreateDate { get; set; }
            public DateTimeOffset? SubmitDate { get; set; }
            public DateTimeOffset? ProcessDate { get; set; }
        }

        public class CategoryInfo
        {
            public string Name { get; set; }
            public string ReqAmount { get; set; }
            public string AppAmount { get; set; }
            public string Comment { get; set; }
            public bool IsValid { get; set; }
            public string ValidationMessage { get; set; }
            public string ValidationMessageTitle { get; set; }
        }

        public class CommentInfo
        {
            public string Author { get; set; }
            public string Comment { get; set; }
            public DateTimeOffset CreatedDate { get; set; }
        }

        public class TotalInfo
        {
            public decimal ReqAmount { get; set; }
            public decimal AppAmount { get; set; }
        }
        /// <summary>
        /// A list of rows with an optional section header; it is null when none is given.
        /// </summary>
        public class Group : List<Item>
        {
            public string HeaderTitle { get; set; }

            public Group(string header = null)
            {
                this.HeaderTitle = header;
            }
        }
    }
}
