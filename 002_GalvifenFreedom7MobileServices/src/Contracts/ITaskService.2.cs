using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// System tasks come from the move plan and user tasks are created by the member; see TaskType.
    /// </summary>
    public interface ITaskService
    {
        Task<TaskModel> Get(int moveId, int taskId);
        Task<TaskModel> Create(int moveId, TaskModel task);
        Task<TaskModel> Update(int moveId, TaskModel task);
        Task Delete(int moveId, int taskId);

        Task<List<CheckListGroup>> GetCheckList(int moveId);
        Task<IEnumerable<TaskModel>> GetTasks(int moveId);
        Task SetTaskViewed(int moveId, int taskId);
    }
}
