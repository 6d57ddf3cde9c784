public sealed class DefaultView : DataSourceWrapper
{
    public DefaultView(EventArgsBase args) : base(args)
    {
    }
}
