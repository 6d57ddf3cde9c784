using System;

/// <summary>
/// A job that runs under a progress dialog (a data source import or conversion): the scope holds
/// the dialog for the length of the job and closes it when the job ends, also when it ends early
/// (a failed conversion returns from inside the scope). Made on a source's file (DataSourceManager
/// opening a source), it closes the file at the end unless the job completed: the new source then
/// keeps reading it.
/// </summary>
public sealed class TransactionScope : IDisposable
{
	private readonly ProgressDialog progress;
	private readonly FileHandle file;
	private bool completed;

	public TransactionScope(ProgressDialog progress)
	{
		this.progress = progress;
	}

	public TransactionScope(FileHandle file)
	{
		this.file = file;
	}

	/// <summary>
	/// The job has made what it was for; the file stays open for it.
	/// </summary>
	public void Complete()
	{
		completed = true;
	}

	public void Dispose()
	{
		progress?.Dispose();
		if (file != null && !completed)
		{
			file.Close();
		}
	}
}
