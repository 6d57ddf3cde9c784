/// <summary>
/// Empty abstract base whose protected constructor lets only derived classes create instances.
/// </summary>
public abstract class ModelBase2
{
    protected ModelBase2()
    {
    }
}
