/// <summary>
/// Only holds a delegate type: a predicate that takes any object and returns a bool.
/// </summary>
public class FilterDelegates
{
    public delegate bool ObjectFilter(object item);
}
