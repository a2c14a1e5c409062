using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    /// <summary>
    /// Creates or edits an advance: the service's current advance is edited through the category,
    /// category picker and comment screens, whose messages come back here, and saved on the
    /// server by SaveCommand.
    /// </summary>
    public class AdvanceEditViewModel : BaseViewModel<AdvanceEditParameter>
    {
        private AdvanceEditParameter _parameter;
        private AdvanceModel _advance;
        private bool _dataLoaded;
        private readonly List<MvxSubscriptionToken> _tokens = new List<MvxSubscriptionToken>();

        public IAdvanceService AdvanceService => Mvx.IoCProvider.Resolve<IAdvanceService>();

        public string Title => TextSource.GetText("ADVANCES_EDITTITLE");

        public bool DataLoaded
        {
            get => _dataLoaded;
            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        public List<AdvanceExpenseCategoryModel> Categories => _advance?.Categories;

        public override void Prepare(AdvanceEditParameter parameter)
        {
            _parameter = parameter ?? new AdvanceEditParameter();
        }

        public override async Task Initialize()
        {
            _tokens.Add(Messenger.Subscribe<AdvanceEditCategoryMessage>(OnCategoryEdited));
            _tokens.Add(Messenger.Subscribe<AdvancesAddCommentMessage>(OnCommentAdded));
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// An existing advance is the one the details screen loaded into the service, or is read
        /// again when the service holds another; a new one takes the categories picked for it,
        /// passed along or put on the service's current advance by the picker.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            await LaunchServAction(async () =>
            {
                if (_parameter.AdvanceId.HasValue)
                {
                    _advance = AdvanceService.GetCurrentAdvance();
                    if (_advance?.AdvanceId != _parameter.AdvanceId.Value)
                    {
                        _advance = await AdvanceService.GetAdvance(cpk.MoveId, _parameter.AdvanceId.Value);
                    }
                }
                else if (_parameter.CategoryIds == null)
                {
                    // The picker's submit put the picked categories on the service's current advance.
                    _advance = AdvanceService.GetCurrentAdvance();
                }
                else
                {
                    _advance = new AdvanceModel { Categories = new List<AdvanceExpenseCategoryModel>() };
                    SetCategories(_parameter.CategoryIds);
                    AdvanceService.UpdateCurrentAdvance(_advance);
                }

                if (_advance.Categories == null)
                {
                    _advance.Categories = new List<AdvanceExpenseCategoryModel>();
                }
                RaisePropertyChanged(() => Categories);
                DataLoaded = true;
            });
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            _tokens.ForEach(t => t.Dispose());
            _tokens.Clear();
        }

        /// <summary>
        /// A new advance gets one category per category picked for it.
        /// </summary>
        private void SetCategories(List<Services.DTO.Finance.Expenses.ExpenseCategoryModel> picked)
        {
            if (picked == null)
            {
                return;
            }
            _advance.Categories = picked.Select(p => new AdvanceExpenseCategoryModel { ExpenseCategoryId = p.ExpenseCategoryId, ExpenseCategoryName = p.Name, IsValid = true }).ToList();
        }

        private void OnCategoryEdited(AdvanceEditCategoryMessage message)
        {
            var index = _advance.Categories.FindIndex(c => c.ExpenseCategoryId == message.ExpenseCategory.ExpenseCategoryId);
            if (index >= 0)
            {
                _advance.Categories[index] = message.ExpenseCategory;
            }
            RaisePropertyChanged(() => Categories);
        }

        private void OnCommentAdded(AdvancesAddCommentMessage message)
        {
            if (message.IsAdvanceComment)
            {
                _advance.NewComments = message.Comment;
            }
        }

        public IMvxAsyncCommand<AdvanceExpenseCategoryModel> EditCategoryCommand => new MvxAsyncCommand<AdvanceExpenseCategoryModel>(category =>
            Navigator.Navigate<AdvanceCategoryViewModel, AdvanceExpenseCategoryParemeter>(new AdvanceExpenseCategoryParemeter
            {
                AdvanceExpenseCategoryModel = category,
                IsMandatoryFieldValid = category.IsMandatoryFieldValid
            }));

        public IMvxAsyncCommand AddCommentCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<AdvanceAddCommentViewModel, AdvanceCommentParameter>(new AdvanceCommentParameter
            {
                Comment = _advance.NewComments,
                IsAdvanceComment = true
            }));

        /// <summary>
        /// Creates the advance when it has no id yet, else updates it; the screen closes once the
        /// server has it.
        /// </summary>
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(() => LaunchServAction(async () =>
        {
            _advance = _advance.AdvanceId == 0
                ? await AdvanceService.CreateAdvance(cpk.MoveId, _advance)
                : await AdvanceService.UpdateAdvance(cpk.MoveId, _advance);
            AdvanceService.UpdateCurrentAdvance(_advance);
            await Navigator.Close(this);
        }));
    }
}
