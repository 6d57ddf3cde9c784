/// <summary>
/// Base of a storage transaction scope (SqliteDataStore.SqliteTransactionScope): keeps the object,
/// a data source, whose contents the scope changes, so that the change can be reported when the
/// scope ends.
/// </summary>
public abstract class TransactionScopeBase
{
	private readonly IFileLocator locator;

	protected TransactionScopeBase(IFileLocator locator)
	{
		this.locator = locator;
	}

	/// <summary>The object the scope changes; null for a scope on no source.</summary>
	public IFileLocator GetSource()
	{
		return this.locator;
	}
}
