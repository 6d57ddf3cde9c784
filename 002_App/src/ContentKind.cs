/// <summary>
/// Kind of content written into a diagram cell.
/// </summary>
public enum ContentKind
{
    Default = 0
}
