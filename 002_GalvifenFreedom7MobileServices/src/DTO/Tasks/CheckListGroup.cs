/*
 * Checklist grouped by name, each item wrapping a task with a category id and description.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Tasks
{
    public class CheckListGroup
    {
        public string Name { get; set; }
        public List<CheckListItem> Items { get; set; }
    }

    /// <summary>
    /// One checklist entry; Task holds the full task model.
    /// </summary>
    public class CheckListItem
    {
        public TaskModel Task { get; set; }
        public string TaskCategoryId { get; set; }
        public string Description { get; set; }
    }
}
