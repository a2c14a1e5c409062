/*
 * Adapts one TaskModel for display in the task list. It derives the due-date text and the new,
 * overdue and status values, and it uses the owning TaskListViewModel's text source and click
 * command.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskListModelWrapper : MvxNotifyPropertyChanged
    {
        private readonly TaskModel _dto;
        private readonly TaskListViewModel _viewModel;

        public TaskModel Dto => _dto;
        /// <summary>
        /// Expects Dto.DueDate to hold a value. The result is the TASK_DUE text, a colon, then the
        /// date as day, full month name and year.
        /// </summary>
        public String DueDate => TextSource.GetText("TASK_DUE") + ": " + Dto.DueDate.Value.ToString("dd MMMM, yyyy");
        public TaskListModelWrapper Item => this;

        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public Boolean IsNew => !_dto.IsViewed;

        public Boolean IsOverdue
        {
            get
            {
                // Compares calendar dates only: an incomplete task due yesterday counts as
                // overdue, but one due today does not.
                return !_dto.IsCompleted && _dto.DueDate.Value.Date < DateTime.Now.Date;
            }
        }

        public String Status
        {
            get
            {
                if (!_dto.IsCompleted)
                    return TextSource.GetText("TASK_STATUSINCOMPLETE");
                else
                    return TextSource.GetText("TASK_STATUSCOMPLETED");
            }
        }

        private MvxCommand _viewTaskCommand;
        /// <summary>
        /// Created once, on first use, and forwards this wrapper to the view model's
        /// ItemClickCommand.
        /// </summary>
        public MvxCommand ViewTaskCommand => _viewTaskCommand ?? (_viewTaskCommand = new MvxCommand(() => _viewModel.ItemClickCommand.Execute(this)));

        public TaskListModelWrapper(TaskModel dto, TaskListViewModel viewModel)
        {
            _dto = dto;
            _viewModel = viewModel;
        }
    }
}
