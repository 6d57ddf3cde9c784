/// <summary>
/// Holds one ContextValue, null until SetContext stores one; GetContext returns it as stored.
/// </summary>
public class ContextHolder
{
    private ContextValue _context;

    public ContextHolder()
    {
    }

    public ContextValue GetContext()
    {
        return _context;
    }

    public void SetContext(ContextValue value)
    {
        _context = value;
    }
}
