/*
 * A task with type, category, due date, completion, comments, creation time and viewed flag.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Tasks
{
    public class TaskModel
    {
        public int TaskId { get; set; }

        public TaskType Type { get; set; }

        public string CategoryId { get; set; }

        public DateTimeOffset? DueDate { get; set; }

        public bool IsCompleted { get; set; }

        public DateTimeOffset? CompletedDate { get; set; }

        public string Comments { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string Description { get; set; }

        public bool IsViewed { get; set; }

        /// <summary>
        /// A new task defaults to TaskType.User and is stamped with the local time with offset at
        /// the moment it is constructed.
        /// </summary>
        public TaskModel()
        {
            Type = TaskType.User;
            CreatedDate = DateTimeOffset.Now;
        }
    }
}
