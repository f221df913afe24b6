/*
 * Two string codes naming the task draw history and the task draw tasks.
 */
namespace Brimera.Objects.TaskDraw
{
    public static class TaskDrawCodes
    {
        public const string History = "TaskDrawHistory";
        public const string Tasks = "TaskDrawTasks";
    }
}
