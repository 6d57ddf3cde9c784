using Zalsatra.Core.BaseTypes;

internal interface IFlagSet
{
	bool? GetFlagA();

	void SetFlagA(bool? l);

	bool? GetIsLocked();

	bool? GetIsVisible();

	/// <summary>
	/// Looks up a value provider by DataType.
	/// </summary>
	IValueProvider2 this[DataType l] { get; }
}
