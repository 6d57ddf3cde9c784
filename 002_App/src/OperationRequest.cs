#nullable enable

/// <summary>
/// Запрос на выполнение операции
/// </summary>
public sealed class OperationRequest
{
    /// <summary>
    /// Holds the target, name, enabled state and callbacks of one operation; the fields change only
    /// through their setters.
    /// </summary>
    private ControlBinding target;
    private string name;
    private bool enabled;
    private CancelCheck? canContinue;
    private CompletionCallback completion;
    private ProgressCallback? progressReporter;

    /// <summary>
    /// The cancel check and the progress reporter may be null; the target, name and completion
    /// callback are expected to be given.
    /// </summary>
    public OperationRequest(ControlBinding target, string name, CancelCheck? canContinue, CompletionCallback completion, ProgressCallback? progressReporter = null)
    {
        SetTarget(target);
        SetName(name);
        CanContinue = canContinue;
        SetCompletion(completion);
        ProgressReporter = progressReporter;
    }

    public ControlBinding GetTarget()
    {
        return target;
    }

    public void SetTarget(ControlBinding value)
    {
        target = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public CancelCheck? CanContinue
    {
        get => canContinue;
        set => canContinue = value;
    }

    public CompletionCallback GetCompletion()
    {
        return completion;
    }

    public void SetCompletion(CompletionCallback value)
    {
        completion = value;
    }

    public ProgressCallback? ProgressReporter
    {
        get => progressReporter;
        set => progressReporter = value;
    }

    public delegate void ProgressCallback(BuildNode node);

    /// <summary>
    /// Returns whether the operation may go on.
    /// </summary>
    public delegate bool CancelCheck();

    public delegate void CompletionCallback();
}
