/*
 * Calls a move's task endpoints through the inherited HttpService: checklist, task list, single
 * task, create, update, delete and the viewed mark. GetTaskAsync and UpdateTaskAsync sit on top of
 * Get, Create and Update and pass their calls to ResultModel.Of as lambdas.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Tasks
{
	public class TaskService : BaseHttpService, ITaskService
	{
		public Task<List<CheckListGroup>> GetCheckList(int moveId)
		{
			string endpoint = UrlConstants.Checklist(moveId);
			return HttpService.Get<List<CheckListGroup>>(endpoint);
		}

		public Task<IEnumerable<TaskModel>> GetTasks(int moveId)
		{
			var endpoint = UrlConstants.GetTasks(moveId);
			return HttpService.Get<IEnumerable<TaskModel>>(endpoint);
		}

		public Task<TaskModel> Get(int moveId, int taskId)
		{
			var endpoint = UrlConstants.Task(moveId, taskId);
			return HttpService.Get<TaskModel>(endpoint);
		}

		/// <summary>
		/// Create and Update use the same SendTask URL: POST makes a new task and PUT changes an
		/// existing one.
		/// </summary>
		public Task<TaskModel> Create(int moveId, TaskModel task)
		{
			var endpoint = UrlConstants.SendTask(moveId);
			return HttpService.Post<TaskModel>(endpoint, task);
		}

		public Task<TaskModel> Update(int moveId, TaskModel task)
		{
			var endpoint = UrlConstants.SendTask(moveId);
			return HttpService.Put<TaskModel>(endpoint, task);
		}

		public Task Delete(int moveId, int taskId)
		{
			var endpoint = UrlConstants.Task(moveId, taskId);
			return HttpService.Delete(endpoint);
		}

		public Task SetTaskViewed(int moveId, int taskId)
		{
			// The viewed mark carries no data, so an empty string is sent as the body.
			var endpoint = UrlConstants.TaskViewed(moveId, taskId);
			return HttpService.Put(endpoint, string.Empty);
		}

		public Task<ResultModel<TaskModel>> GetTaskAsync(int taskId, MoveChooserItem move)
		{
			return ResultModel<TaskModel>.Of(() => Get(move.MoveId, taskId));
		}

		public Task<ResultModel<TaskModel>> UpdateTaskAsync(int taskId, TaskModel task, MoveChooserItem move)
		{
			// This writes into the caller's task object, and the id settled here decides the call
			// below. With TaskId 0 and taskId 42, the task becomes 42 and goes to Update; when
			// both are 0, it stays 0 and goes to Create.
			if (task.TaskId == 0)
				task.TaskId = taskId;
			return ResultModel<TaskModel>.Of(() => task.TaskId == 0 ? Create(move.MoveId, task) : Update(move.MoveId, task));
		}
	}
}
