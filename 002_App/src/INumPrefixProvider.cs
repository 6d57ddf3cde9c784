using Zalsatra.Core.BaseTypes;

public interface INumPrefixProvider
{
	GNumPrefix GetNumPrefix();

	GPntId CreatePntId(IKeyedItem l, DisplayFlags m);

	/// <summary>
	/// Returns the prefix that follows l; n is an extra out value.
	/// </summary>
	GNumPrefix NextNumPrefix(GNumPrefix l, DisplayFlags m, out int n);
}
