/*
 * Small capability interfaces for graph elements: holding a nested graph or a task, exposing
 * sub-parameters or sub-tasks, being invoked through an ID with loose object arguments, or being
 * updated.
 */
namespace NodeCanvas.Framework
{
    public interface IGraphAssignable
    {
        Graph nestedGraph { get; set; }
        Graph[] GetInstances();
    }

    public interface IInvokable
    {
        string GetInvocationID();
        object Invoke(params object[] args);
    }

    public interface ISubParametersContainer
    {
        BBParameter[] GetSubParameters();
    }

    public interface ISubTasksContainer
    {
        Task[] GetSubTasks();
    }

    public interface ITaskAssignable
    {
        Task task { get; set; }
    }

    public interface IUpdatable
    {
        void Update();
    }
}
