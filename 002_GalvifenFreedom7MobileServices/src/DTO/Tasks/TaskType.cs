/*
 * Marks a task as system or user; System is the default zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Tasks
{
    public enum TaskType
    {
        System = 0,
        User = 1
    }
}
