namespace Garvotor.Sylania.Missions.Core
{
    /// <summary>
    /// To execute:  ((Task)task).Accept(new MyTaskConcreteVisitor()); 
    /// </summary>
    public interface Task
    {
        void Accept(TaskVisitor visitor);
    }
}
