/*
 * Change arguments carrying one display-named session; GetSession returns what SetSession last
 * stored, or null before.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class ClosureSessionContext : ChangeArgs
{
    public ClosureSessionContext()
    {
    }

    private IDisplayNamed session;

    public IDisplayNamed GetSession() => session;

    public void SetSession(IDisplayNamed value) => session = value;
}
