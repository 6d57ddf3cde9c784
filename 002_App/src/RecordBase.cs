/// <summary>
/// Empty base class that adds no members, state or behaviour of its own.
/// </summary>
public class RecordBase
{
}
