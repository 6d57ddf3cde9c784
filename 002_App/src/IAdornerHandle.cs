/// <summary>
/// An adorner that AppHelpers.AddAdorner put on an element, kept by the caller to remove it again.
/// </summary>
public interface IAdornerHandle
{
}
