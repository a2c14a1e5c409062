// Stand-in for the Freedom7 server: the move's tasks (TaskService): list (with the OData filter
// and order the notification count sends), get, create, update, delete, mark viewed, and the
// policy's check list with the task made from each item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// A group of the seeded check list: items the policy recommends, by task category.
    /// </summary>
    public class CheckListSeedGroup
    {
        public string Name;
        public List<CheckListItem> Items = new List<CheckListItem>();
    }

    public static class Tasks
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/move/{moveId:int}/tasks", (int moveId, HttpContext ctx, Store store) =>
            {
                var tasks = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, tasks));
            });
            user.MapGet("/move/{moveId:int}/task/{taskId:int}", (int moveId, int taskId, HttpContext ctx, Store store) =>
                Api.Json(Find(Of(ctx, store, moveId), taskId)));
            user.MapPost("/move/{moveId:int}/task", Create);
            user.MapPut("/move/{moveId:int}/task", Update);
            user.MapDelete("/move/{moveId:int}/task/{taskId:int}", (int moveId, int taskId, HttpContext ctx, Store store) =>
            {
                var tasks = Of(ctx, store, moveId);
                lock (store)
                {
                    var task = Find(tasks, taskId);
                    if (task.Type == TaskType.System)
                        Api.Fail(400, "A task of the relocation office cannot be deleted.");
                    tasks.Remove(task);
                }
                return Results.Ok();
            });
            user.MapPut("/move/{moveId:int}/taskviewed/{taskId:int}", (int moveId, int taskId, HttpContext ctx, Store store) =>
            {
                var tasks = Of(ctx, store, moveId);
                lock (store)
                    Find(tasks, taskId).IsViewed = true;
                return Results.Ok();
            });
            user.MapGet("/move/{moveId:int}/checklist", CheckList);
        }

        static List<TaskModel> Of(HttpContext ctx, Store store, int moveId) => Moves.Owned<TaskModel>(ctx, store, moveId);

        static TaskModel Find(List<TaskModel> tasks, int taskId) =>
            Api.Found(tasks.FirstOrDefault(t => t.TaskId == taskId), "The task was not found.");

        /// <summary>
        /// The rules of the task form: a name of at most 200 characters, a due date, a known
        /// category, comments of at most 6500 characters, a completion date not in the future.
        /// A refused task is answered with every field's errors. Completing stamps the completion
        /// date if none was sent; reopening clears it.
        /// </summary>
        static void Check(Store store, TaskModel m)
        {
            var errors = new Dictionary<string, List<string>>();
            void Refuse(bool refused, string field, string message)
            {
                if (refused)
                    (errors.TryGetValue(field, out var list) ? list : errors[field] = new List<string>()).Add(message);
            }
            Refuse(string.IsNullOrWhiteSpace(m.Description), nameof(m.Description), "The task name is required.");
            Refuse(m.Description?.Length > 200, nameof(m.Description), "The task name must be at most 200 characters.");
            Refuse(m.DueDate == null, nameof(m.DueDate), "The due date is required.");
            Refuse(!store.Dictionaries.TryGetValue("taskcategories", out var categories) || !categories.Any(c => c.Id == m.CategoryId), nameof(m.CategoryId), "Select a category.");
            Refuse(m.Comments?.Length > 6500, nameof(m.Comments), "The comments must be at most 6500 characters.");
            Refuse(m.IsCompleted && m.CompletedDate?.UtcDateTime.Date > DateTimeOffset.UtcNow.Date.AddDays(1), nameof(m.CompletedDate), "The completion date cannot be in the future.");
            if (errors.Count > 0)
                throw new ApiException(400, "The task is invalid.") { Errors = errors };
            if (!m.IsCompleted)
                m.CompletedDate = null;
            else if (m.CompletedDate == null)
                m.CompletedDate = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// A task the member creates is a user task, already viewed by its author.
        /// </summary>
        static async Task<IResult> Create(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<TaskModel>(ctx);
            var tasks = Of(ctx, store, moveId);
            Check(store, m);
            m.TaskId = store.NextId();
            m.Type = TaskType.User;
            m.CreatedDate = DateTimeOffset.UtcNow;
            m.IsViewed = true;
            lock (store)
                tasks.Add(m);
            return Api.Json(m);
        }

        /// <summary>
        /// Replaces the task's fields; its id, type, creation date and viewed flag stay the
        /// store's. A system task keeps its name and category.
        /// </summary>
        static async Task<IResult> Update(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<TaskModel>(ctx);
            var tasks = Of(ctx, store, moveId);
            lock (store)
            {
                var old = Find(tasks, m.TaskId);
                m.Type = old.Type;
                m.CreatedDate = old.CreatedDate;
                m.IsViewed = old.IsViewed;
                if (old.Type == TaskType.System)
                {
                    m.Description = old.Description;
                    m.CategoryId = old.CategoryId;
                }
                Check(store, m);
                tasks[tasks.IndexOf(old)] = m;
            }
            return Api.Json(m);
        }

        /// <summary>
        /// The seeded check list; each item carries the move's task of the same category and
        /// name once one was made from it.
        /// </summary>
        static IResult CheckList(int moveId, HttpContext ctx, Store store)
        {
            var tasks = Of(ctx, store, moveId);
            lock (store)
                return Api.Json(store.Content.CheckList.Select(g => new CheckListGroup
                {
                    Name = g.Name,
                    Items = g.Items.Select(i => new CheckListItem
                    {
                        TaskCategoryId = i.TaskCategoryId,
                        Description = i.Description,
                        Task = tasks.FirstOrDefault(t => t.CategoryId == i.TaskCategoryId && string.Equals(t.Description, i.Description, StringComparison.OrdinalIgnoreCase))
                    }).ToList()
                }));
        }
    }
}
