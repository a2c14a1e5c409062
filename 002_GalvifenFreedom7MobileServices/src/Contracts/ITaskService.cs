using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
	/// <summary>
	/// All calls are scoped to a move by its id.
	/// System tasks come from the move plan and user tasks are created by the member; see TaskType.
	/// </summary>
	public interface ITaskService
	{
		Task<List<CheckListGroup>> GetCheckList(int moveId);

		Task<IEnumerable<TaskModel>> GetTasks(int moveId);

		Task<TaskModel> Get(int moveId, int taskId);

		Task<TaskModel> Create(int moveId, TaskModel task);

		Task<TaskModel> Update(int moveId, TaskModel task);

		Task Delete(int moveId, int taskId);

		Task SetTaskViewed(int moveId, int taskId);

		/// <summary>
		/// Get for the move; the server's refusal comes back in the result's Error.
		/// </summary>
		Task<ResultModel<TaskModel>> GetTaskAsync(int taskId, MoveChooserItem move);

		/// <summary>
		/// Creates the task, or updates it when it has an id (its own, else taskId); the server's
		/// refusal, with the errors of the form's fields, comes back in the result's Error.
		/// </summary>
		Task<ResultModel<TaskModel>> UpdateTaskAsync(int taskId, TaskModel task, MoveChooserItem move);
	}
}
