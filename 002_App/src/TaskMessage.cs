/// <summary>
/// A message that a running task sends to the view that started it (a result, for example);
/// the view receives it through the handler it gave the task's runner.
/// </summary>
public class TaskMessage
{
    public delegate void Handler(TaskMessage message);

    public TaskMessage()
    {
    }
}
