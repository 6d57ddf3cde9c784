/// <summary>
/// Sealed exception derived from StoreException; its constructors pass any message and inner
/// exception straight to the matching base constructor.
/// </summary>
public sealed class ApplicationFailure : StoreException
{
    public ApplicationFailure()
    {
    }
    public ApplicationFailure(string message) : base(message)
    {
    }
    public ApplicationFailure(string message, System.Exception innerException) : base(message, innerException)
    {
    }
}
