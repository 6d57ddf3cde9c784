using System;

/// <summary>
/// A job that runs under a progress dialog (a data source import or conversion): the scope holds
/// the dialog for the length of the job and closes it when the job ends, also when it ends early
/// (a failed conversion returns from inside the scope).
/// </summary>
public sealed class TransactionScope : IDisposable
{
	private readonly ProgressDialog progress;

	public TransactionScope(ProgressDialog progress)
	{
		this.progress = progress;
	}

	public void Dispose()
	{
		progress?.Dispose();
	}
}
