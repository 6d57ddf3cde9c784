internal interface IValueHolder2
{
	IResolverFactory GetValue();

	void SetValue(IResolverFactory l);
}
